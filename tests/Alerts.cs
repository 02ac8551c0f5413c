/*
 * Collects and answers the program's modal alerts so tests can run without a person clicking. The
 * constructor starts a background thread that checks Application.OpenForms every 20 ms. Each
 * visible alert with a window handle that it has not seen before gets press posted onto the
 * alert's own thread. press records the alert's text, then clicks the button whose text equals
 * Answer, or the first visible button if none matches. Dispose stops the thread and waits for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PrinoVex.Gadgets;

namespace SplitPST.Tests
{
    /// <summary>
    /// While it lives, presses a button of every alert the program shows, on whatever thread shows
    /// it, and records the alerts' texts.
    /// </summary>
    internal sealed class Alerts : IDisposable
    {
        private readonly List<string> m_texts = new List<string>();
        /// <summary>
        /// Alerts already posted to press; an alert still open on the next pass is skipped, so it
        /// is never clicked twice. Only the watcher thread touches this set, so it needs no lock.
        /// </summary>
        private readonly HashSet<Form> m_pressed = new HashSet<Form>();
        private readonly Thread m_thread;
        /// <summary>
        /// Volatile so the watcher thread sees the flag that Dispose sets on the test thread.
        /// </summary>
        private volatile bool m_bStop;

        /// <summary>
        /// Button pressed on a question; other alerts get OK.
        /// </summary>
        public volatile string Answer = "Yes";

        public Alerts()
        {
            m_thread = new Thread(watch);
            m_thread.IsBackground = true;
            // A background thread cannot keep the test process alive if Dispose is never reached.
            m_thread.Start();
        }

        /// <summary>
        /// Texts of the alerts pressed so far, line breaks as SetMessage made them.
        /// </summary>
        public List<string> Texts
        {
            // Returns a copy taken under the lock, because press may add texts on another thread
            // while a test reads them.
            get { lock (m_texts) { return new List<string>(m_texts); } }
        }

        public void Dispose()
        {
            m_bStop = true;
            // Join only waits for the current pass to finish. A press already queued through
            // BeginInvoke can still be waiting on the alert's thread.
            m_thread.Join();
        }

        private void watch()
        {
            while (!m_bStop)
            {
                Form[] forms;
                try
                {
                    // OpenForms can change while another thread enumerates it, which throws. The
                    // pass is then retried at once, because continue skips the sleep.
                    forms = Application.OpenForms.Cast<Form>().ToArray();
                }
                catch (InvalidOperationException)
                {
                    continue;
                }
                foreach (QUARENOR_AlertMessage alert in forms.OfType<QUARENOR_AlertMessage>())
                {
                    // BeginInvoke needs a created handle. The Add call both checks for and records
                    // a new alert.
                    if (alert.Visible && alert.IsHandleCreated && m_pressed.Add(alert))
                    {
                        // Controls must be touched on the thread that owns them, so press is
                        // posted to the alert's thread.
                        alert.BeginInvoke(new MethodInvoker(() => press(alert)));
                    }
                }
                Thread.Sleep(20);
            }
        }

        private void press(QUARENOR_AlertMessage f_alert)
        {
            lock (m_texts)
            {
                m_texts.Add(f_alert.Message.Text);
            }
            List<Button> buttons = new List<Button>();
            collectButtons(f_alert, buttons);
            // With Answer "No", a Yes/No question gets No. An OK-only alert has no button matching
            // "Yes", so its first visible button, OK, is clicked. First throws if no button is
            // visible.
            Button button = buttons.FirstOrDefault(p_button => p_button.Visible && p_button.Text == Answer) ?? buttons.First(p_button => p_button.Visible);
            button.PerformClick();
        }

        /// <summary>
        /// Recurses because a button may sit inside a panel or another container.
        /// </summary>
        private static void collectButtons(Control f_control, List<Button> f_buttons)
        {
            foreach (Control control in f_control.Controls)
            {
                if (control is Button)
                {
                    f_buttons.Add((Button)control);
                }
                collectButtons(control, f_buttons);
            }
        }
    }
}
