/*
 * Checks three helpers: the element list built for an enum, the CSV parser reached through
 * reflection, and the walk down to the innermost exception.
 */
using System;
using System.Linq;
using PelraVio;
using SeldeRia;
using SeldeRia.Fill;
using SeldeRia.Util;
using Xunit;

namespace Tests.SeldeRiaAddin
{
    public class UtilTests
    {
        [Fact]
        public void EnumElements_KeepOrderAndValues_ChineseDescriptionsComeFromTheResources()
        {
            var elements = EnumUtil.GetElement<UploadMode>();
            Assert.Equal(new[] { "FTP", "SFTP", "FileSystem", "Database" }, elements.Select(e => e.Name));
            Assert.Equal(new[] { 0, 1, 2, 3 }, elements.Select(e => e.Value));
            Assert.Equal(UploadMode.Database, elements[3].Element);
            // A plain description stands as written; a Chinese one is replaced by UploadMode_<name>.
            Assert.Equal("SFTP", elements[1].Description);
            // The FileSystem description comes from the resource entry, not from the Chinese text
            // written on the enum member.
            Assert.Equal(SeldaRa.UploadMode_FileSystem, elements[2].Description);
            Assert.NotEqual("文件系统", elements[2].Description);
            Assert.False(string.IsNullOrEmpty(elements[2].Description));
        }

        [Fact]
        public void Csv_QuotedValuesKeepCommasAndQuotes_AnEmptyQuotedValueStaysEmpty()
        {
            // CSVHelper is looked up by full name in the add-in assembly, and its static
            // ConvertCsvToArray is invoked with no target.
            var convert = typeof(ExcelAddin).Assembly.GetType("SeldeRia.Helper.CSVHelper").GetMethod("ConvertCsvToArray");
            var rows = (string[][])convert.Invoke(null, new object[] { "a,\"\",\"b,c\"\r\n\"x\"\"y\",,z" });

            // A CRLF line end leaves no \r in the row's last value.
            Assert.Equal(new[] { "a", "", "b,c" }, rows[0]);
            // A doubled quote inside a quoted value stands for one quote, so "x""y" reads as x"y,
            // and the empty unquoted value stays empty.
            Assert.Equal(new[] { "x\"y", "", "z" }, rows[1]);
        }

        [Fact]
        public void LastException_IsTheInnermostCause()
        {
            var cause = new InvalidOperationException("no table");
            // The chain runs outer, then CreateActiveException, then cause, and is followed down
            // to cause. An exception with no inner one is returned as it is.
            Assert.Same(cause, ExceptionUtil.getLastException(new Exception("outer", new CreateActiveException(cause))));
            Assert.Same(cause, ExceptionUtil.getLastException(cause));
        }
    }
}
