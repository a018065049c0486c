/*
 * Names the extensions folder and the per-extension descriptor file that ExtensionLoader looks
 * for.
 */
namespace Talsarix.ExtensionWrapper
{
    public sealed class ConstPrivoder
    {
        public const string EXDIR = "Extensions/";

        public const string EXCONFIG = "Extension.xml";
    }
}
