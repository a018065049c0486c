/*
 * Round-trips a bound cell's settings through the report definition XML (ToXml, then FromXml into
 * a fresh field) and through JSON kept in an Excel cell's ID, then compares the result with the
 * field it started from. Two builders, Aggregated and Grouped, each set many settings at once.
 * ThroughXml passes the shared C5 cell to ToXml, and ThroughCellId stores its JSON in that same
 * cell. The other tests cover three cases: what a list-report definition drops, what an unbound
 * cell keeps, and how UpdateAddress moves a custom parent reference.
 */
using System.Collections.Generic;
using System.Xml;
using NetOffice.ExcelApi;
using Newtonsoft.Json;
using SeldeRia;
using SeldeRia.Fill;
using Talsarix.WebClient.Http;
using Xunit;

namespace Tests.SeldeRiaAddin
{
    /// <summary>A bound cell's settings as the report definition (XML) and the cell ID (JSON) carry them.</summary>
    public class DatasetFieldTests
    {
        /// <summary>
        /// A new Excel application is started for each instance of the class. xUnit makes one
        /// instance per test, so each test works on C5 of the first sheet in its own new workbook.
        /// </summary>
        private readonly Range cell = ((Worksheet)new Application().Workbooks.Add().Sheets[1]).Range("C5");

        /// <summary>
        /// Id, Name and Alias get three different values from one id: "DS1.AMT" gives name
        /// "ds1.amt" and alias "A DS1.AMT".
        /// </summary>
        private static ResObject Res(string id) => new ResObject { Id = id, Name = id.ToLower(), Alias = "A " + id };

        /// <summary>Aggregated field: parents Custom/None, sort, TopN, a parameter condition, custom format, write-back.</summary>
        private static DatasetField Aggregated()
        {
            var f = new DatasetField { Field = Res("DS1.AMT"), ExtensionDir = ExtensionDirection.LeftToRight };
            f.DataConfig.Type = DataConfigType.Aggregation;
            f.DataConfig.AggType = AggregationType.AVG;
            f.DataConfig.NullToZero = true;
            f.LeftParentCell = new ParentCell { Type = ParentCellType.Custom, ParentName = "A3" };
            f.TopParentCell = new ParentCell { Type = ParentCellType.None };
            f.Sort = FieldSort.Descending;
            f.CustomVal = "B2";
            f.Filter = new ResultsetFilter { Type = ResultsetFilterType.TopN, TopN = 5 };
            f.FilterCondition.ConditionItems.Add(new ConditionItem
            {
                Filed = Res("DS1.QTY"), Opr = ConditionOperation.Great, ValueType = ConditionValueType.Parameter, Param = Res("P1")
            });
            f.UseParentAsFilter = false;
            f.StretchTopBottom = false;
            f.ExtensionMode = ExtentsionMode.Overwrite;
            f.EnableDisplayValue = false;
            f.Format = CellFormat.CUSTOM;
            f.CustomFormatClassName = "ext.Money";
            f.NumberBits = "0.00";
            f.CellSendData = "{\"k\":\"A1\"}";
            f.WriteBack = new CellWriteBack
            {
                Type = CellWriteBackType.TEXT, MinVal = "1", MaxVal = "9", ParamId = "P2", Insertable = true,
                OnlyModifyInsertRow = true, Nullable = false, IsTrim = true, Format = "\\d+", FormatErrorMessage = "digits"
            };
            return f;
        }

        /// <summary>Custom-grouped field: parents None/Default, named groups, "other" rows grouped, cells unmerged, odd rows.</summary>
        private static DatasetField Grouped()
        {
            var f = new DatasetField { Field = Res("DS1.AREA") };
            f.DataConfig.GroupType = GroupType.Custom;
            f.DataConfig.MergeCells = false;
            f.DataConfig.GroupProperty = new GroupProperty { ForceGroup = true, Other = GroupItemOther.GROUP, OtherName = "Rest" };
            var group = new GroupItem { DisplayValue = "North" };
            group.RootGroup.ConditionItems.Add(new ConditionItem { Filed = Res("DS1.AREA"), Opr = ConditionOperation.Equal, Value = "N" });
            f.DataConfig.GroupItems.Add(group);
            f.LeftParentCell = new ParentCell { Type = ParentCellType.None };
            f.Filter = new ResultsetFilter { Type = ResultsetFilterType.Odd };
            return f;
        }

        /// <summary>
        /// The element is made the document root before ToXml runs. Reading back uses a new field
        /// and empty catalog dictionaries, so the result holds what was written into the element
        /// plus the new field's own defaults.
        /// </summary>
        private DatasetField ThroughXml(DatasetField f, bool listReport = false)
        {
            var doc = new XmlDocument();
            XmlElement c = doc.CreateElement("C");
            doc.AppendChild(c);
            f.ToXml(c, cell, listReport);
            var back = new DatasetField();
            back.FromXml(c, new Dictionary<string, ICatalogElement>(), new Dictionary<string, ICatalogElement[]>());
            return back;
        }

