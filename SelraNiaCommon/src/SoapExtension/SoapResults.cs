using System;
using System.Data;
using System.Web;
using System.Web.Services.Protocols;
using SelraNia.Common.JobScheduler;

namespace SelraNia.Common.SoapExtension
{
	/// <summary>
	/// Options for duplicating an item; IsActive starts false, and the other flags keep their
	/// default values until set.
	/// </summary>
	public class DuplicateResult 
	{
		/// <summary>
		/// Is duplicte Active
		/// </summary>
		public bool IsActive
		{
			get;
			set;
		}


		/// <summary>
		/// Add Content
		/// </summary>
		public bool Content
		{
			get;
			set;
		}

		/// <summary>
		/// Include attachments
		/// </summary>
		public bool Attachments
		{
			get;
			set;
		}

		/// <summary>
		/// Add Childs
		/// </summary>
		public SubItemsEnum SubItems
		{
			get;
			set;
		}

		/// <summary>
		/// Add parents
		/// </summary>
		public bool ParentItems
		{
			get;
			set;
		}

		public DuplicateResult()
			
		{
			// This assignment only restates the default value of a bool.
			IsActive = false;
		}
	}
	
	/// <summary>
	/// Async web service result class object
	/// </summary>
	public class RecurrentTaskResult
	{
		/// <summary>
		/// Constructs the result with the specified dataset and recurrence pattern.
		/// </summary>
		/// <param name="dataSet">Dataset</param>
		/// <param name="recurrence">Recurrence pattern</param>
		public RecurrentTaskResult(DataSet dataSet, CRecurrence recurrence)
		{
			// Both values are stored as given without checks, so either may be null.
			DataSet = dataSet;
			Recurrence = recurrence;
		}

		/// <summary>
		/// Recurrence pattern
		/// </summary>
		public CRecurrence Recurrence
		{
			get;
			private set;
		}

		/// <summary>
		/// Web service returned dataset. Can be null.
		/// </summary>
		public DataSet DataSet
		{
			get;
			private set;
		}
	}

	/// <summary>
	/// Async web service result class object
	/// </summary>
	public class AsyncResult
	{
		/// <summary>
		/// Constructs the web service result with the specified exception.
		/// </summary>
		/// <param name="exception">Exception</param>
		public AsyncResult(Exception exception) : this(exception, null, false, false)
		{
		}

		/// <summary>
		/// Constructs the web service result with the specified dataset.
		/// </summary>
		/// <param name="dataSet">Dataset</param>
		/// <param name="clientFlagRebind">Data have been changed</param>
		/// <param name="clientFlagClose">Close the item</param>
		public AsyncResult(DataSet dataSet, bool clientFlagRebind, bool clientFlagClose) : this(null, dataSet, clientFlagRebind, clientFlagClose)
		{
		}

		/// <summary>
		/// Constructs the web service result with the specified dataset.
		/// </summary>
		/// <param name="dataSet">Dataset</param>
		/// <param name="clientFlagRebind">Data have been changed</param>
		public AsyncResult(DataSet dataSet, bool clientFlagRebind) : this(null, dataSet, clientFlagRebind, false)
		{
		}

		/// <summary>
		/// Constructs the web service result with the specified dataset or exception.
		/// </summary>
		/// <param name="exception">Exception</param>
		/// <param name="dataSet">Dataset</param>
		/// <param name="clientFlagRebind">Data have been changed</param>
		/// <param name="clientFlagClose">Close the item</param>
		public AsyncResult(Exception exception, DataSet dataSet, bool clientFlagRebind, bool clientFlagClose)
		{
			// Nothing stops both an exception and a dataset being set, so callers should test
			// Exception before using DataSet.
			this.DataSet = dataSet;
			this.Exception = exception;
			this.ClientFlagRebind = clientFlagRebind;
			this.ClientFlagClose = clientFlagClose;
		}

		/// <summary>
		/// Indicates that the client should rebind the dataset.
		/// </summary>
		public bool ClientFlagRebind
		{
			get;
			private set;
		}

		/// <summary>
		/// Web service exception. Can be null.
		/// </summary>
		public Exception Exception
		{
			get;
			private set;
		}

		/// <summary>
		/// Web service returned dataset. Can be null.
		/// </summary>
		public DataSet DataSet
		{
			get;
			private set;
		}


		/// <summary>
		/// Close Item after finish
		/// </summary>
		public bool ClientFlagClose
		{
			get;
			private set;
		}

		/// <summary>
		/// Free slot for the caller's own context; nothing in this class reads it.
		/// </summary>
		public object State
		{
			get;
			set;
		}
	}
}
