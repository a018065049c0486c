using System.Globalization;

namespace Talsarix.Core
{
    /// <summary>
    /// The kind of document the hosting Office application edits.
    /// </summary>
    public enum DocumentType
    {
        SpreadSheet,
        Document
    }

    /// <summary>
    /// What the running client is: set once at start-up by the add-in.
    /// </summary>
    public static class TalsarixEnvironment
    {
        public static DocumentType DocumentType { get; private set; }

        public static void Init(DocumentType documentType)
        {
            DocumentType = documentType;
        }
    }
}

namespace Talsarix.WebClient.Util
{
    /// <summary>
    /// The culture the add-in's user interface runs in, for code that has no add-in at hand.
    /// </summary>
    public static class CultureInfoUtil
    {
        public static CultureInfo cultureInfo;
    }
}
