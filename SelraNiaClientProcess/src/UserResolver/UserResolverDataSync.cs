/*
 * Rebuilds the local user cache from the server in batches. The constructor sets GetData as the
 * producer, which pages through the server's resolver users and appends each page to the pattern's
 * queue. ProcessBatch is the consumer, which writes each page to the cache inside a transaction,
 * and Execute starts the run. Before the run, Process_BeforeExecute claims a static flag so only
 * one sync runs across instances, cancels when the client is offline, and otherwise clears the
 * cache. Process_AfterExecute frees the flag only for the instance that claimed it.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using SelraNia.Client.Process.Properties;
using SelraNia.Client.API;
using SelraNia.Client.UI.MessageBoxExLib;
using SelraNia.Client.Logic.Patterns;
using SelraNia.Client.Web;
using SelraNia.Common.Logging;
using SelraNia.Common.LocalDatabase;
using SelraNia.Common.Types.UserResolver;
using SelraNia.Shared.Resources.Messages;
using System.Windows.Forms;

namespace SelraNia.Client.Process.UserResolver
{
    public class UserResolverDataSync
    {
        #region Fields
        private const string LOG_PREFIX = "UserResolverDataSync: ";

        private SelraNia.Client.Logic.Patterns.DataRetrieverProcessorPattern<UserInfo[]> _process;
        private bool _silent;
        private long _userId;
        private int _totalUsers;
        /// <summary>
        /// 0 when no sync runs and 1 while one does; because it is static, every instance shares
        /// it.
        /// </summary>
        private static int _executing = 0;
        /// <summary>
        /// Set when this instance lost the race for _executing, so its after-execute and completed
        /// handlers leave the other instance's flag and log alone.
        /// </summary>
        private bool _anotherInstanceDetected = false;
        #endregion

        public UserResolverDataSync(long userId, bool silent)
        {
            _userId = userId;
            _silent = silent;
            _process = new SelraNia.Client.Logic.Patterns.DataRetrieverProcessorPattern<UserInfo[]>();

            var paramz = new SelraNia.Client.Logic.Patterns.DataRetrieverProcessorPattern<UserInfo[]>.PatternParams();

            paramz.DataRetrieverDelegate = this.GetData;
            paramz.ProcessBatchDelegate = this.ProcessBatch;
            // A silent sync shows no progress dialog, and Process_Error shows no error box for it.
            paramz.ShowProgressDialog = !silent;
            paramz.MainThreadInvoker = SelraNia.Client.Process.SelraNiaIpcProcess.Invoker;

            // batch control
            paramz.InitialBatchSize = 200;
            // GetData hands each request's elapsed time to OptimizeBatchSize; these minimum,
            // maximum and target values are the pattern's settings for that tuning.
            paramz.MinBatchSize = 50;
            paramz.MaxBatchSize = 5000;
            paramz.OptimalBatchTime = 1500;

            // UI
            paramz.ProgressDialogCaption = Properties.Resources.SyncUserData;
            paramz.ProgressDialogText = Properties.Resources.SyncUserDataPleaseWait;
            paramz.EnableCancel = true;
            paramz.EnableStop = false;

            _process.Initialize(paramz);

            _process.BeforeExecute += new EventHandler(Process_BeforeExecute);
            _process.AfterExecute += new EventHandler(Process_AfterExecute);
            _process.Error += new SelraNia.Client.Logic.Patterns.WorkersWithProgressPattern.ErrorEventHandler(Process_Error);
            _process.Completed += new EventHandler(Process_Completed);
            _process.CancelledOrStopped += new EventHandler(Process_CancelledOrStopped);
        }

        public void Execute()
        {
            _process.Execute();
        }

        #region Worker Methods

        /// <summary>
        /// Requests users by inclusive index range, with the server reporting the total through the
        /// ref argument. Stops once the next start reaches that total or the run is interrupted.
        /// </summary>
        private void GetData()
        {
            int currentStart = 0;
            int currentEnd;
            int totalUsers = -1;

            Log.GetLog().Debug("UserResolverDataSync: Starting to get data...");

            while (true)
            {
                if (_process.Interrupted) break;

                // Example with a batch size of 200 and 450 users: requests cover 0~199, 200~399
                // and 400~599, and the last end is cut to 450 because the total is known after the
                // first call. The next start, 600, ends the loop.
                currentEnd = currentStart + _process.CurrentBatchSize - 1;

                if (totalUsers != -1 && currentEnd > totalUsers)
                {
                    currentEnd = totalUsers;
                }

                var requestStart = DateTime.Now;

                var users = UserAPI.Instance.GetResolverUsers(_userId, currentStart, currentEnd, ref totalUsers);

                var elapsed = DateTime.Now.Subtract(requestStart);

                _process.SetMaxProgress(totalUsers);

                Log.GetLog().Debug(string.Format("UserResolverDataSync: Got batch of {0} users. Requested indexes: {1}~{2}.", users.Length, currentStart, currentEnd));

                _process.AppendToQueue(users);

                // The start advances by the size used for this request; OptimizeBatchSize runs
                // only afterwards, so a changed size applies from the next request on.
                currentStart += _process.CurrentBatchSize;

                if (currentStart >= totalUsers)
                    break;

                _process.OptimizeBatchSize(elapsed);
            }


            Log.GetLog().Debug("UserResolverDataSync: Finished getting data");
        }

        /// <summary>
        /// Converts every user in the batch and adds it to the cache in one transaction, moving
        /// progress in steps of ten.
        /// </summary>
        private void ProcessBatch(UserInfo[] batch)
        {
            if (_process.Interrupted)
                return;

            Log.GetLog().Debug(string.Format("UserResolverDataSync: > Processing batch with {0} users...", batch.Length));

            var count = 0;
            var entity = new ABUserEntity();
            UsersDataBase.UsersCache.BeginTransaction();

            try
            {
                foreach (var user in batch)
                {
                    var toStore = ABUserEntity.FromUserInfo(user);
                    UsersDataBase.UsersCache.Add<ABUserEntity>(toStore);

                    _totalUsers++;
                    count++;
                    if (count == 10)
                    {
                        // Interruption is checked only every ten users; breaking here leaves count
                        // at 10, so those users are still counted and committed.
                        if (_process.Interrupted)
                            break;

                        _process.IncrementProgress(10);
                        count = 0;
                    }
                }

                _process.IncrementProgress(count);
                UsersDataBase.UsersCache.CommitTransaction();
            }
            catch (Exception)
            {
                // Any failure rolls back this batch's writes and is rethrown.
                UsersDataBase.UsersCache.RollbackTransaction();
                throw;
            }

            Log.GetLog().Debug(string.Format("UserResolverDataSync: > Finished processing batch of {0} users.", batch.Length));
        }

        /// <summary>
        /// Empties the cache before a fresh download. A false deleted flag is only logged, while
        /// any exception is wrapped and rethrown into Process_BeforeExecute.
        /// </summary>
        private void ClearLocalUserDatabase()
        {
            try
            {
                bool deleted;
                UsersDataBase.UsersCache.ClearDataWithFallback(out deleted);

                if (!deleted)
                {
                    Log.GetLog().Debug("UserResolverDataSync: Could not delete local user database.");
                }
            }
            catch (Exception e)
            {
                throw new Exception("Cannot clear local user database.", e);
            }
        }

        public static long GetCurrentUserCount()
        {
            return UsersDataBase.UsersCache.Count();
        }

        #endregion

        #region Process Event Handlers

        private delegate void ObjectDelegate(object obj);
        private void ShowUnexpectedError(object obj)
        {
            LocalizedMessageBox.Show((IWin32Window)obj, Errors.UnexpectedError, Properties.Resources.SyncUserData, MessageBoxExButtons.OK, MessageBoxIcon.Error);
        }

        private void Process_BeforeExecute(object sender, EventArgs e)
        {
            // The check and the set are one atomic step, so only one of two instances that start
            // together can pass the check.
            if (System.Threading.Interlocked.CompareExchange(ref _executing, 1, 0) == 0)
            {
                // When offline, the run is cancelled while _executing stays 1;
                // Process_AfterExecute is what puts it back to 0.
                if (SelraNia.Client.API.ABClientAPI.IpcProxy.ServerAvailabilityStatusAndError.Status != SelraNia.Client.Common.ConnectionStatus.Connected)
                {
                    Log.GetLog().Info("UserResolverDataSync: Client is currently offline. User database cannot be synchronized.");
                    _process.Cancel();
                    return;
                }

                Log.GetLog().Debug(string.Format("UserResolverDataSync: Starting execution. Amount of existing users in cache: {0}", UsersDataBase.UsersCache.Count()));
                var timer = new SelraNia.Common.Logging.LoggingTimer();

                // The cache is cleared only after the online check, so an offline attempt keeps
                // the existing users.
                ClearLocalUserDatabase();

                Log.GetLog().Debug(timer.End("UserResolverDataSync: Cleared local user database"));
            }
            else
            {
                Log.GetLog().Error("UserResolverDataSync: Another instance is currently executing. This instance will be cancelled.");
                _anotherInstanceDetected = true;

                _process.Cancel();
            }
        }

        private void Process_AfterExecute(object sender, EventArgs e)
        {
            // Only the instance that set _executing to 1 resets it, so a cancelled duplicate
            // cannot release the flag of the sync still running.
            if (!_anotherInstanceDetected)
                System.Threading.Interlocked.Exchange(ref _executing, 0);
        }

        private void Process_Completed(object sender, EventArgs e)
        {
            if (!_anotherInstanceDetected)
            {
                // Cancelled takes precedence over Stopped when both are set.
                var status = "Operation " + (_process.IsCancelled ? "Cancelled" : _process.IsStopped ? "Stopped" : "Complete");

                Log.GetLog().Debug(string.Format("UserResolverDataSync: {0}. Processed {1} users in {2:0.00} seconds", status, _totalUsers, _process.OperationTimer.Elapsed.TotalSeconds));
            }
        }

        private void Process_Error(object sender, SelraNia.Client.Logic.Patterns.WorkersWithProgressPattern.ErrorEventArgs args)
        {
            Log.GetLog().Error(args.Exception.Message, args.Exception);

            // When an invoker is supplied, the error box is shown through it, with the progress
            // window as owner; a silent run only logs.
            if (!_silent)
            {
                if (args.MainThreadInvoker != null)
                    args.MainThreadInvoker.Invoke(new ObjectDelegate(ShowUnexpectedError), new object[] { args.ProgressWindow });
                else
                    ShowUnexpectedError(args.ProgressWindow);
            }
        }

        private void Process_CancelledOrStopped(object sender, EventArgs e)
        {
            Log.GetLog().Debug("UserResolverDataSync: Operation was cancelled");
        }
        #endregion

    }
}
