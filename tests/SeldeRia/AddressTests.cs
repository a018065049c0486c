/*
 * Checks that sheet-qualified addresses from CellRange and SheetRegion resolve back to the same
 * cells through EChartsHelper.FromFullAddress, that malformed or unknown addresses resolve to no
 * cells, and that ConvertUtil converts column numbers and letters and lists the rows or columns of
 * whole-row and whole-column addresses. Each test gets a new instance, so each one adds its own
 * workbook to the one Excel application the shared host keeps.
 */
using NetOffice.ExcelApi;
using PelraVio;
using SeldeRia.ECharts;
using SeldeRia.Module;
using Xunit;

namespace Tests.SeldeRiaAddin
{
    /// <summary>"Sheet!Address" strings as the charts, regions and value passing keep them, resolved on the active workbook.</summary>
    [Collection("ConnectedAddin")]
    public class AddressTests
    {
        private readonly Worksheet sheet;

        public AddressTests(ConnectedAddin host)
        {
            sheet = (Worksheet)host.App.Workbooks.Add().Sheets[1];
            // The name has a space in it, and the expected strings below keep it unquoted before
            // the '!'.
            sheet.Name = "My Sheet";
        }

        [Fact]
        public void FullAddress_OfARangeAndOfARegion_LeadsBackToTheSameCells()
        {
            CellRange cell = CellRange.Parse(sheet.Range("B2"));
            Assert.Equal("My Sheet!$B$2", cell.FullAddress);
            Assert.Equal("$B$2", EChartsHelper.FromFullAddress(cell.FullAddress).Cells.Address);

            // SheetRegion writes its address without dollar signs, yet resolving it gives Excel's
            // absolute form, so both spellings reach the same cells.
            string region = new SheetRegion(sheet.Range("A1:B2")).ToString();
            Assert.Equal("My Sheet!A1:B2", region);
            CellRange back = EChartsHelper.FromFullAddress(region);
            Assert.Equal("My Sheet", back.WorksheetName);
            Assert.Equal("$A$1:$B$2", back.Cells.Address);
        }

        [Fact]
        public void BadAddress_GivesNoCells()
        {
            // Each bad case empties a different part: without '!' there is no sheet name, with
            // nothing after '!' there is no address, and an empty sheet name, a sheet the workbook
            // lacks or an address Excel can't read all leave IsAddressExist false.
            Assert.Null(EChartsHelper.FromFullAddress("My Sheet").WorksheetName);
            Assert.Null(EChartsHelper.FromFullAddress("My Sheet!").Address);
            Assert.False(EChartsHelper.FromFullAddress("!A1").IsAddressExist);
            Assert.False(EChartsHelper.FromFullAddress("No Sheet!A1").IsAddressExist);
            Assert.False(EChartsHelper.FromFullAddress("My Sheet!A1:?").IsAddressExist);
        }

        [Fact]
        public void ColumnNames_AreBijectiveBase26()
        {
            // Bijective base 26 has no zero digit: 27 = 1·26 + 1 gives "AA", 52 = 1·26 + 26 gives
            // "AZ", and 703 = 676 + 26 + 1 gives "AAA", which is also why 0 has no name and
            // throws.
            foreach (var (n, name) in new[] { (1, "A"), (26, "Z"), (27, "AA"), (52, "AZ"), (703, "AAA") })
            {
                Assert.Equal(name, ConvertUtil.ToExcelColumnName(n));
                Assert.Equal(n, ConvertUtil.FromExcelColumnName(name));
            }
            Assert.ThrowsAny<System.Exception>(() => ConvertUtil.ToExcelColumnName(0));
        }

        [Fact]
        public void RowsAndColumns_OfAnInsertedArea_AreListedInOrder()
        {
            // The addresses Excel gives SheetChange for inserted whole rows or columns.
            Assert.Equal(new[] { 1, 12, 13, 14 }, ConvertUtil.GetRows("$12:$14,$1:$1"));
            // Areas come back expanded and in ascending order. Columns work like rows: AA and AB
            // are 27 and 28, and C is 3. A block of cells, rather than whole rows or columns,
            // gives null from both methods.
            Assert.Equal(new[] { 3, 27, 28 }, ConvertUtil.GetCols("$AA:$AB,$C:$C"));
            Assert.Null(ConvertUtil.GetRows("$A$1:$B$2"));
            Assert.Null(ConvertUtil.GetCols("$A$1:$B$2"));
        }
    }
}
