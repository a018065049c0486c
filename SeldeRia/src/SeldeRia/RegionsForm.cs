using System.Collections.Generic;

namespace SeldeRia
{
    /// <summary>
    /// 指标区域: the report's regions, sheet name → region addresses. It is edited exactly like the
    /// hidden regions (RegionsHideForm, which grew from this form): pick blocks on the sheets, and
    /// OK hands them back in Regions, marking each block's first cell so the region follows moved
    /// rows and columns.
    /// </summary>
    public class RegionsForm : RegionsHideForm
    {
        public RegionsForm(Dictionary<string, List<string>> regions)
            : base(regions)
        {
            Text = "指标区域";
        }
    }
}
