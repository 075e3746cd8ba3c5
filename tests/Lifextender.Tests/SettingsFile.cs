using System;
using System.IO;
using TalleZa.MediaCenter.Lifextender.Common;

namespace Lifextender.Tests
{
    /// <summary>
    /// Saves the given settings as the program's settings.cfg and puts the earlier file back
    /// when disposed.
    /// </summary>
    internal sealed class SettingsFile : IDisposable
    {
        private readonly string path = Settings.GetSavePath();
        private readonly string saved;

        public SettingsFile(Settings settings)
        {
            saved = File.Exists(path) ? File.ReadAllText(path) : null;
            if (settings != null) { settings.Save(); }
        }

        public void Dispose()
        {
            if (saved == null) { File.Delete(path); } else { File.WriteAllText(path, saved); }
        }
    }
}
