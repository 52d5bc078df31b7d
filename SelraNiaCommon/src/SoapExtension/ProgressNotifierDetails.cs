namespace SelraNia.Common.SoapExtension
{
	using System;
	using System.Diagnostics;

	/// <summary>
	/// Progress notifier details
	/// </summary>
	[Serializable]
	public class ProgressNotifierDetails
	{
		private string guid;
		private bool m_closeWhenFinish;
		private ProgressNotifierDelegate progressNotifierHandler;
		private ProcessRequestCompleted requestCompleted;
		private bool rebindDataRequired;

		#region Constructors
		/// <summary>
		/// Constructs the progress notifier details with the specified identifier, notifier handler and completed callback
		/// </summary>
		/// <param name="guid">Request unique identifier</param>
		/// <param name="progressNotifierHandler">Progress notifier handler</param>
		/// <param name="requestCompleted">Request completed delegate</param>
		public ProgressNotifierDetails(string guid, ProgressNotifierDelegate progressNotifierHandler, ProcessRequestCompleted requestCompleted) : this(guid, progressNotifierHandler, requestCompleted, false)
		{}

		/// <summary>
		/// Constructs the progress notifier details with the specified identifier, notifier handler and completed callback
		/// </summary>
		/// <param name="guid">Request unique identifier</param>
		/// <param name="progressNotifierHandler">Progress notifier handler</param>
		/// <param name="requestCompleted">Request completed delegate</param>
		/// <param name="rebindDataRequired">Rebind data required</param>
		public ProgressNotifierDetails(string guid, ProgressNotifierDelegate progressNotifierHandler, ProcessRequestCompleted requestCompleted, bool rebindDataRequired) : this(guid, progressNotifierHandler, requestCompleted, rebindDataRequired, false)
		{
		}

		/// <summary>
		/// Constructs the progress notifier details with the specified identifier, notifier handler and completed callback
		/// </summary>
		/// <param name="guid">Request unique identifier</param>
		/// <param name="progressNotifierHandler">Progress notifier handler</param>
		/// <param name="requestCompleted">Request completed delegate</param>
		/// <param name="rebindDataRequired">Rebind data required</param>
		/// <param name="closeWhenFinish">Close the item</param>
		public ProgressNotifierDetails(string guid, ProgressNotifierDelegate progressNotifierHandler, ProcessRequestCompleted requestCompleted, bool rebindDataRequired, bool closeWhenFinish)
		{
			// None of the arguments is checked; guid and both delegates may be null.
			this.guid = guid;
			this.progressNotifierHandler = progressNotifierHandler;
			this.requestCompleted = requestCompleted;
			this.rebindDataRequired = rebindDataRequired;
			this.m_closeWhenFinish = closeWhenFinish;
		}
		#endregion


		#region Properties
		
		/// <summary>
		/// Gets the Guid
		/// </summary>
		public string Guid
		{
			[DebuggerNonUserCode]
			get { return this.guid; }
		}

		/// <summary>
		/// Gets the CloseWhenFinish flag
		/// </summary>
		public bool CloseWhenFinish
		{
			[DebuggerNonUserCode]
			get { return this.m_closeWhenFinish; }
		}


		/// <summary>
		/// Gets the ProgressNotifierHandler
		/// </summary>
		public ProgressNotifierDelegate ProgressNotifierHandler
		{
			[DebuggerNonUserCode]
			get { return this.progressNotifierHandler; }
		}

		/// <summary>
		/// Gets the RequestCompleted
		/// </summary>
		public ProcessRequestCompleted RequestCompleted
		{
			[DebuggerNonUserCode]
			get { return this.requestCompleted; }
		}
		
		/// <summary>
		/// Gets and sets the RebindDataRequired flag
		/// </summary>
		public bool RebindDataRequired
		{
			// This flag can change after construction, unlike the other values, which are fixed
			// once set.
			get { return this.rebindDataRequired; }
			set { this.rebindDataRequired = value; }
		}

		/// <summary>
		/// Gets the RequestCompletedUsed flag
		/// </summary>
		public bool RequestCompletedExist
		{
			// True only when a completion delegate was supplied; attachment requests always pass
			// null, so it is false for them.
			get { return this.requestCompleted != null; }
		}

		/// <summary>
		/// Free slot for caller context, separate from AsyncResult.State; nothing here copies one
		/// into the other.
		/// </summary>
		public object State
		{
			get;
			set;
		}

		#endregion
	}
}
