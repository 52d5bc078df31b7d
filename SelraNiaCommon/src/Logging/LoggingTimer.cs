/*
 * Measures wall-clock time from construction or the last Restart and formats it into log messages.
 * Continue reports the time so far and keeps the timer running. End also stops the timer and
 * freezes the result, so later calls and the Elapsed properties return that same span until
 * Restart is called.
 */
using System;

namespace SelraNia.Common.Logging
{
	/// <summary>
	/// Provides an easy way to time an operation and add the time to a log message.
	/// </summary>
	public class LoggingTimer
	{
		#region Members

		private DateTime m_startTime = DateTime.MinValue;
		private DateTime m_endTime = DateTime.MinValue;
		private TimeSpan m_runTime = TimeSpan.Zero;
		private bool m_running = false;

		#endregion

		#region Constructor

		public LoggingTimer()
		{
			Restart();
		}

		#endregion

		#region Public methods

		public void Restart()
		{
			m_running = true;
			m_startTime = DateTime.Now;
		}

		public string Continue(string message)
		{
			TimeSpan time;
			return Output(message, out time, false);
		}

		public string Continue(string message, out TimeSpan time)
		{
			return Output(message, out time, false);
		}

		public string End(string message)
		{
			TimeSpan time;
			return Output(message, out time, true);
		}

		public string End(string message, out TimeSpan time)
		{
			return Output(message, out time, true);
		}

		/// <summary>
		/// Appends the time in seconds with up to three decimals. For example, End("Saved") after
		/// 1.23456 s gives "Saved (1.235 seconds)", and a null or empty message gives just "(1.235
		/// seconds)".
		/// </summary>
		private string Output(string message, out TimeSpan time, bool stop)
		{
			if (message == null)
			{
				message = string.Empty;
			}

			if (message.Length >= 1)
			{
				message += " ";
			}

			time = GetElapsedTime(stop);
			return string.Format("{0}({1:0.###} seconds)", message, time.TotalSeconds);
		}

		#endregion

		#region Properties

		private TimeSpan GetElapsedTime(bool stop)
		{
			if (!m_running)
			{
				return m_runTime;
			}
			else
			{
				DateTime t = DateTime.Now;
				TimeSpan time = t.Subtract(m_startTime);

				if (stop)
				{
					m_endTime = t;
					m_runTime = time;
					m_running = false;
				}

				return time;
			}
		}

		public TimeSpan ElapsedTime
		{
			get
			{
				return GetElapsedTime(false);
			}
		}

		public long ElapsedMilliseconds
		{
			get
			{
				// Rounds to the nearest whole millisecond; Math.Round sends exact halves to the
				// even neighbour, so 2.5 ms becomes 2.
				return Convert.ToInt64(Math.Round(GetElapsedTime(false).TotalMilliseconds));
			}
		}

		public long ElapsedTicks
		{
			get
			{
				return GetElapsedTime(false).Ticks;
			}
		}
		#endregion
	}
}
