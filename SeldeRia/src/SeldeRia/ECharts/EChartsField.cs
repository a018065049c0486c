using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace SeldeRia.ECharts
{
    /// <summary>
    /// 一个 ECharts 图片: the chart option JSON made by the designer page, and its data, either a server
    /// dataset (DatasetId) or cell ranges (DataSourceChoosed). The option's chartDatas.fieldList holds
    /// one token per series, whose "id" is the FullAddress of a data range and "alias" its title.
    /// </summary>
    public class EChartsField
    {
        private string chartOption;
        private List<JToken> tokens;
        private string insertMode;

        public EChartsField()
        {
            ChartId = string.Empty;
            DataSourceChoosed = new List<CellRange>();
        }

        /// <summary>
        /// The chart's id on the server; empty until the report is saved.
        /// </summary>
        public string ChartId { get; set; }

        public string DatasetId { get; set; }

        public bool IsExtend { get; set; }

        public List<CellRange> DataSourceChoosed { get; set; }

        public string ChartOption
        {
            get { return chartOption; }
            set
            {
                chartOption = value;
                tokens = null;
            }
        }

        /// <summary>
        /// A fresh parse of ChartOption on each call; an empty option gives an empty object.
        /// </summary>
        public JObject ChartOptionJObject
        {
            get { return string.IsNullOrEmpty(ChartOption) ? new JObject() : JObject.Parse(ChartOption); }
        }

        /// <summary>
        /// Reads the fieldList tokens from the current option.
        /// </summary>
        public void SetTokens()
        {
            JObject obj = ChartOptionJObject;
            JToken fields = obj["chartDatas"] == null ? null : obj["chartDatas"]["fieldList"];
            tokens = fields == null ? new List<JToken>() : fields.Children().ToList();
        }

        /// <summary>
        /// The fieldList tokens, read once per option. Callers edit them and write them back into
        /// ChartOption, which makes the next call read them again.
        /// </summary>
        public List<JToken> GetTokens()
        {
            if (tokens == null)
            {
                SetTokens();
            }
            return tokens;
        }

        /// <summary>
        /// The chosen ranges as the JSON list the designer page takes (id, alias, dataType, address).
        /// </summary>
        public string GetDataSourceJson()
        {
            return EChartsHelper.DataSourceAddDataType(DataSourceChoosed, true);
        }

        public string ChartOptionAddDataType(bool isClearIField)
        {
            return EChartsHelper.ChartOptionAddDataType(ChartOption, isClearIField);
        }

        /// <summary>
        /// The insert command the chart was made with (e.g. "InsertChartRows"), kept in the option as
        /// insertMode so it survives saving; empty when unknown.
        /// </summary>
        public string GetInsertMode()
        {
            if (insertMode == null)
            {
                JToken mode = ChartOptionJObject["insertMode"];
                insertMode = mode == null ? string.Empty : mode.ToString();
            }
            return insertMode;
        }

        public void SetInsertMode(string mode)
        {
            insertMode = mode ?? string.Empty;
            if (!string.IsNullOrEmpty(ChartOption))
            {
                JObject obj = ChartOptionJObject;
                obj["insertMode"] = insertMode;
                ChartOption = obj.ToString();
            }
        }

        /// <summary>
        /// Stores the picture size in the option (talsarixPictureSize), so the designer previews and
        /// inserts the chart at the size of the picture it replaces.
        /// </summary>
        public void SetPreviewPictureSize(float width, float height)
        {
            if (string.IsNullOrEmpty(ChartOption))
                return;
            JObject obj = ChartOptionJObject;
            obj["talsarixPictureSize"] = new JObject { { "width", width }, { "height", height } };
            ChartOption = obj.ToString();
        }

        /// <summary>
        /// { width, height } from the option, or null when it holds no usable size.
        /// </summary>
        public float[] GetPictureSizeFromOption()
        {
            JToken size = ChartOptionJObject["talsarixPictureSize"];
            if (size == null || size["width"] == null || size["height"] == null)
                return null;
            float width = size["width"].Value<float>();
            float height = size["height"].Value<float>();
            if (width <= 0 || height <= 0)
                return null;
            return new float[] { width, height };
        }

        /// <summary>
        /// Renames the sheet in the series ids ("Old!$A$1" becomes "New!$A$1") and in the symbol-size
        /// references of the option.
        /// </summary>
        public void UpdateOptionSheetName(string oldSheetName, string newSheetName)
        {
            if (string.IsNullOrEmpty(ChartOption))
                return;
            JObject obj = ChartOptionJObject;
            JToken fields = obj["chartDatas"] == null ? null : obj["chartDatas"]["fieldList"];
            if (fields == null)
                return;
            bool changed = false;
            string prefix = oldSheetName + "!";
            foreach (JToken token in fields.Children())
            {
                if (token["id"] != null && token["id"].ToString().StartsWith(prefix))
                {
                    token["id"] = newSheetName + "!" + token["id"].ToString().Substring(prefix.Length);
                    changed = true;
                }
                JToken symbolSize = token["seriesOptions"] is JObject ? token["seriesOptions"]["talsarixSymbolSize"] : null;
                if (symbolSize != null && symbolSize.ToString().StartsWith(prefix))
                {
                    token["seriesOptions"]["talsarixSymbolSize"] = newSheetName + "!" + symbolSize.ToString().Substring(prefix.Length);
                    changed = true;
                }
            }
            if (changed)
            {
                ChartOption = obj.ToString();
            }
        }

        /// <summary>
        /// Makes each series id map to a chosen range: a series whose id matches no range but whose
        /// alias matches one takes that range's FullAddress. Charts on a dataset are left alone.
        /// </summary>
        public void CheckMapId()
        {
            if (string.IsNullOrEmpty(ChartOption) || DataSourceChoosed.Count == 0)
                return;
            JObject obj = ChartOptionJObject;
            JToken fields = obj["chartDatas"] == null ? null : obj["chartDatas"]["fieldList"];
            if (fields == null)
                return;
            bool changed = false;
            foreach (JToken token in fields.Children())
            {
                string id = token["id"] == null ? null : token["id"].ToString();
                if (DataSourceChoosed.Any(c => c.FullAddress == id))
                    continue;
                string alias = token["alias"] == null ? null : token["alias"].ToString();
                CellRange range = DataSourceChoosed.FirstOrDefault(c => c.Alias == alias);
                if (range != null)
                {
                    token["id"] = range.FullAddress;
                    changed = true;
                }
            }
            if (changed)
            {
                ChartOption = obj.ToString();
            }
        }

        /// <summary>
        /// Reads the ranges from the page's getDataSource() list of { id: "Sheet!Address", alias }.
        /// </summary>
        public void ReadDataSoureFromEChartsWeb(string json)
        {
            DataSourceChoosed = ReadDataSource(json);
        }

        /// <summary>
        /// Reads the ranges saved with the report (the "s" attribute of an EChart element), the same
        /// list of { id, alias } that GetDataSourceJson gives.
        /// </summary>
        public void ReadDataSourceFromXml(string s)
        {
            DataSourceChoosed = ReadDataSource(s);
        }

        private static List<CellRange> ReadDataSource(string json)
        {
            List<CellRange> list = new List<CellRange>();
            if (string.IsNullOrEmpty(json))
                return list;
            foreach (JToken item in JArray.Parse(json))
            {
                CellRange range = EChartsHelper.FromFullAddress(item["id"] == null ? null : item["id"].ToString());
                if (string.IsNullOrEmpty(range.Address))
                    continue;
                range.Alias = item["alias"] == null ? null : item["alias"].ToString();
                list.Add(range);
            }
            return list;
        }

        /// <summary>
        /// A copy that shares nothing with the source; the copy has no ChartId.
        /// </summary>
        public static EChartsField CopyEChartsField(EChartsField source)
        {
            EChartsField field = new EChartsField
            {
                ChartOption = source.ChartOption,
                DatasetId = source.DatasetId,
                IsExtend = source.IsExtend,
                insertMode = source.insertMode
            };
            foreach (CellRange range in source.DataSourceChoosed)
            {
                field.DataSourceChoosed.Add(new CellRange { WorksheetName = range.WorksheetName, Address = range.Address, Alias = range.Alias });
            }
            return field;
        }
    }
}
