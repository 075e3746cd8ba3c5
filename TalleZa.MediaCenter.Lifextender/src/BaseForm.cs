using System.Drawing;
using System.Windows.Forms;

namespace TalleZa.MediaCenter.Lifextender
{
    /// <summary>
    /// Base of Lifextender's dialogs: the program's icon and font.
    /// </summary>
    public class BaseForm : Form
    {
        public BaseForm()
        {
            Font = new Font("Segoe UI", 9F);
            Icon = Properties.Resources.tray_default;
        }
    }
}
