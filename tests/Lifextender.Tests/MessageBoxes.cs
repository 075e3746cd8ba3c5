using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lifextender.Tests
{
    internal static class MessageBoxes
    {
        /// <summary>The title of the last message box closed.</summary>
        public static string LastCaption;

        /// <summary>
        /// Runs the action on this thread, closing each message box it shows, and returns how
        /// many it showed. The timer ticks inside the message box's own loop.
        /// </summary>
        public static int Dismiss(Action action)
        {
            int count = 0;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    List<Form> boxes = new List<Form>();
                    foreach (Form form in Application.OpenForms)
                    {
                        if (form.GetType().Name == "MessageBoxForm") { boxes.Add(form); }
                    }
                    foreach (Form box in boxes)
                    {
                        count++;
                        LastCaption = box.Text;
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            return count;
        }
    }
}
