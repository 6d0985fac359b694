/*
 * Starts the app: builds the main form, writes the version string into its label, shows the form
 * and runs the Windows Forms message loop on it.
 */
using System;
using System.Windows.Forms;

namespace BriveNex
{
    public static class Program
    {
        public static string APP_VERSION = "0.7.0.0";
        public static string APP_PRODUCT = "VelsaRex";
        public static bool APP_DEBUG = false;

        [STAThread]
        public static void Main()
        {
            WinFormMain f = new WinFormMain();
            f.lbl_app_version.Text = "v.: " + APP_VERSION.Trim();
            f.Show();

            Application.Run(f);
        }
    }
}
