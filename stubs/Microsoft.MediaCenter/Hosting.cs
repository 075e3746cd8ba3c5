// Stand-in for Windows Media Center's Microsoft.MediaCenter.dll (a host program, not rebuilt):
// the members Lifextender calls. Registering an application writes Media Center's registry
// entries for it, as Media Center does.
using System;
using System.Xml;
using Microsoft.Win32;

namespace Microsoft.MediaCenter
{
    public class ApplicationAlreadyRegisteredException : Exception
    {
        public ApplicationAlreadyRegisteredException(string message) : base(message) { }
    }

    public class ApplicationNotRegisteredException : Exception
    {
        public ApplicationNotRegisteredException(string message) : base(message) { }
    }
}

namespace Microsoft.MediaCenter.AddIn
{
    internal static class Namespace { }
}

namespace Microsoft.MediaCenter.Hosting
{
    public static class ApplicationContext
    {
        private const string Extensibility = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Media Center\Extensibility";

        /// <summary>
        /// Reads the registration XML (application, its entry points and their categories) and
        /// writes or removes its keys under Media Center's Extensibility key.
        /// </summary>
        public static void RegisterApplication(XmlReader registration, bool unregister, bool allUsers, string publicKey)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(registration);
            XmlElement app = (XmlElement)doc.GetElementsByTagName("application")[0];
            string appId = app.GetAttribute("id");
            string appKey = Extensibility + @"\Applications\" + appId;

            RegistryKey root = Registry.LocalMachine;
            using (RegistryKey existing = root.OpenSubKey(appKey))
            {
                if (unregister && existing == null) { throw new ApplicationNotRegisteredException(appId); }
                if (!unregister && existing != null) { throw new ApplicationAlreadyRegisteredException(appId); }
            }

            foreach (XmlElement entry in app.GetElementsByTagName("entrypoint"))
            {
                string id = entry.GetAttribute("id");
                string entryKey = Extensibility + @"\Entry Points\" + id;
                if (unregister)
                {
                    root.DeleteSubKeyTree(entryKey, false);
                }
                else
                {
                    using (RegistryKey key = root.CreateSubKey(entryKey))
                    {
                        key.SetValue("AppId", appId);
                        key.SetValue("AddIn", entry.GetAttribute("addin"));
                        key.SetValue("Title", entry.GetAttribute("title"));
                        key.SetValue("Description", entry.GetAttribute("description"));
                    }
                }
                foreach (XmlElement category in entry.GetElementsByTagName("category"))
                {
                    string categoryKey = Extensibility + @"\Categories\" + category.GetAttribute("category") + @"\" + id;
                    if (unregister) { root.DeleteSubKeyTree(categoryKey, false); }
                    else { root.CreateSubKey(categoryKey).Close(); }
                }
            }

            if (unregister)
            {
                root.DeleteSubKeyTree(appKey, false);
            }
            else
            {
                using (RegistryKey key = root.CreateSubKey(appKey))
                {
                    key.SetValue("Title", app.GetAttribute("title"));
                }
            }
            root.Flush();
        }
    }
}
