using System;
using System.Drawing;
using System.Windows.Forms;
using TalleZa.MediaCenter.Lifextender.Common;

namespace TalleZa.MediaCenter.Lifextender
{
    /// <summary>
    /// The TV show information dialog: the show being processed, its step and progress, with
    /// Skip and Cancel. Closing it only hides it; its place and size are kept in the settings.
    /// </summary>
    public class ProgressForm : BaseForm
    {
        internal Label lblShow;
        internal Label lblDescription;
        internal Label lblStep;
        internal Label lblCount;
        internal ProgressBar progressBar;
        private int totalFiles;
        private int countProcessed;

        public ProgressForm()
        {
            Text = "Lifextender - Processing";
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(420, 170);
            MinimumSize = new Size(360, 200);

            lblShow = new Label { Location = new Point(12, 12), Size = new Size(396, 20), Font = new Font(Font, FontStyle.Bold), AutoEllipsis = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            lblDescription = new Label { Location = new Point(12, 34), Size = new Size(396, 36), AutoEllipsis = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            lblStep = new Label { Location = new Point(12, 74), Size = new Size(396, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            progressBar = new ProgressBar { Location = new Point(12, 96), Size = new Size(396, 18), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            lblCount = new Label { Location = new Point(12, 136), Size = new Size(200, 20), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            SkipButton = new Button { Text = "Skip", Location = new Point(246, 130), Size = new Size(78, 28), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            CancelButton1 = new Button { Text = "Cancel", Location = new Point(330, 130), Size = new Size(78, 28), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            Controls.AddRange(new Control[] { lblShow, lblDescription, lblStep, progressBar, lblCount, SkipButton, CancelButton1 });
        }

        public Button SkipButton { get; private set; }
        public Button CancelButton1 { get; private set; }

        public int TotalFiles
        {
            get { return totalFiles; }
            set
            {
                totalFiles = value;
                countProcessed = 0;
                UpdateCount();
            }
        }

        public int CountProcessed
        {
            get { return countProcessed; }
            set
            {
                countProcessed = value;
                UpdateCount();
            }
        }

        private void UpdateCount()
        {
            RunOnUI(delegate { lblCount.Text = string.Format("Show {0} of {1}", countProcessed, totalFiles); });
        }

        /// <summary>
        /// Shows the show, its step and progress (0 to 100); callable from any thread.
        /// </summary>
        public void ShowProgress(TVShow show, string step, int percent)
        {
            RunOnUI(delegate
            {
                lblShow.Text = show.TitlePrint;
                lblDescription.Text = show.EpisodeDescription;
                lblStep.Text = step;
                progressBar.Value = Math.Max(0, Math.Min(100, percent));
            });
        }

        public void HideSelf()
        {
            RunOnUI(delegate
            {
                if (Visible && WindowState == FormWindowState.Normal && Globals.Settings != null)
                {
                    Globals.Settings.LastPoint = Location;
                    Globals.Settings.LastSize = Size;
                }
                Hide();
            });
        }

        private void RunOnUI(MethodInvoker action)
        {
            if (InvokeRequired) { Invoke(action); } else { action(); }
        }

        /// <summary>
        /// The tray program first shows this form fully transparent, to create its handle, and
        /// hides it at once; once hidden it is made opaque for the next showing.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (!Visible) { Opacity = 1; }
            base.OnVisibleChanged(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                HideSelf();
            }
            base.OnFormClosing(e);
        }
    }
}
