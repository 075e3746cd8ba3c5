// Stand-in for TalleZa.Library (the maker's shared library, which cannot be had): its Windows
// shell, window and power helpers, done with their Linux counterparts.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace TalleZa.Library
{
    public static class IO
    {
        /// <summary>Windows opens Explorer at the file; here the desktop's file browser opens its folder.</summary>
        public static void SelectFileInWindowsExplorer(string fileName)
        {
            try
            {
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + Path.GetDirectoryName(fileName) + "\"") { UseShellExecute = false });
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// A ListView that paints through a buffer and, unless DoubleClickDoesCheck, keeps an item's
    /// check box as it was when the item is double-clicked.
    /// </summary>
    public class FlickerFreeListView : ListView
    {
        private bool inDoubleClick;

        public FlickerFreeListView()
        {
            DoubleBuffered = true;
            DoubleClickDoesCheck = true;
        }

        public bool DoubleClickDoesCheck { get; set; }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            inDoubleClick = e.Clicks > 1 && !DoubleClickDoesCheck;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            inDoubleClick = false;
            base.OnMouseUp(e);
        }

        protected override void OnItemCheck(ItemCheckEventArgs e)
        {
            if (inDoubleClick) { e.NewValue = e.CurrentValue; }
            base.OnItemCheck(e);
        }
    }
}

namespace TalleZa.Library.Windows
{
    public static class Forms
    {
        public static void SetForegroundWindow(IntPtr handle)
        {
            Form form = Control.FromHandle(handle) as Form;
            if (form != null) { form.Activate(); }
        }
    }
}

namespace TalleZa.Library.Win32
{
    public enum CSIDL
    {
        CSIDL_STARTUP = 0x0007
    }

    public static class Interop
    {
        /// <summary>The Startup folder's Linux counterpart is the XDG autostart folder.</summary>
        public static bool SHGetSpecialFolderPath(IntPtr owner, StringBuilder path, int folder, bool create)
        {
            if (folder != (int)CSIDL.CSIDL_STARTUP) { return false; }
            string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            if (string.IsNullOrEmpty(config))
            {
                config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
            }
            path.Append(Path.Combine(config, "autostart"));
            return true;
        }
    }

    /// <summary>A start-up shortcut, saved as a desktop entry that starts the program under Mono.</summary>
    public class ShellShortcut
    {
        private readonly string linkPath;

        public ShellShortcut(string linkPath)
        {
            this.linkPath = linkPath;
        }

        public string Path { get; set; }
        public string WorkingDirectory { get; set; }
        public string Arguments { get; set; }
        public string Description { get; set; }
        public ProcessWindowStyle WindowStyle { get; set; }

        public void Save()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(linkPath));
            File.WriteAllText(linkPath, string.Format(
                "[Desktop Entry]\nType=Application\nName={0}\nPath={1}\nExec=mono \"{2}\" {3}\n",
                Description, WorkingDirectory, Path, Arguments));
        }
    }
}

namespace TalleZa.Library.PowerManagement
{
    /// <summary>Keeps the machine awake during a scan: systemd-inhibit holds a sleep lock while it runs.</summary>
    public static class WaitableTimer
    {
        private static Process inhibitor;

        public static void DelaySleep()
        {
            try
            {
                if (inhibitor != null && !inhibitor.HasExited) { return; }
                inhibitor = Process.Start(new ProcessStartInfo("systemd-inhibit", "--what=sleep --who=Lifextender --why=Scanning sleep infinity") { UseShellExecute = false });
            }
            catch (Exception)
            {
                inhibitor = null;
            }
        }

        public static void AllowSleep()
        {
            try
            {
                if (inhibitor != null && !inhibitor.HasExited) { inhibitor.Kill(); }
            }
            catch (Exception) { }
            inhibitor = null;
        }
    }
}
