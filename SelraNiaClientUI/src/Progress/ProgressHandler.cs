using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using SelraNia.Common.Utilities;

namespace SelraNia.Client.UI.Progress
{
    /// <summary>
    /// A progress window for work that runs on other threads: a caption, a progress bar and Stop
    /// and Cancel buttons. Every call may come from any thread; it is passed on to the window's
    /// thread. Ready is raised once the window is shown.
    /// </summary>
    public class ProgressHandler : IProgressHandler
    {
        private readonly Form m_form;
        private readonly Label m_label;
        private readonly ProgressBar m_bar;
        private readonly Button m_btnStop;
        private readonly Button m_btnCancel;
        private bool m_showCount;
        private bool m_isReady;

        public ProgressHandler(string title, string label)
        {
            m_form = new Form();
            m_label = new Label();
            m_bar = new ProgressBar();
            m_btnStop = new Button();
            m_btnCancel = new Button();

            m_label.Location = new Point(12, 12);
            m_label.Size = new Size(360, 32);
            m_label.Text = label;
            m_bar.Location = new Point(12, 48);
            m_bar.Size = new Size(360, 20);
            m_bar.Style = ProgressBarStyle.Marquee;
            m_btnStop.Location = new Point(216, 80);
            m_btnStop.Size = new Size(75, 23);
            m_btnStop.Text = "Stop";
            m_btnStop.Click += (s, e) => Raise(Stop);
            m_btnCancel.Location = new Point(297, 80);
            m_btnCancel.Size = new Size(75, 23);
            m_btnCancel.Text = "Cancel";
            m_btnCancel.Click += (s, e) => Raise(Cancel);

            m_form.Text = title;
            m_form.ClientSize = new Size(384, 112);
            m_form.FormBorderStyle = FormBorderStyle.FixedDialog;
            m_form.MaximizeBox = m_form.MinimizeBox = false;
            m_form.ShowInTaskbar = false;
            m_form.StartPosition = FormStartPosition.CenterScreen;
            m_form.Controls.AddRange(new Control[] { m_label, m_bar, m_btnStop, m_btnCancel });
            m_form.Shown += (s, e) =>
            {
                m_isReady = true;
                if (Ready != null)
                {
                    Ready(this, EventArgs.Empty);
                }
            };
            // Closing the window by its close box cancels the work.
            m_form.FormClosing += (s, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    Raise(Cancel);
                }
            };

            CurrentCulture = Thread.CurrentThread.CurrentCulture;
            CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
        }

        public event Interrupter Stop;

        public event Interrupter Cancel;

        public event EventHandler Ready;

        public bool IsReady
        {
            get { return m_isReady && !m_form.IsDisposed; }
        }

        public bool IsDisposed
        {
            get { return m_form.IsDisposed; }
        }

        public IWin32Window Window
        {
            get { return m_form; }
        }

        public CultureInfo CurrentCulture { get; set; }

        public CultureInfo CurrentUICulture { get; set; }

        public void Show()
        {
            m_form.Show();
        }

        public void ShowModal()
        {
            m_form.ShowDialog();
        }

        /// <summary>
        /// Only Cancel is offered: the work cannot be stopped half way.
        /// </summary>
        public void SetCompactMode()
        {
            m_btnStop.Visible = false;
        }

        public void SetMaximum(int maximum, bool showCount)
        {
            OnWindowThread(() =>
            {
                m_showCount = showCount;
                m_bar.Style = ProgressBarStyle.Continuous;
                m_bar.Maximum = Math.Max(maximum, 0);
                ShowCount();
            });
        }

        public void SetProgress(int value)
        {
            OnWindowThread(() =>
            {
                m_bar.Value = Math.Max(0, Math.Min(value, m_bar.Maximum));
                ShowCount();
            });
        }

        public void Increment()
        {
            OnWindowThread(() =>
            {
                if (m_bar.Value < m_bar.Maximum)
                {
                    m_bar.Value++;
                }
                ShowCount();
            });
        }

        /// <summary>
        /// Closes the window before disposing it: Mono enables the windows a modal one disabled
        /// only when it closes.
        /// </summary>
        public void Dispose()
        {
            OnWindowThread(() =>
            {
                m_form.Close();
                m_form.Dispose();
            });
        }

        private void ShowCount()
        {
            if (m_showCount)
            {
                m_form.Text = m_form.Text.Split('(')[0].TrimEnd() + " (" + m_bar.Value + "/" + m_bar.Maximum + ")";
            }
        }

        private void Raise(Interrupter handler)
        {
            if (handler != null)
            {
                handler();
            }
        }

        private void OnWindowThread(Action action)
        {
            if (m_form.IsDisposed)
            {
                return;
            }
            if (m_form.InvokeRequired)
            {
                m_form.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}
