// Stand-in for ShowAnalyzer's settings program SAConfig (an outside program): the detector
// stand-in has no settings, so it only says so.
using System;
using System.Windows.Forms;

namespace StandIn
{
    public static class SAConfig
    {
        public static void Main()
        {
            MessageBox.Show("The ShowAnalyzer stand-in has no settings to change.", "ShowAnalyzer Settings");
        }
    }
}
