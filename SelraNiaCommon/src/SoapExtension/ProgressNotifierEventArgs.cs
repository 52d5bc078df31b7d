namespace  SelraNia.Common.SoapExtension
{
	using System;
	using System.Diagnostics;
	using SelraNia.Common.Types;

	/// <summary>
	/// Progress notifier event arguments
	/// </summary>
	public class ProgressNotifierEventArgs : EventArgs
	{
		private string guid;
		private ProgressStatus status;
		private long processedSize;
		private long totalSize;

		private string name;

		#region Constructors

		/// <summary>
		/// Constructs the progress notifier event arguments
		/// </summary>
		/// <param name="guid">Request unique identifier</param>
		/// <param name="processedSize">Size of already processed items</param>
		/// <param name="totalSize">Total size of items to process</param>
		/// <param name="status">Progress status</param>
		public ProgressNotifierEventArgs(string guid, int processedSize, long totalSize, ProgressStatus status) : this(guid, processedSize, totalSize, status, string.Empty)
		{}

		/// <summary>
		/// Constructs the progress notifier event arguments
		/// </summary>
		/// <param name="guid">Request unique identifier</param>
		/// <param name="processedSize">Size of already processed items</param>
		/// <param name="totalSize">Total size of items to process</param>
		/// <param name="status">Progress status</param>
		/// <param name="name">Name</param>
		public ProgressNotifierEventArgs(string guid, int processedSize, long totalSize, ProgressStatus status, string name)
		{
			this.guid = guid;
			// The processed size is taken as int while the property is long, so callers using this
			// constructor cannot report more than int.MaxValue already processed.
			this.processedSize = processedSize;
			// No check ties the sizes together; a total of 0 or a processed size above the total
			// is stored as given, so a percentage from them must guard against division by zero.
			this.totalSize = totalSize;
			this.status = status;
			this.name = name;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets asnd sets the Guid
		/// </summary>
		public string Guid
		{
			[DebuggerNonUserCode]
			get { return this.guid; }
			[DebuggerNonUserCode]
			set { this.guid = value; }
		}

		/// <summary>
		/// Gets and sets the Status
		/// </summary>
		public ProgressStatus Status
		{
			[DebuggerNonUserCode]
			get { return this.status; }
			[DebuggerNonUserCode]
			set { this.status = value; }
		}

		/// <summary>
		/// Gets and sets the ProcessedSize
		/// </summary>
		public long ProcessedSize
		{
			[DebuggerNonUserCode]
			get { return this.processedSize; }
			[DebuggerNonUserCode]
			set { this.processedSize = value; }
		}

		/// <summary>
		/// Gets and sets the TotalSize
		/// </summary>
		public long TotalSize
		{
			[DebuggerNonUserCode]
			get { return this.totalSize; }
			[DebuggerNonUserCode]
			set { this.totalSize = value; }
		}

		/// <summary>
		/// Gets and sets the Name
		/// </summary>
		public string Name
		{
			[DebuggerNonUserCode]
			get { return this.name; }
			[DebuggerNonUserCode]
			set { this.name = value; }
		}
		#endregion
	}
}
