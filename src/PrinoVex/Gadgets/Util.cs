#region using directives

using System.IO;
using System.Windows.Forms;

#endregion

namespace PrinoVex.Gadgets
{
    /// <summary>
    /// Buttons an alert offers.
    /// </summary>
    public enum Choice
    {
        OK,
        YESNO
    }

    /// <summary>
    /// Picture an alert shows, in the order of its image list.
    /// </summary>
    public enum IconType
    {
        ERROR,
        INFORMATION,
        WARNING,
        QUESTION
    }

    /// <summary>
    /// General helpers of the product: single instance, alerts and the licence check.
    /// </summary>
    public class Util
    {
        #region Variables

        /// <summary>
        /// Lock file this instance holds while it runs; the lock ends with the process.
        /// </summary>
        private static FileStream s_instanceLock;

        #endregion

        #region Function(s)

        /// <summary>
        /// Tells whether another instance of this program is running already.
        /// </summary>
        /// <returns>True when another instance holds the instance lock</returns>
        public static bool checkPrevInstance()
        {
            // Named mutexes are not shared between processes everywhere this runs, so the first
            // instance holds a lock on a file of the product's name in the temp folder.
            FileStream lockFile = null;
            try
            {
                if (s_instanceLock == null)
                {
                    lockFile = new FileStream(Path.Combine(Path.GetTempPath(), Application.ProductName + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                    lockFile.Lock(0, 1);
                    s_instanceLock = lockFile;
                }
                return false;
            }
            catch (IOException)
            {
                if (lockFile != null)
                {
                    lockFile.Dispose();
                }
                return true;
            }
        }

        /// <summary>
        /// Shows a modal alert and returns the button the user chose.
        /// </summary>
        /// <param name="company">Company name</param>
        /// <param name="title">Window title</param>
        /// <param name="message">Text of the alert</param>
        /// <param name="choice">Buttons to offer</param>
        /// <param name="icon">Picture to show</param>
        /// <returns>OK, Yes or No</returns>
        public static DialogResult ShowAlert(string company, string title, string message, Choice choice, IconType icon)
        {
            using (QUARENOR_AlertMessage alertMessage = new QUARENOR_AlertMessage(company, choice, icon))
            {
                alertMessage.Text = title;
                alertMessage.SetMessage(message);
                return alertMessage.ShowDialog();
            }
        }

        /// <summary>
        /// The licence check: true only when the maker's activation service confirms this copy.
        /// </summary>
        /// <returns>True for the full version, false for the demo edition</returns>
        public static bool IsFullVersion()
        {
            return PrinoVex.Licensing.Activation.IsActivated("PrinoVex Split PST");
        }

        #endregion
    }
}
