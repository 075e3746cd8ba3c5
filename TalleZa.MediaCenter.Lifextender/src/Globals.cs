using TalleZa.MediaCenter.Lifextender.Common;

namespace TalleZa.MediaCenter.Lifextender
{
    /// <summary>
    /// State shared by the tray program, its forms and the hosted service.
    /// </summary>
    internal static class Globals
    {
        public const string ProductID = "Lifextender";

        public static Settings Settings;
        public static bool DebugMode;
        public static bool InProcess;
        public static int ClientCount;
        public static LifextenderService LifextenderService;

        public static void Initialize(LifextenderService service)
        {
            LifextenderService = service;
            Settings = Settings.Load();
        }
    }
}
