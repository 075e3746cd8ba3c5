// Stand-in for Windows Media Center's Microsoft.MediaCenter.dll (a host program, not rebuilt): the
// add-in API that the Lifextender add-in calls. The example host (stubs/MediaCenterHost) gives
// the add-in a MediaCenterEnvironment that shows dialogs as text.
using System;
using System.Collections.Generic;

namespace Microsoft.MediaCenter
{
    public enum DialogButtons
    {
        Ok = 1,
        Cancel = 2,
        Yes = 4,
        No = 8
    }

    public enum DialogResult
    {
        None,
        Ok,
        Cancel,
        Yes,
        No,
        Timeout
    }

    public delegate void DialogClosedCallback(DialogResult result);

    public enum MediaType
    {
        Video,
        Audio,
        TV
    }

    public class TVRecordStateChangedEventArgs : EventArgs
    {
    }

    public class TVSchedule
    {
#pragma warning disable 67 // the stand-in records no TV, so it never raises this
        public event EventHandler<TVRecordStateChangedEventArgs> TVRecordStateChanged;
#pragma warning restore 67
    }

    public abstract class MediaExperience
    {
        public abstract void GoToFullScreen();
    }

    /// <summary>What Media Center offers an add-in: dialogs, toasts and playback.</summary>
    public abstract class MediaCenterEnvironment
    {
        public abstract TVSchedule TVSchedule { get; }
        public abstract MediaExperience MediaExperience { get; }

        public abstract void Dialog(string text, string caption, IEnumerable<DialogButtons> buttons, int timeout, bool isModal, string imagePath, DialogClosedCallback callback);
        public abstract void DialogNotification(string text, IEnumerable<DialogButtons> buttons, int timeout, string imagePath, DialogClosedCallback callback);
        public abstract bool PlayMedia(MediaType mediaType, object media, bool addToQueue);
    }
}

namespace Microsoft.MediaCenter.Hosting
{
    public class AddInHost
    {
        public AddInHost(MediaCenterEnvironment environment)
        {
            MediaCenterEnvironment = environment;
        }

        public MediaCenterEnvironment MediaCenterEnvironment { get; private set; }
    }

    public interface IAddInModule
    {
        void Initialize(Dictionary<string, object> appInfo, Dictionary<string, object> entryPointInfo);
        void Uninitialize();
    }

    public interface IAddInEntryPoint
    {
        void Launch(AddInHost host);
    }
}
