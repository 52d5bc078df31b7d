/*
 * Shows balloon notifications from one shared tray icon and hides that icon again after a delay.
 * Every Show overload passes its arguments to the six-argument one. That overload creates the
 * static NotifyIcon and System.Timers.Timer on first use, makes the icon visible, shows the
 * balloon and then arms the timer. When the timer elapses, it stops itself and hides the icon.
 */
using System.Drawing;
using System.Windows.Forms;
using Timer = System.Timers.Timer;

namespace SelraNia.Client.UI
{
	public class SystemTrayMessage
	{
		static Timer timer;
		static NotifyIcon trayIcon;
		public static NotifyIcon TrayIcon { get { return trayIcon; } }
		public static void Show(string tipTitle, string tipText)
		{
			Show(null, null, 0, tipTitle, tipText, ToolTipIcon.None);
		}

		public static void Show(string tipTitle, string tipText, ToolTipIcon tipIcon)
		{
			Show(null, null, 0, tipTitle, tipText, tipIcon);
		}

		public static void Show(int timeout, string tipTitle, string tipText, ToolTipIcon tipIcon)
		{
			Show(null, null, timeout, tipTitle, tipText, tipIcon);
		}

		public static void Show(Icon icon, string text, int timeout, string tipTitle, string tipText, ToolTipIcon tipIcon)
		{
			CreateTrayIcon(icon, text);
			CreateTimer();
			if (trayIcon != null)
			{
				trayIcon.Visible = true;
				trayIcon.ShowBalloonTip(timeout, tipTitle, tipText, tipIcon);
			}
			if (timer != null)
			{
				double t;
				// The timeout is read as seconds and clamped to 10 to 30: 0 or 5 gives 10000 ms,
				// 20 gives 20000 ms, and 45 gives 30000 ms.
				if (timeout < 10)
					t = 10000;
				else if (timeout > 30)
					t = 30000;
				else
					t = timeout * 1000;
				timer.Interval = t;
				timer.Enabled = true;
			}
		}

		private static void CreateTrayIcon()
		{
			CreateTrayIcon(null, null);
		}

		private static void CreateTrayIcon(Icon icon)
		{
			CreateTrayIcon(icon, null);
		}

		private static void CreateTrayIcon(string text)
		{
			CreateTrayIcon(null, text);
		}

		private static void CreateTrayIcon(Icon icon, string text)
		{
			if (trayIcon == null)
			{
				trayIcon = new NotifyIcon();
				trayIcon.Icon = SystemIcons.Application;
				trayIcon.Visible = false;
			}
			// A non-null icon replaces the current one. A null icon keeps whatever was set before,
			// which is the application icon when the tray icon is first created.
			if (icon != null && icon != trayIcon.Icon)
			{
				trayIcon.Icon = icon;
			}
			if (!string.IsNullOrEmpty(text))
			{
				trayIcon.Text = text;
			}
		}

		private static void CreateTimer()
		{
			if (timer == null)
			{
				timer = new Timer();
			}
			timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
			timer.Enabled = false;
		}

		private static void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			timer.Enabled = false;
			trayIcon.Visible = false;
		}

		private static void HideIcon()
		{
			if (trayIcon != null)
			{
				trayIcon.Visible = false;
			}
		}
	}
}
