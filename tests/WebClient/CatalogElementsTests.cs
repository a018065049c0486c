/*
 * Checks that CatalogElements.GetTypeName gives a display name for a catalog type, whether passed
 * as the constant or as its string, and null for a type it doesn't know.
 */
using Talsarix.WebClient;
using Xunit;

namespace Tests.WebClient
{
    public class CatalogElementsTests
    {
        [Fact]
        public void TypeName_ComesFromTheEmbeddedList_UnknownTypeGivesNull()
        {
            Assert.Equal("Spreadsheet report", CatalogElements.GetTypeName(CatalogElementType.SPREADSHEET_REPORT));
            Assert.Equal("Olap report", CatalogElements.GetTypeName("OLAP_REPORT"));
            Assert.Null(CatalogElements.GetTypeName("NO_SUCH_TYPE"));
        }
    }
}
