/*
 * Starts the Windows Forms application. If another instance is detected, it shows an error and
 * returns; otherwise it enables visual styles and runs the main form until that form closes.
 */
using System;
using System.Windows.Forms;

namespace BrabeLor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (PrinoVex.Gadgets.Util.checkPrevInstance())
            {
                PrinoVex.Gadgets.Util.ShowAlert("PrinoVex Software", "PrinoVex Split PST", "Another instance of Split PST is already running. Please close the previous instance and try it again.", PrinoVex.Gadgets.Choice.OK, PrinoVex.Gadgets.IconType.ERROR);
                return;
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMainForm());
        }
    }
}
