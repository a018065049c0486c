/*
 * Checks how Parameter is read from server JSON and how it is compared. Enum fields accept a name
 * or a number, absent ones stay null, an unknown enum name throws, and two parameters count as
 * equal when their names match.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Talsarix.WebClient;
using Xunit;

namespace Tests.WebClient
{
    public class ParameterModelTests
    {
        [Fact]
        public void ServerParameter_ReadsEnumsByNameOrNumber_AbsentOnesStayNull()
        {
            Parameter p = JObject.Parse("{\"id\":\"p1\",\"name\":\"year\",\"componentType\":\"TEXTINPUT\",\"paramType\":1," +
                "\"multSelect\":true,\"paramValue\":{\"dBType\":\"MYSQL\",\"valueType\":4,\"value\":\"2024\"}}").ToObject<Parameter>();

            Assert.Equal(ComponentType.TEXTINPUT, p.componentType);
            // Numbers map to enum members: paramType 1 reads as OLAP and valueType 4 as DATE.
            Assert.Equal(ParamType.OLAP, p.paramType);
            // defaultType is absent from the JSON, so it stays null, which means the field is
            // nullable.
            Assert.Null(p.defaultType);
            Assert.True(p.multSelect);
            Assert.Equal(DBType.MYSQL, p.paramValue.dBType);
            Assert.Equal(ValueType.DATE, p.paramValue.valueType);
            Assert.Throws<JsonSerializationException>(() => JObject.Parse("{\"componentType\":\"NO_SUCH\"}").ToObject<Parameter>());
        }

        [Fact]
        public void Parameters_AreTheSameWhenTheirNamesAre()
        {
            // The two "year" entries collapse into one despite their different values, which
            // leaves "year" and "area".
            var set = new HashSet<Parameter> { new Parameter { name = "year", value = "2023" }, new Parameter { name = "year", value = "2024" }, new Parameter { name = "area" } };

            Assert.Equal(2, set.Count);
            // A string equal to the parameter's name is still not equal to the parameter.
            Assert.NotEqual(new Parameter { name = "year" }, (object)"year");
        }
    }
}
