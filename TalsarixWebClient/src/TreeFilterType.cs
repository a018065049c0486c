using System.Collections.Generic;
using System.Linq;
using Talsarix.WebClient.Http;

namespace Talsarix.WebClient
{
    /// <summary>
    /// Which protocol folders a tree shows. Public protocol folders have the id PUBLIC_&lt;type&gt;
    /// (DATASOURCES is the public DATASOURCE folder) and are shown only when their type is among
    /// the displayed public types; personal ones have the id SELF_&lt;type&gt; or
    /// SELF_&lt;type&gt;_&lt;owner&gt; and are hidden when their type is among the hidden personal
    /// types. Every other element is shown. Types are TreeProposalTypes names; the save dialog's
    /// lists name the instant-analysis folder Seal and the data-connection folder DataSource,
    /// the dataset trees' lists ANALYSIS and DATASOURCE, so each pair names one folder type.
    /// </summary>
    public static class TreeFilterType
    {
        public static bool IsHideTreeNode(ICatalogElement element, List<TreeProposalTypes> publicDisplayTypes, List<TreeProposalTypes> selfHideTypes)
        {
            if (element == null || element.id == null)
                return false;
            string id = element.id;
            if (id == "DATASOURCES")
                id = "PUBLIC_DATASOURCE";
            if (id.StartsWith("PUBLIC_"))
            {
                string type = id.Substring("PUBLIC_".Length);
                return !publicDisplayTypes.Any(t => Name(t) == type);
            }
            if (id.StartsWith("SELF_"))
            {
                string rest = id.Substring("SELF_".Length);
                return selfHideTypes.Any(t => rest == Name(t) || rest.StartsWith(Name(t) + "_"));
            }
            return false;
        }

        private static string Name(TreeProposalTypes t)
        {
            if (t == TreeProposalTypes.Seal)
                return TreeProposalTypes.ANALYSIS.ToString();
            if (t == TreeProposalTypes.DataSource)
                return TreeProposalTypes.DATASOURCE.ToString();
            return t.ToString();
        }

        /// <summary>
        /// For a search hit given as its path: whether the root of the path (the element passed)
        /// is a hidden protocol folder, which hides everything found below it.
        /// </summary>
        public static bool IsHideSaveTreeNode(ICatalogElement root, List<TreeProposalTypes> publicDisplayTypes, List<TreeProposalTypes> selfHideTypes)
        {
            return IsHideTreeNode(root, publicDisplayTypes, selfHideTypes);
        }
    }
}
