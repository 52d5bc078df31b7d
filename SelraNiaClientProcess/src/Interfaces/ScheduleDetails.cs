using System;

namespace SelraNia.Client.Process.Interfaces
{
	internal class ScheduleDetails
	{
		private readonly TaskHandler _taskHandler;
		private readonly object[] _taskArgs;
		private readonly object _sender;
		private readonly TimeSpan _interval;
        private DateTime? _executeTime;
		private readonly string _taskName;
		private readonly bool _isOnlineTask;

        public ScheduleDetails(string taskName, TaskHandler taskHandler, object[] taskArgs,
                               object sender, TimeSpan taskInterval, DateTime? executeTime, bool isOnlineTask)
		{
			_taskName = "'" + taskName + "'";
			_taskHandler = taskHandler;
			_taskArgs = taskArgs;
			_sender = sender;
			_interval = taskInterval;
			_executeTime = executeTime;
			_isOnlineTask = isOnlineTask;
		}

		public bool OnlineTask
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _isOnlineTask; }
		}

		public TaskHandler Handler
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _taskHandler; }
		}

		public object[] Args
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _taskArgs; }
		}

		public object Sender
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _sender; }
		}

		public TimeSpan Interval
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _interval; }
		}

		public DateTime? NextExecuteTime
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _executeTime; }
			set { _executeTime = value; }
		}

		public DateTime? LastExecuteTime
		{
			[System.Diagnostics.DebuggerNonUserCode()]
			get { return _executeTime; }
			set { _executeTime = value; }
		}

		public override string ToString()
		{
			return _taskName;
		}
	}
}
