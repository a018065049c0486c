/*
 * Checks JsonUtil's two ways of reading a JObject. A dotted path steps through objects, array
 * indexes and JSON text stored inside a string value. JSONPath queries return every match through
 * SelectNodes and only the first through GetValeByJsonPath, or nothing when no node matches.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Talsarix.WebClient.Util;
using Xunit;

namespace Tests.WebClient
{
    public class JsonUtilTests
    {
        /// <summary>
        /// "extended" holds JSON as an escaped string value, which the dotted path parses so it can
        /// walk into it.
        /// </summary>
        private static readonly JObject Store = JObject.Parse(
            "{\"book\":[{\"title\":\"A\",\"price\":8,\"category\":\"fiction\"},{\"title\":\"B\",\"price\":25,\"category\":\"fiction\"},{\"title\":\"C\",\"price\":40,\"category\":\"science\"}]," +
            "\"extended\":\"{\\\"customImage\\\":\\\"img.png\\\"}\"}");

        [Fact]
        public void DottedPath_WalksObjectsArraysAndJsonInAString()
        {
            // An array index works both as "[1]" and as a bare "1", and a missing key anywhere in
            // the path gives null.
            Assert.Equal("B", (string)(JValue)JsonUtil.GetJVal(Store, "book.[1].title"));
            Assert.Equal("C", (string)(JValue)JsonUtil.GetJVal(Store, "book.2.title"));
            Assert.Equal("img.png", (string)(JValue)JsonUtil.GetJVal(Store, "extended.customImage"));
            Assert.Null(JsonUtil.GetJVal(Store, "missing.title"));
        }

        [Fact]
        public void JsonPath_SelectsEveryMatch_GetValueGivesTheFirst()
        {
            // Only A (price 8) and B (price 25) are fiction books under 30; C is science, so the
            // filter leaves it out.
            var titles = JsonUtil.SelectNodes(Store, "$..book[?(@.price<30 && @.category=='fiction')].title").Select(n => (string)(JToken)n.Value);

            Assert.Equal(new[] { "A", "B" }, titles);
            Assert.Equal(40, (int)(JToken)JsonUtil.GetValeByJsonPath(Store, "$.book[?(@.category=='science')].price"));
            Assert.Empty(JsonUtil.SelectNodes(Store, "$.book[?(@.price>100)]"));
            Assert.Null(JsonUtil.GetValeByJsonPath(Store, "$.book[?(@.price>100)].price"));
        }
    }
}
