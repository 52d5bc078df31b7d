/*
 * Exports a report on background threads and shows progress in a dialog. A data thread fetches the
 * report's entity IDs, asks the reports API for an Excel workbook as a base64 string, writes it to
 * a file and opens it. With Execute, a second thread dequeues row batches from _dataQueue, under
 * _dataQueueLock, and feeds them to an IReportFormatter; an AutoResetEvent wakes that thread when
 * data ends or the user interrupts. Once every started thread records its exit, or on stop or
 * cancel, WorkDone closes the dialog, disposes the formatter and raises Completed once.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Process.Proxy;
using SelraNia.Client.UI.Progress;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.Common;
using SelraNia.Common;
using SelraNia.Common.Utilities;
using SelraNia.Common.ReportService;
using SelraNia.Common.ClientDataSets;
using SelraNia.Common.DataSets;
using SelraNia.Common.Logging;
using SelraNia.Shared.Resources;
using SelraNia.Client.UI;
using Messages = SelraNia.Shared.Resources.Messages;

namespace SelraNia.Client.Logic.Controllers.Report
{
	internal class ReportExporter : IDisposable
	{
		#region CONSTANTS

		/// <summary>
		/// Batch sizes are entity counts per GetReportData call, and OPTIMAL_BATCH_TIME is the
		/// target call duration in milliseconds; with min and max both 100, every batch size clamps
		/// to 100.
		/// </summary>
		private const int INITIAL_BATCH_SIZE = 100;
		private const int MIN_BATCH_SIZE = 100;
		private const int MAX_BATCH_SIZE = 100;
		private const int OPTIMAL_BATCH_TIME = 1000;
		/// <summary>
		/// Used as the queue depth that triggers a batch.
		/// </summary>
		private const int BACKGROUND_THREAD_COUNT = 1;

		#endregion

		#region FIELDS

		private Int64 _userId;
		private ReportDataSet _reportDS;
		private IReportFormatter _formatter;
		private Thread _dataThread;
		private Thread _formatterThread;
		private Int32 _batchSize;
		/// <summary>
		/// Entity count of each queued batch, in queue order; the formatter thread adds entry n-1
		/// to a running total when it takes batch n.
		/// </summary>
		private List<Int32> _entityBufferSizes;
		/// <summary>
		/// Set by the data thread after the report call; the formatter thread exits when this is
		/// true and the queue is below the trigger depth.
		/// </summary>
		private Boolean _gettingReportDataComplete;
		private Queue<ReportCell[][]> _dataQueue;
		private Object _dataQueueLock;
		/// <summary>
		/// Auto-reset, so each Set releases one wait; it is signalled when data fetching ends and
		/// on stop or cancel, so a waiting formatter thread rechecks its loop conditions.
		/// </summary>
		private AutoResetEvent _dataQueueWaitHandle;
		private IProgressHandler _progressHandler;
		private WorkingDialog _workingDialog;
		private Boolean _stopped;
		private Boolean _cancelled;
		private Object _interruptLock;
		/// <summary>
		/// Names of worker threads that have finished, compared by count with _threadsStarted (1
		/// for ExecuteExcel, 2 for Execute).
		/// </summary>
		private List<String> _threadsCompleted;
		private Object _threadsCompletedLock;
		private Int32 _threadsStarted;
		/// <summary>
		/// Guarded by _interruptLock so that WorkDone's cleanup and the Completed event happen only
		/// once.
		/// </summary>
		private Boolean _workDone;
		private Int32 _errorCount;
		private Int32 _formatterErrorCount;
		/// <summary>
		/// Manual-reset, so once the progress handler is ready every later wait returns at once.
		/// </summary>
		private ManualResetEvent _progressHandlerReadyWaitHandle;
		/// <summary>
		/// _maxProgressValue holds the number of entity IDs; the flag keeps the data thread from
		/// setting the maximum twice.
		/// </summary>
		private Boolean _maxProgressIsSet;
		private Int32 _maxProgressValue;

		#endregion

		#region PROPERTIES

		public Int64 UserID
		{
			get { return _userId; }
		}

		public Int64 ReportID
		{
			get { return _reportDS.ABReports[0].ReportID; }
		}

		private Boolean Interrupted
		{
			get { return _stopped || _cancelled; }
		}

		/// <summary>
		/// Sum of exceptions caught by the worker threads and errors raised by the formatter.
		/// </summary>
		public Int32 ErrorCount
		{
			get { return _errorCount + _formatterErrorCount; }
		}

		public IWin32Window ProgressWindow
		{
			// Blocks until the progress handler raises Ready; only CreateProgressDialog, called
			// from Execute, attaches the handler that releases this wait.
			get
			{
				WaitForProgressHandlerReadyState();
				return _progressHandler.Window;
			}
		}

		private Boolean ProgressHandlerReady
		{
			get
			{
				return _progressHandler != null && _progressHandler.IsReady;
			}
		}

		private Boolean WorkingHandlerReady
		{
			get
			{
				return _workingDialog != null;
			}
		}

		#endregion

		#region CONSTRUCTORS

		/// <summary>
		/// Subscribes to the formatter so that its warnings and errors reach this exporter; Execute
		/// needs this constructor, because the formatter thread calls into _formatter.
		/// </summary>
		public ReportExporter(Int64 userId, ReportDataSet reportDS, IReportFormatter formatter)
		{
			if (reportDS == null) { throw new ArgumentNullException("reportDS"); }
			if (formatter == null) { throw new ArgumentNullException("formatter"); }

			this._userId = userId;
			this._reportDS = reportDS;
			this._formatter = formatter;
			this._batchSize = INITIAL_BATCH_SIZE;
			this._dataQueue = new Queue<ReportCell[][]>();
			this._dataQueueWaitHandle = new AutoResetEvent(false);
			this._dataQueueLock = new Object();
			this._interruptLock = new Object();
			this._threadsCompleted = new List<String>();
			this._threadsCompletedLock = new Object();

			this._formatter.BeforeView += Formatter_BeforeView;
			this._formatter.Error += Formatter_Error;
			this._progressHandlerReadyWaitHandle = new ManualResetEvent(false);
		}

		/// <summary>
		/// Leaves _formatter null. This fits ExecuteExcel, which starts only the data thread, and
		/// DisposeFormatter skips a null formatter.
		/// </summary>
		public ReportExporter(Int64 userId, ReportDataSet reportDS)
		{
			if (reportDS == null) { throw new ArgumentNullException("reportDS"); }

			this._userId = userId;
			this._reportDS = reportDS;
			this._batchSize = INITIAL_BATCH_SIZE;
			this._dataQueue = new Queue<ReportCell[][]>();
			this._dataQueueWaitHandle = new AutoResetEvent(false);
			this._dataQueueLock = new Object();
			this._interruptLock = new Object();
			this._threadsCompleted = new List<String>();
			this._threadsCompletedLock = new Object();

			this._progressHandlerReadyWaitHandle = new ManualResetEvent(false);
		}

		#endregion

		#region EVENTS

		public event CancelEventHandler BeforeView;
		public event ReportExportCompletedEventHandler Completed;

		#endregion

		#region EVENT HANDLERS

		private void Formatter_BeforeView(Object sender, CancelEventArgs e)
		{
			OnBeforeView(e);
		}

		/// <summary>
		/// Formatter errors are counted and logged but do not cancel the export.
		/// </summary>
		private void Formatter_Error(Object sender, EventArgs<Exception> e)
		{
			_formatterErrorCount++;
			Log.ClientLog.Error(e.Argument.Message, e.Argument);
		}

		#endregion

		#region METHODS

		/// <summary>
		/// The threads start before the dialog exists, so whichever of the data and formatter
		/// threads first finds the handler ready sets the progress maximum.
		/// </summary>
		public void Execute()
		{
			Debug("Executing report export...");
			StartThreads(false);
			CreateProgressDialog();
		}

		/// <summary>
		/// Only the data thread runs here; the working dialog is created after that thread starts,
		/// so the data thread may find no dialog when it sets the item count.
		/// </summary>
		public void ExecuteExcel()
		{
			Debug("Executing new report export...");
			StartThreads(true);
			String reportName = _reportDS.ABReports[0].Name;
			String info = String.Format(Captions.ReportGenerationProgressLabel, reportName);
			_workingDialog = new WorkingDialog(Captions.ReportGenerationProgressTitle, info);
			_workingDialog.Cancel += new Interrupter(ProgressHandler_Cancel);
			_workingDialog.Show();
		}

		private void StartThreads(Boolean onlyData)
		{
			// Set before either thread starts, so a thread that finishes at once is compared
			// against the right total.
			_threadsStarted = onlyData ? 1 : 2;
			try
			{
				StartDataThread();
			}
			catch (Exception ex)
			{
				throw new ApplicationException("Error starting the data thread.", ex);
			}

			if (!onlyData)
			{
				try
				{
					StartFormatterThread();
				}
				catch (Exception ex)
				{
					throw new ApplicationException("Error starting the formatter thread.", ex);
				}
			}
		}

		private void StartDataThread()
		{
			_dataThread = new Thread(RunDataThread);
			_dataThread.Name = "ReportExportData";
			_dataThread.IsBackground = true;
			_dataThread.CurrentUICulture = _dataThread.CurrentCulture;
			_dataThread.Start();
		}

		private void RunDataThread()
		{
			try
			{
				Int64[] ids;
				try
				{
					ids = GetEntityIDs();
				}
				catch (NoRecordsFoundException)
				{
					// Cancel runs WorkDone before the message is shown, and the return still
					// passes through the finally block.
					Cancel();

					MessagesHandler.Instance.ShowInformation(Messages.Information.ReportNoDocumentsFound);
					return;
				}

				if (Interrupted) { return; }

				// Whichever UI exists receives the maximum; if neither is ready yet, the formatter
				// thread sets it later, once the progress handler is ready.
				_maxProgressValue = ids.Length;
				if (ProgressHandlerReady && !_maxProgressIsSet)
				{
					SetMaxProgress();
					_maxProgressIsSet = true;
				}
				if (WorkingHandlerReady && !_maxProgressIsSet)
				{
					SetMaxWorking();
					_maxProgressIsSet = true;
				}
				GetReportData(ids);
			}
			catch (Exception ex)
			{
				// The nested try keeps a failure while publishing or cancelling from escaping the
				// thread, where an unhandled exception would end the process.
				try
				{
					_errorCount++;
					ExceptionHandler.Instance.Publish(ex);
					Cancel();
				}
				catch (Exception ex2)
				{
					TryLogError(ex2);
				}
			}
			finally
			{
				try
				{
					// Runs on success, failure and early return alike, so this thread is always
					// counted as finished.
					ThreadExecutionComplete(Thread.CurrentThread.Name);
				}
				catch (Exception ex)
				{
					TryLogError(ex);
				}
			}
		}

		/// <summary>
		/// The base64 string is decoded and written only if the export was not stopped or
		/// cancelled. Write or launch failures are logged and shown as a file-in-use message. In
		/// every case the completion flag is then set and the formatter thread woken.
		/// </summary>
		private void GetReportData(Int64[] ids)
		{
			Debug("Getting report data...");

			#region GET REPORT DATA

			String file;
			String data = GetReportString(ids, out file);

			if (!_stopped && !_cancelled)
			{
				try
				{
					byte[] bytes = Convert.FromBase64String(data);
					System.IO.File.WriteAllBytes(file, bytes);

					var p = new System.Diagnostics.Process();
					var info = new ProcessStartInfo(file);
					p.StartInfo = info;
					// Starting a process on the file path opens the file with the application that
					// the shell associates with .xlsx.
					p.Start();
				}
				catch (Exception ex)
				{
					Log.ClientLog.Error("Excel report ailed to open report ", ex);
					LocalizedMessageBox.Show(CommonStrings.FileInUse, Captions.SelraNia, MessageBoxExButtons.OK, MessageBoxIcon.Error);
				}
			}

			#endregion

			_gettingReportDataComplete = true;
			_dataQueueWaitHandle.Set();
			Debug("Finished getting report data");
		}

		public String GetReportString(Int64[] ids, out String filePath)
		{
			// Sends the report file's current contents as base64 together with the entity IDs; an
			// empty string is sent when the file is absent or cannot be read.
			filePath = GetFilePath();
			String existingReport = "";

			try
			{
				if (System.IO.File.Exists(filePath))
				{
					existingReport = Convert.ToBase64String(System.IO.File.ReadAllBytes(filePath));
				}
			}
			catch (Exception ex)
			{
				Log.ClientLog.Error("Failed getting existing report from " + filePath, ex);
			}

			return ((IClientAPI)ABClient.API.Proxy).ReportsAPI.GetExcelReport(_userId, ReportID, ids, existingReport);
		}

		private String GetFilePath()
		{
			// For report 42 with 7 fields the path is <report folder>/ExcelReport_42_7.xlsx, so
			// running the same report again with the same field count reuses one file.
			Int32 fieldCount = _reportDS.ReportFields.Count;
			String reportFolder = ExcelFormatter.GetReportFolder();
			String fileName = "ExcelReport_" + ReportID + "_" + fieldCount + ".xlsx";
			return System.IO.Path.Combine(reportFolder, fileName);
		}

		/// <summary>
		/// Scales the batch size by the target time over the last call time, then clamps it. A
		/// 100-entity batch taking 500 ms gives 2.0 and 200, clamped to 100; a batch taking 2000 ms
		/// gives 50, raised to 100. A zero elapsed time makes the multiplier infinite, and
		/// Convert.ToInt32 throws OverflowException.
		/// </summary>
		private void OptimizeBatchSize(TimeSpan lastBatchTime)
		{
			Double timeMultiplier = Convert.ToDouble(OPTIMAL_BATCH_TIME) / lastBatchTime.TotalMilliseconds;
			Int32 optimalBatchSize = Convert.ToInt32(Math.Round(_batchSize * timeMultiplier));

			if (optimalBatchSize < MIN_BATCH_SIZE)
			{
				optimalBatchSize = MIN_BATCH_SIZE;
			}
			else if (optimalBatchSize > MAX_BATCH_SIZE)
			{
				optimalBatchSize = MAX_BATCH_SIZE;
			}

			if (optimalBatchSize != _batchSize)
			{
				_batchSize = optimalBatchSize;
				Debug("Batch size adjusted to " + _batchSize);
			}
		}

		/// <summary>
		/// Throws NoRecordsFoundException on an empty list, which the data thread turns into a
		/// cancel and an information message. Otherwise the IDs come back largest first, so {5, 9,
		/// 2} becomes {9, 5, 2}.
		/// </summary>
		public Int64[] GetEntityIDs()
		{
			Debug("Getting entity IDs...");

			EntityIDDataSet ids = ((IClientAPI)ABClient.API.Proxy).ReportsAPI.GetEntityIDs(this._userId, ReportID);

			Debug("Got " + ids.IDS.Count + " IDs");
			if (ids.IDS.Count == 0)
			{
				throw new NoRecordsFoundException();
			}

			DataView sortedDataView = new DataView(ids.IDS);
			sortedDataView.Sort = "EntityID DESC";

			Int64[] result = new Int64[sortedDataView.Count];

			for (Int32 i = 0; i <= sortedDataView.Count - 1; i++)
			{
				result[i] = (Int64)sortedDataView[i].Row["EntityID"];
			}

			return result;
		}

		private ReportCell[][] GetReportDataBatch(List<Int64> entityIDs, Boolean includeHeader, out TimeSpan callExecutionTime)
		{
			// The elapsed time of the API call is returned as input for OptimizeBatchSize.
			Stopwatch sw = new Stopwatch();
			sw.Start();
			ReportCell[][] rows = ((IClientAPI)ABClient.API.Proxy).ReportsAPI.GetReportData(this._userId, ReportID, entityIDs.ToArray(), includeHeader);
			callExecutionTime = sw.Elapsed;
			return rows;
		}

		private void StartFormatterThread()
		{
			_formatterThread = new Thread(RunFormatterThread);
			// ThreadExecutionComplete records this name, so the name must be non-empty.
			_formatterThread.Name = _formatter.GetType().Name;
			_formatterThread.IsBackground = true;
			_formatterThread.Start();
		}

		private void RunFormatterThread()
		{
			try
			{
				// Interruption is checked before and after Initialize, so a stop or cancel during
				// setup skips the loop while the finally block still finalizes.
				if (Interrupted) { return; }

				Debug("Initializing...");
				_formatter.Initialize();
				Debug("Initialized");
				if (Interrupted) { return; }

				Int32 batchesProcessed = 0;
				Int32 entitiesProcessed = 0;

				while (!Interrupted)
				{
					Boolean doProcessNextBatch;
					// The count is read under the lock; the interrupt state is checked again under
					// a second lock before dequeuing.
					lock (_dataQueueLock)
					{
						doProcessNextBatch = _dataQueue.Count >= BACKGROUND_THREAD_COUNT;
					}

					if (doProcessNextBatch)
					{
						batchesProcessed++;
						Debug("Processing batch # " + batchesProcessed);
						ReportCell[][] batch = null;
						lock (_dataQueueLock)
						{
							if (Interrupted)
							{
								break;
							}

							batch = _dataQueue.Dequeue();
							entitiesProcessed += _entityBufferSizes[batchesProcessed - 1];
						}

						_formatter.ProcessBatch(batch);

						// _maxProgressIsSet is not set here, so SetMaxProgress is called for each
						// batch while the flag stays false.
						if (ProgressHandlerReady)
						{
							if (!_maxProgressIsSet)
							{
								SetMaxProgress();
							}

							_progressHandler.SetProgress(entitiesProcessed - 1);
							_progressHandler.Increment();
						}

						Debug("Batch processed. total entities: " + entitiesProcessed);
					}
					else
					{
						// Completed data with no batch ready means the queue is drained. Otherwise
						// the thread sleeps until the data thread finishes or an interrupt signals
						// the event.
						if (_gettingReportDataComplete)
						{
							Debug("Finished processing all batches");
							break;
						}

						if (Interrupted) { break; }
						Debug("Waiting for batch...");
						this._dataQueueWaitHandle.WaitOne();
						if (Interrupted) { break; }
					}
				}
			}
			catch (Exception ex)
			{
				try
				{
					_errorCount++;
					ExceptionHandler.Instance.Publish(ex);
					Cancel();
				}
				catch (Exception ex2)
				{
					TryLogError(ex2);
				}
			}
			finally
			{
				try
				{
					Debug("Finalizing...");
					// Always runs, and passes true only when the export was cancelled; a stop or a
					// normal end finalizes with false.
					_formatter.FinalizeWork(_cancelled);
					Debug("Finalized");
				}
				catch (Exception ex)
				{
					TryLogError(ex);
				}

				try
				{
					ThreadExecutionComplete(Thread.CurrentThread.Name);
				}
				catch (Exception ex)
				{
					TryLogError(ex);
				}
			}
		}

		/// <summary>
		/// The handlers are attached before Show, so Ready, Stop and Cancel raised after showing
		/// reach this exporter.
		/// </summary>
		private void CreateProgressDialog()
		{
			String reportName = _reportDS.ABReports[0].Name;
			String info = String.Format(Captions.ReportGenerationProgressLabel, reportName);
			_progressHandler = new ProgressHandler(Captions.ReportGenerationProgressTitle, info);

			_progressHandler.Ready += ProgressHandler_Ready;
			_progressHandler.Stop += ProgressHandler_Stop;
			_progressHandler.Cancel += ProgressHandler_Cancel;

			_progressHandler.Show();
		}

		private void ProgressHandler_Ready(Object sender, EventArgs e)
		{
			Debug("The progress handler is ready");
			_progressHandlerReadyWaitHandle.Set();
		}

		private void ProgressHandler_Stop()
		{
			Stop();
		}

		private void ProgressHandler_Cancel()
		{
			Cancel();
		}

		private void CloseProgressForm()
		{
			if (_workingDialog != null)
			{
				_workingDialog.Dispose();
			}
		}

		/// <summary>
		/// Cancel takes effect even after a stop, while Stop is ignored once cancelled. Both wake
		/// the formatter thread and call WorkDone, which does its cleanup only on the first call;
		/// the lock is reentrant, so WorkDone can take it again.
		/// </summary>
		private void Cancel()
		{
			lock (_interruptLock)
			{
				if (!_cancelled)
				{
					_cancelled = true;
					_dataQueueWaitHandle.Set();
					if (_workingDialog != null)
					{
						_workingDialog.Dispose();
					}
					Debug("Report export cancelled");
					WorkDone();
				}
			}
		}

		private void Stop()
		{
			lock (_interruptLock)
			{
				if (!_stopped && !_cancelled)
				{
					_stopped = true;
					_dataQueueWaitHandle.Set();
					Debug("Report export stopped");
					WorkDone();
				}
			}
		}

		private void ThreadExecutionComplete(String threadName)
		{
			// A null or empty name throws from the helper, and the caller's catch logs it, so the
			// thread is not counted.
			ExceptionHelper.ThrowIfArgumentNullOrEmpty(threadName, "threadName");
			Debug(threadName + " thread has finished execution");

			lock (_threadsCompletedLock)
			{
				_threadsCompleted.Add(threadName);

				// Interruption and thread completion both call WorkDone; WorkDone acts only once
				// per export.
				if (_threadsCompleted.Count >= _threadsStarted)
				{
					WorkDone();
				}
			}
		}

		private void WorkDone()
		{
			// Only the first caller, whether from thread completion or an interrupt, gets past
			// this check; that call may come from a worker thread or the UI thread.
			lock (_interruptLock)
			{
				if (_workDone) { return; }
				_workDone = true;
			}
			try
			{
				CloseProgressForm();
				Dispose();
			}
			finally
			{
				// Raised in finally, so listeners get the combined error count even if closing the
				// dialog or disposing the formatter throws.
				OnCompleted(new ReportExportCompletedEventArgs(this.ErrorCount));
			}
		}

		private void DisposeFormatter()
		{
			IDisposable disposable = _formatter as IDisposable;
			if (disposable != null)
				disposable.Dispose();
		}

		#endregion

		#region EVENT HELPERS

		private void OnBeforeView(CancelEventArgs args)
		{
			// Any formatter warning is shown over the progress window first. The same
			// CancelEventArgs is then passed on, so a subscriber that sets Cancel changes the
			// object the formatter raised.
			String warning = _formatter.GetWarningMessage();
			if (warning != null)
			{
				MessagesHandler.Instance.ShowMessage(_progressHandler.Window, warning);
			}

			if (BeforeView != null)
			{
				BeforeView(this, args);
			}
		}

		private void OnCompleted(ReportExportCompletedEventArgs args)
		{
			if (Completed != null)
			{
				Completed(this, args);
			}
		}

		#endregion

		#region HELPER METHODS

		private void Debug(String msg)
		{
		}

		/// <summary>
		/// Returns false instead of throwing when logging itself fails, so this call cannot break
		/// the worker threads' finally blocks.
		/// </summary>
		private Boolean TryLogError(Exception ex)
		{
			try
			{
				Log.ClientLog.Error(ex.Message, ex);
				return true;
			}
			catch
			{
				return false;
			}

		}

		private void SetMaxProgress()
		{
			_progressHandler.SetMaximum(_maxProgressValue, true);
		}

		private void SetMaxWorking()
		{
			_workingDialog.SetNumItems(_maxProgressValue);
		}

		private void WaitForProgressHandlerReadyState()
		{
			_progressHandlerReadyWaitHandle.WaitOne();
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Disposes only the formatter, and only when it implements IDisposable.
		/// </summary>
		public void Dispose()
		{
			DisposeFormatter();
		}

		#endregion

	}
}