        /// <summary>
        /// The JSON is read back from the cell's ID rather than from the string just built, so the
        /// check covers the text Excel hands back.
        /// </summary>
        private DatasetField ThroughCellId(DatasetField f)
        {
            cell.ID = JsonConvert.SerializeObject(f);
            return JsonConvert.DeserializeObject<DatasetField>(cell.ID);
        }

        private static void AssertSame(DatasetField expected, DatasetField actual, bool withSendData)
        {
            // If Equals fails, the assertion message shows the returned field as JSON.
            Assert.True(expected.Equals(actual), JsonConvert.SerializeObject(actual));
            Assert.Equal(expected.Sort, actual.Sort);
            Assert.Equal(expected.CustomVal, actual.CustomVal);
            Assert.Equal(expected.Filter, actual.Filter);
            // WriteBack is compared as JSON text, so every serialized property must match; a null
            // WriteBack on both sides also matches.
            Assert.Equal(JsonConvert.SerializeObject(expected.WriteBack), JsonConvert.SerializeObject(actual.WriteBack));
            // Only the cell-ID and clone checks compare CellSendData; both XML checks pass false.
            if (withSendData)
                Assert.Equal(expected.CellSendData, actual.CellSendData);
        }

        [Fact]
        public void BoundField_ComesBackEqual_FromTheDefinitionXml()
        {
            var aggregated = Aggregated();
            // The expected field gets a FileWriteBack read from an empty element, and the
            // WriteBack JSON read back from the XML must then match it.
            aggregated.WriteBack.FileWriteBack = new FileWriteBack().FromXml(new XmlDocument().CreateElement("W"));
            AssertSame(aggregated, ThroughXml(aggregated), false);
            // Grouped is built twice, so the expected field and the one sent are separate objects
            // with the same settings.
            AssertSame(Grouped(), ThroughXml(Grouped()), false);
        }

        [Fact]
        public void BoundField_ComesBackEqual_FromTheCellId()
        {
            AssertSame(Aggregated(), ThroughCellId(Aggregated()), true);
            AssertSame(Grouped(), ThroughCellId(Grouped()), true);
            // A clone (the property form edits one) keeps them too.
            AssertSame(Aggregated(), (DatasetField)Aggregated().Clone(), true);
        }

        [Fact]
        public void ListReport_LeavesOutSortFilterAndWriteBack()
        {
            var back = ThroughXml(Aggregated(), true);
            // Sort, the TopN filter, the parameter condition and the write-back are all gone after
            // a list-report round trip.
            Assert.Equal(FieldSort.None, back.Sort);
            Assert.Equal(ResultsetFilterType.None, back.Filter.Type);
            Assert.Empty(back.FilterCondition.ConditionItems);
            Assert.Null(back.WriteBack);
            // Aggregated sets UseParentAsFilter to false, yet it reads back true, while the
            // aggregation type AVG survives.
            Assert.True(back.UseParentAsFilter);
            Assert.Equal(AggregationType.AVG, back.DataConfig.AggType);
        }

        [Fact]
        public void UnboundCell_KeepsItsFormatAndText_ButNoExtensionNorInsertableWriteBack()
        {
            // The cell has text, but the field has no Field set.
            cell.Value = "Total";
            var f = new DatasetField { Format = CellFormat.BIAS, WriteBack = new CellWriteBack { Insertable = true, OnlyModifyInsertRow = true } };
            var doc = new XmlDocument();
            XmlElement c = doc.CreateElement("C");
            f.ToXml(c, cell, false);
            // The cell's text is written as attribute t of a child element V.
            Assert.Equal("Total", ((XmlElement)c.SelectSingleNode("V")).GetAttribute("t"));

            var back = new DatasetField();
            back.FromXml(c, new Dictionary<string, ICatalogElement>(), new Dictionary<string, ICatalogElement[]>());
            Assert.Equal(CellFormat.BIAS, back.Format);
            // ExtensionDir reads back as EnumSize, and both insert flags that were set true read
            // back false, while the BIAS format is kept.
            Assert.Equal(ExtensionDirection.EnumSize, back.ExtensionDir);
            Assert.False(back.WriteBack.Insertable);
            Assert.False(back.WriteBack.OnlyModifyInsertRow);
        }

        [Fact]
        public void UpdateAddress_ShiftsCustomParentReferencesByTheInsertedRowsAndColumns()
        {
            var f = new DatasetField { Row = 5, Column = 4 };
            f.LeftParentCell = new ParentCell { Type = ParentCellType.Custom, ParentName = "B3" };
            // Two rows inserted at 2 and 3 move the cell from D5 to D7; one column at A moves it to E.
            f.UpdateAddress(7, 5, new[] { 2, 3 }, new[] { 1 });
            // B3 is expected to become C5. Both inserted rows, 2 and 3, lie at or before row 3, so
            // it moves to row 5. The column inserted at 1 lies before column B, so B becomes C.
            Assert.Equal("C5", f.LeftParentCell.ParentName);
            // Row and Column take the new address passed in, 7 and 5.
            Assert.Equal(7, f.Row);
            Assert.Equal(5, f.Column);
        }
    }
}
