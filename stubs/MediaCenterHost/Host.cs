// Stand-in for Windows Media Center's shell, ehshell.exe (a host program, not rebuilt): it does
// Media Center's part in running a background add-in and no more. It finds the registered
// background add-in, loads it from the assembly cache that the add-in install filled, creates it,
// calls Initialize and Launch, shows each dialog and toast as a line of text, takes the answer to
// the oldest open dialog from its input (yes, no or ok), "plays" media by saying which file, and
// calls Uninitialize on "quit" (or at the end of its input).
using System;
using System.Collections.Generic;
using System.EnterpriseServices.Internal;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.MediaCenter;
using Microsoft.MediaCenter.Hosting;
using Microsoft.Win32;

namespace StandIn
{
    public static class Host
    {
        private const string Extensibility = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Media Center\Extensibility";

        public static int Main(string[] args)
        {
            string addInName = FindBackgroundAddIn();
            if (addInName == null)
            {
                Console.WriteLine("No background add-in is registered with Media Center.");
                return 1;
            }

            // "Type, Assembly, ..." as in the registration
            string[] parts = addInName.Split(',');
            Assembly assembly = Assembly.LoadFrom(Path.Combine(Publish.CacheDirectory, parts[1].Trim() + ".dll"));
            object addIn = Activator.CreateInstance(assembly.GetType(parts[0].Trim(), true));

            TextEnvironment environment = new TextEnvironment();
            ((IAddInModule)addIn).Initialize(new Dictionary<string, object>(), new Dictionary<string, object>());
            Thread launch = new Thread(delegate() { ((IAddInEntryPoint)addIn).Launch(new AddInHost(environment)); });
            launch.IsBackground = true;
            launch.Start();
            Console.WriteLine("Media Center runs {0}. Answer a dialog with yes, no or ok; quit ends Media Center.", parts[0].Trim());

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                environment.Answer(line.Trim());
            }
            ((IAddInModule)addIn).Uninitialize();
            launch.Join(5000);
            Console.WriteLine("Media Center closed.");
            return 0;
        }

        private static string FindBackgroundAddIn()
        {
            using (RegistryKey background = Registry.LocalMachine.OpenSubKey(Extensibility + @"\Categories\Background"))
            {
                if (background == null) { return null; }
                foreach (string id in background.GetSubKeyNames())
                {
                    using (RegistryKey entryPoint = Registry.LocalMachine.OpenSubKey(Extensibility + @"\Entry Points\" + id))
                    {
                        if (entryPoint != null) { return (string)entryPoint.GetValue("AddIn"); }
                    }
                }
            }
            return null;
        }
    }

    /// <summary>Media Center's environment as lines of text.</summary>
    internal class TextEnvironment : MediaCenterEnvironment
    {
        private readonly List<DialogClosedCallback> open = new List<DialogClosedCallback>();
        private readonly TVSchedule schedule = new TVSchedule();
        private readonly TextExperience experience = new TextExperience();

        public override TVSchedule TVSchedule { get { return schedule; } }
        public override MediaExperience MediaExperience { get { return experience; } }

        public override void Dialog(string text, string caption, IEnumerable<DialogButtons> buttons, int timeout, bool isModal, string imagePath, DialogClosedCallback callback)
        {
            lock (open)
            {
                open.Add(callback);
                Console.WriteLine("[Dialog] {0}: {1} [{2}]{3}", caption, text, string.Join("/", buttons), timeout > 0 ? string.Format(" (closes in {0} s)", timeout) : "");
            }
            if (timeout > 0)
            {
                new Timer(delegate { Close(callback, DialogResult.Timeout); }, null, timeout * 1000, Timeout.Infinite);
            }
        }

        public override void DialogNotification(string text, IEnumerable<DialogButtons> buttons, int timeout, string imagePath, DialogClosedCallback callback)
        {
            Console.WriteLine("[Toast] {0}", text);
        }

        public override bool PlayMedia(MediaType mediaType, object media, bool addToQueue)
        {
            Console.WriteLine("[Play] {0} {1}", mediaType, media);
            return true;
        }

        /// <summary>Answers the oldest open dialog.</summary>
        public void Answer(string answer)
        {
            DialogResult result;
            DialogClosedCallback callback;
            lock (open)
            {
                if (open.Count == 0 || !Enum.TryParse(answer, true, out result)) { return; }
                callback = open[0];
            }
            Close(callback, result);
        }

        private void Close(DialogClosedCallback callback, DialogResult result)
        {
            lock (open)
            {
                if (!open.Remove(callback)) { return; }
            }
            Console.WriteLine("[Dialog closed] {0}", result);
            if (callback != null) { callback(result); }
        }
    }

    internal class TextExperience : MediaExperience
    {
        public override void GoToFullScreen()
        {
            Console.WriteLine("[Full screen]");
        }
    }
}
