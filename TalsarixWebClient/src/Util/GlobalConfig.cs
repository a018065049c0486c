namespace Talsarix.WebClient.Util
{
    /// <summary>
    /// Holds the settings of the application that uses this library. The add-in sets it when its
    /// own settings object is created; the setting controls of this library read and write it.
    /// </summary>
    public static class GlobalConfig
    {
        public static IAddinSettings Settings { get; set; }
    }
}
