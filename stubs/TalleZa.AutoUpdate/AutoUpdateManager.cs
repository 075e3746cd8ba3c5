// Stand-in for TalleZa.AutoUpdate (the maker's update library and update service, which cannot be
// had). The update feed is an XML file at the address that the appSetting "AutoUpdateFeed" of the
// program's .exe.config names (a file path or a URL on this machine):
// <update><version>2.0.0.0</version><notesUrl>...</notesUrl><comments>...</comments>
//   <allowUserToUpdate>true</allowUserToUpdate><installer>path or URL of the installer</installer></update>
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Xml;
using TalleZa.AutoUpdate.TalleZa.Net;

namespace TalleZa.AutoUpdate
{
    public delegate void AutoUpdateCloseDown();

    public class AutoUpdateManager
    {
        private readonly string currentVersion;
        private AutoUpdateResponse lastResponse;

        public AutoUpdateManager(string currentVersion)
        {
            this.currentVersion = currentVersion;
        }

        public string AppName { get; set; }
        public Icon Icon { get; set; }
        public string ProductID { get; set; }
        public string SupportUrl { get; set; }
        public string LocalSaveDir { get; set; }
        public string InstallArgs { get; set; }

        public AutoUpdateResponse CheckForUpdate()
        {
            AutoUpdateResponse response = new AutoUpdateResponse();
            try
            {
                XmlDocument feed = new XmlDocument();
                using (WebClient client = new WebClient())
                {
                    feed.LoadXml(client.DownloadString(ConfigurationManager.AppSettings["AutoUpdateFeed"]));
                }
                response.VersionAvailable = Read(feed, "version");
                response.UpdateNotesUrl = Read(feed, "notesUrl");
                response.Comments = Read(feed, "comments");
                response.AllowUserToUpdate = Read(feed, "allowUserToUpdate") != "false";
                response.InstallerUrl = Read(feed, "installer");
                response.UpdateStatus = CompareVersionNumbers(response.VersionAvailable, currentVersion) == 1
                    ? AutoUpdateStatus.NewVersionFound
                    : AutoUpdateStatus.NoNewVersion;
            }
            catch (Exception ex)
            {
                response.UpdateStatus = AutoUpdateStatus.Error;
                response.ErrorMessage = ex.Message;
            }
            lastResponse = response;
            return response;
        }

        private static string Read(XmlDocument feed, string name)
        {
            XmlNode node = feed.DocumentElement.SelectSingleNode(name);
            return node == null ? null : node.InnerText.Trim();
        }

        /// <summary>
        /// Fetches the installer of the last check into LocalSaveDir, starts it with InstallArgs
        /// and hands over to the close-down callback.
        /// </summary>
        public void PerformUpdate(AutoUpdateCloseDown closeDown)
        {
            if (lastResponse == null || lastResponse.UpdateStatus != AutoUpdateStatus.NewVersionFound)
            {
                throw new InvalidOperationException("No new version to install.");
            }
            Uri source = new Uri(lastResponse.InstallerUrl, UriKind.RelativeOrAbsolute);
            if (!source.IsAbsoluteUri) { source = new Uri(Path.GetFullPath(lastResponse.InstallerUrl)); }

            // LocalSaveDir is a Windows path ("...\TalleZa\Lifextender"): its folders here
            string saveDir = LocalSaveDir.Replace('\\', Path.DirectorySeparatorChar);
            Directory.CreateDirectory(saveDir);
            string installer = Path.Combine(saveDir, Path.GetFileName(source.LocalPath));
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(source, installer);
            }
            Process.Start(new ProcessStartInfo(installer, InstallArgs) { UseShellExecute = false });
            closeDown();
        }

        /// <summary>1 when a is the newer dotted version, -1 when b is, 0 when they are equal.</summary>
        public static int CompareVersionNumbers(string a, string b)
        {
            string[] left = (a ?? "0").Split('.');
            string[] right = (b ?? "0").Split('.');
            for (int i = 0; i < Math.Max(left.Length, right.Length); i++)
            {
                int l = i < left.Length ? int.Parse(left[i]) : 0;
                int r = i < right.Length ? int.Parse(right[i]) : 0;
                if (l != r) { return l > r ? 1 : -1; }
            }
            return 0;
        }
    }
}

namespace TalleZa.AutoUpdate.TalleZa.Net
{
    public enum AutoUpdateStatus
    {
        NoNewVersion,
        NewVersionFound,
        Error
    }

    public class AutoUpdateResponse
    {
        public AutoUpdateStatus UpdateStatus { get; set; }
        public string ErrorMessage { get; set; }
        public string VersionAvailable { get; set; }
        public string UpdateNotesUrl { get; set; }
        public string Comments { get; set; }
        public bool AllowUserToUpdate { get; set; }
        public string InstallerUrl { get; set; }
    }
}
