// Stand-in for the VistaBridge library's task dialog (a Windows SDK sample that needs comctl32's
// TaskDialogIndirect): a plain Windows Forms dialog with the instruction, the content (its
// <a href="..."> links clickable), the check box and a button for each command link.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Microsoft.SDK.Samples.VistaBridge.Library
{
    public enum TaskDialogStandardIcon
    {
        None,
        Information
    }

    public class TaskDialogHyperlinkClickedEventArgs : EventArgs
    {
        public TaskDialogHyperlinkClickedEventArgs(string linkText) { LinkText = linkText; }
        public string LinkText { get; private set; }
    }

    public class TaskDialogResult
    {
        public bool CheckboxChecked { get; internal set; }
    }

    public class TaskDialogCommandLink
    {
        public string Instruction { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }
        /// <summary>
        /// Kept but never read in this stub, while the Windows task dialog draws the elevation
        /// shield on such a command link's button.
        /// </summary>
        public bool ShowElevationIcon { get; set; }
        public bool Default { get; set; }
        public event EventHandler Click;

        internal void RaiseClick() { if (Click != null) { Click(this, EventArgs.Empty); } }
    }

    public class TaskDialog
    {
        public string Caption { get; set; }
        public string Instruction { get; set; }
        public string Content { get; set; }
        /// <summary>
        /// Neither icon is drawn in this stub, whereas the Windows task dialog shows the main icon
        /// beside the instruction.
        /// </summary>
        public TaskDialogStandardIcon MainIcon { get; set; }
        public TaskDialogStandardIcon FooterIcon { get; set; }
        public string CheckBoxText { get; set; }
        public bool CheckBoxChecked { get; set; }
        public bool HyperlinksEnabled { get; set; }
        /// <summary>
        /// Ignored in this stub: the form's close box always closes the dialog, while the Windows
        /// task dialog allows closing without a cancel button only when cancellation is enabled.
        /// </summary>
        public bool Cancelable { get; set; }
        public List<TaskDialogCommandLink> Controls = new List<TaskDialogCommandLink>();
        public event EventHandler<TaskDialogHyperlinkClickedEventArgs> HyperlinkClick;

        public TaskDialogResult Show()
        {
            using (Form form = new Form { Text = Caption, Width = 480, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterScreen, MaximizeBox = false, MinimizeBox = false })
            {
                FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true, Padding = new Padding(10) };
                form.Controls.Add(panel);
                panel.Controls.Add(new Label { Text = Instruction, AutoSize = true, MaximumSize = new Size(440, 0), Font = new Font(form.Font, FontStyle.Bold) });

                LinkLabel content = new LinkLabel { AutoSize = true, MaximumSize = new Size(440, 0) };
                string text = Content ?? string.Empty;
                foreach (Match link in Regex.Matches(text, "<a href=\"([^\"]*)\">(.*?)</a>"))
                {
                    int start = text.IndexOf(link.Value);
                    text = text.Substring(0, start) + link.Groups[2].Value + text.Substring(start + link.Length);
                    if (HyperlinksEnabled) { content.Links.Add(start, link.Groups[2].Length, link.Groups[1].Value); }
                }
                content.Text = text;
                content.LinkClicked += delegate(object s, LinkLabelLinkClickedEventArgs e)
                {
                    if (HyperlinkClick != null) { HyperlinkClick(this, new TaskDialogHyperlinkClickedEventArgs((string)e.Link.LinkData)); }
                };
                panel.Controls.Add(content);

                foreach (TaskDialogCommandLink link in Controls)
                {
                    TaskDialogCommandLink command = link;
                    Button button = new Button { Text = command.Instruction + (string.IsNullOrEmpty(command.Text) ? "" : "\n" + command.Text), Size = new Size(440, string.IsNullOrEmpty(command.Text) ? 28 : 60), Name = command.Name };
                    button.Click += delegate { command.RaiseClick(); form.DialogResult = DialogResult.OK; };
                    panel.Controls.Add(button);
                    if (command.Default) { form.AcceptButton = button; }
                }

                CheckBox check = new CheckBox { Text = CheckBoxText, Checked = CheckBoxChecked, AutoSize = true, Visible = CheckBoxText != null };
                panel.Controls.Add(check);
                // The height is fixed here, with the panel scrolling for any overflow, while the
                // Windows task dialog sizes itself to its content.
                form.Height = 380;
                form.ShowDialog();
                return new TaskDialogResult { CheckboxChecked = check.Checked };
            }
        }
    }
}
