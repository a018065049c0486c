namespace SeldeRia
{
    internal class StringResource
    {

        public static string SystemTip {
            get {
                return SeldaRa.System_Tip;
            }
        }
        
        public static string PanelName {
            get {
                return SeldaRa.System_PanelName;
            }
        }
        
        public static string RestrictedRulePanelName {
            get {
                return SeldaRa.System_RestrictedRulePanelName;
            }
        }

        public static string ShouldExitEditCell
        {
            get
            {
                return SeldaRa.System_ShouldExitEditCell;
            }
        }
    }
}
