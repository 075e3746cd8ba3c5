// Stand-in for Windows' Notepad (an outside program): a plain window that edits the text file
// named on its command line and saves it on "Save".
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace StandIn
{
    public static class Notepad
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string file = string.Join(" ", args);
            Form form = new Form { Text = Path.GetFileName(file) + " - Notepad", Size = new Size(640, 480) };
            TextBox text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10F) };
            text.Text = File.Exists(file) ? File.ReadAllText(file) : string.Empty;
            Button save = new Button { Text = "Save", Dock = DockStyle.Bottom };
            save.Click += delegate { File.WriteAllText(file, text.Text); };
            form.Controls.Add(text);
            form.Controls.Add(save);
            Application.Run(form);
        }
    }
}
