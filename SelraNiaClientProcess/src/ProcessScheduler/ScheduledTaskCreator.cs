/*
 * Builds a scheduler of the requested type and registers the client's recurring background jobs on
 * it. Each interval comes from ABSettings and is clamped or defaulted where the setting may be
 * zero, negative or too small. Some jobs are added only when a settings flag is on. Most jobs
 * first run one interval after creation. Argument arrays are built once here, so values such as
 * the user account ID are captured when the scheduler is created. CreateScheduler returns the
 * scheduler without starting it.
 */
using System;
using System.Diagnostics;
using SelraNia.Client.Common.ABSettings;
using SelraNia.Client.Common.Interfaces.ClientProxy;
using SelraNia.Client.Common.IPC.Updates;
using SelraNia.Client.Common.Utils;
using SelraNia.Client.Process.ClientUpdate;
using SelraNia.Client.Process.Helpers;
using SelraNia.Client.Process.Interfaces;
using SelraNia.Client.Process.Managers;
using SelraNia.Client.Process.Managers.Offline;
using SelraNia.Client.Process.Managers.Polling;
using SelraNia.Client.Process.Services;
using SelraNia.Client.Web;
using TypeHelper = SelraNia.Client.Process.Helpers.TypeHelper;

namespace SelraNia.Client.Process.ProcessScheduler
{
    /// <summary>
    /// Creates all tasks and assigns them to a scheduler
    /// </summary>
    internal class ScheduledTaskCreator
    {
        /// <summary>
        /// Scheduler from SchedulerFactory; every CreateTask_ method adds its jobs here.
        /// </summary>
        private readonly IScheduler _s;
        private readonly ABSettings _settings;
        /// <summary>
        /// The settings and template jobs cast this to ABSettingsManager, so when either flag is on
        /// a different ISettingsReloader makes the cast throw InvalidCastException.
        /// </summary>
        private readonly ISettingsReloader<ABSettings> _settingsReloader;

        public ScheduledTaskCreator(SchedulerTypeEnum sType, ABSettings settings,
            ISettingsReloader<ABSettings> settingsReloader)
        {
            _s = SchedulerFactory.GetScheduler(sType);
            _settings = settings;
            _settingsReloader = settingsReloader;
        }

        public IScheduler CreateScheduler()
        {
            CreateTask_ServerAvailability();

            CreateTask_Polling();

            CreateTask_SilentSync();

            var offlineInterval = CreateTask_Offline();

            CreateTask_Updates();

            // FlushMemory takes its first-run delay from the offline job, so this call must come
            // after CreateTask_Offline.
            CreateTask_FlushMemory(offlineInterval);

            CreateTask_RefreshFavoriteTypes();

            CreateTask_Cookies();

            CreateTask_ABSettingsOnServer();

            CreateTask_ABTemplateSync();

            CreateTask_UserResolver();

            return _s;
        }

        /// <summary>
        /// Added only when the Outlook GAL is not used. InitUserResolverData gets a 1000-day period
        /// and a 20-second start, so in practice it runs once, at the first scheduler tick after
        /// those 20 seconds.
        /// </summary>
        private void CreateTask_UserResolver()
        {
            if (!_settings.UI.UseOutlookGAL)
            {
                int interval = _settings.Data.PollingSettings.UserResolverDataSync.Interval;
                // The interval is in minutes with a floor of 30: 10 becomes 30, while 45 stays 45.
                if (interval < 30)
                {
                    interval = 30;
                }
                _s.AddTask(new ScheduleDetails("UserResolverDataSync", RunUserResolverDataSync, new object[0], this, TimeSpan.FromMinutes(interval), DateTime.Now.AddMinutes(interval), true));
                //user resolver init
                _s.AddTask(new ScheduleDetails("UserResolverDataInit", InitUserResolverData, new object[0], this, TimeSpan.FromDays(1000), DateTime.Now.Add(TimeSpan.FromSeconds(20)), true));
            }
        }

        private void CreateTask_ABTemplateSync()
        {
            if (_settings.Data.ABTemplateSync.Value)
            {
                int interval = _settings.Data.ABTemplateSync.Interval;
                // The interval is in hours with a floor of 1, so 0 or a negative value becomes one
                // hour.
                if (interval < 1)
                {
                    interval = 1;
                }
                TimeSpan scheduleInterval = new TimeSpan(interval, 0, 0);
                var task = new ScheduleDetails("ABTemplateSync", ((ABSettingsManager)_settingsReloader).UpdateTemplates, new object[0], this, scheduleInterval, DateTime.Now.Add(scheduleInterval), true);

                _s.AddTask(task);
            }
        }

        private void CreateTask_ABSettingsOnServer()
        {
            if (_settings.Data.ABSettingsOnServer.Value)
            {
                int interval = _settings.Data.ABSettingsOnServer.Interval;
                int seconds = 0;
                // TimeSpan(interval, seconds, 0) takes hours, minutes and seconds. The value -999
                // therefore gives a one-minute period, any other value below 1 gives one hour, and
                // 6 gives six hours.
                if (interval == -999)
                {
                    interval = 0;
                    seconds = 1;
                }
                else if (interval < 1)
                {
                    interval = 1;
                }

                TimeSpan scheduleInterval = new TimeSpan(interval, seconds, 0);
                var task = new ScheduleDetails("ABSettingsRefresher",
                                               ((ABSettingsManager)_settingsReloader).UpdateSettings, new object[0], this,
                                               scheduleInterval, DateTime.Now.Add(scheduleInterval), true);

                _s.AddTask(task);
            }
        }

        private void CreateTask_Cookies()
        {
            // Cookie refresh is scheduled only with custom authentication.
            if (!_settings.Network.CustomAuth)
                return;

            int minutes = _settings.Network.WsSettings.CookiesRefreshInterval;
            // The value is treated as minutes, and TimeSpan normalizes values over 59: 90 gives
            // one and a half hours.
            TimeSpan scheduleInterval = new TimeSpan(0, minutes, 0);
            // The user name and the expiry date (now plus 5 days) are read once here, so every run
            // passes the same values.
            var task = new ScheduleDetails("RefreshABCookies", WebTools.RefreshCookies, 
                new object[] { _settings.Urls.GeneralAPI, "ABUID", ServerAvailability2.Instance.Credentials.UserName, DateTime.Now.AddDays(5) }, this,
                scheduleInterval, DateTime.Now.Add(scheduleInterval), false);

            _s.AddTask(task);
        }

        private void CreateTask_RefreshFavoriteTypes( )
        {
            int seconds = _settings.Network.WsSettings.TypesSynchInterval;
            bool syncFromServer = _settings.Network.WsSettings.FullTypesSynch;

            // The interval is in seconds. UserAccountID and the full-sync flag are captured at
            // creation, so later changes to them are not seen.
            TimeSpan scheduleInterval = new TimeSpan(0, 0, seconds);
            var task = new ScheduleDetails("AutomaticRefreshTypes", TypeHelper.RefreshFavoritesHandler,
                new object[] {SelraNiaIpcProcess.UserAccountID, syncFromServer}, this,
                scheduleInterval, DateTime.Now.Add(scheduleInterval), true);

            _s.AddTask(task);
        }

        private void CreateTask_FlushMemory(TimeSpan offlineInterval)
        {
            if (_settings.System.MemorySettings.FlushMemory.IpcProcess)
            {
                long seconds = _settings.System.MemorySettings.FlushMemory.Interval;
                // The interval is in seconds, cast to int. The first run uses offlineInterval (30
                // seconds) rather than this interval.
                TimeSpan scheduleInterval = new TimeSpan(0, 0, (int) seconds);
                var task = new ScheduleDetails("FlushMemory", MemoryHelper.FlushMemory, new object[0], this, scheduleInterval,
                    DateTime.Now.Add(offlineInterval), false);
                _s.AddTask(task);
            }
        }

        private void CreateTask_Updates()
        {
            // The interval is in minutes; zero or a negative value leaves the update check
            // unscheduled. Unlike the other jobs, the start time passed here is null.
            if (_settings.Data.UpdateCheckInterval > 0)
            {
                TimeSpan scheduleInterval = new TimeSpan(0, _settings.Data.UpdateCheckInterval, 0);
                var task = new ScheduleDetails("UpdateDownload", UpdateDownloader.Instance.CheckUpdate, new object[0], this, scheduleInterval, null, false);
                _s.AddTask(task);
            }
        }

        private TimeSpan CreateTask_Offline()
        {
            TimeSpan scheduleInterval = new TimeSpan(0, 0, 30);

            //scheduled to run 30 seconds after application start
            var task = new ScheduleDetails("Offline", OfflineManager.Instance.TryOffline,
                new object[0], this, scheduleInterval, DateTime.Now.Add(scheduleInterval), true);
            _s.AddTask(task);
            return scheduleInterval;
        }

        private void CreateTask_SilentSync( )
        {
            if (_settings.Data.PollingSettings.SilentSync.Value)
            {
                TimeSpan firstStartInterval = new TimeSpan(0, 15, 0);
                //Should not start in less then 15 minutes
                int firstStartMinutes = _settings.Data.PollingSettings.SilentSync.First;
                // The first run waits at least 15 minutes. A First value above 15 replaces that
                // delay: 40 gives 40 minutes, while 10 keeps 15.
                if (firstStartMinutes > firstStartInterval.Minutes)
                {
                    firstStartInterval = new TimeSpan(0, firstStartMinutes, 0);
                }

                TimeSpan scheduleInterval = new TimeSpan(1, 0, 0);
                //Should not run less then 1 hour
                int minutes = _settings.Data.PollingSettings.SilentSync.Interval;
                // The period defaults to one hour. An Interval above 1 is applied as hours: 4
                // gives four hours, while 0 or 1 keeps one hour.
                if (minutes > scheduleInterval.Hours)
                {
                    scheduleInterval = new TimeSpan(minutes, 0, 0);
                }

                var task = new ScheduleDetails("SilentSync", PollingManager.Instance.Polling, 
                    new object[] {-1L, PollingTypeEnum.SilentSync}, this,
                    scheduleInterval, DateTime.Now.Add(firstStartInterval), true);
                _s.AddTask(task);
            }
        }

        private void CreateTask_Polling()
        {
            // Polling defaults to every 3 minutes, and a positive Interval in minutes overrides
            // it: 5 gives 5 minutes, 0 keeps 3.
            TimeSpan scheduleInterval = new TimeSpan(0, 3, 0);
            int minutes = _settings.Data.PollingSettings.PollingMode.Interval;
            if (minutes > 0)
            {
                scheduleInterval = new TimeSpan(0, minutes, 0);
            }
            var task = new ScheduleDetails("Polling", PollingManager.Instance.Polling, 
                new object[] {SelraNiaIpcProcess.UserAccountID, PollingTypeEnum.Polling}, this, scheduleInterval, DateTime.Now.Add(scheduleInterval), true);
            _s.AddTask(task);
        }

        private void CreateTask_ServerAvailability()
        {
            // The handshake period is Poll seconds. ThreadPoolTimerScheduler ticks once a minute,
            // so a 30-second value still runs at most once per tick.
            int seconds = _settings.Network.WsSettings.ServerAvailability.Poll;
            TimeSpan scheduleInterval = new TimeSpan(0, 0, seconds);
            var task = new ScheduleDetails("SA", ServerAvailability2.Instance.HandShake,
                new object[0], this, scheduleInterval, DateTime.Now.Add(scheduleInterval), false);
            _s.AddTask(task);

            seconds = _settings.Network.WsSettings.ServerAvailability.PingInterval;
            // The ping job is added only when PingInterval is positive.
            if (seconds > 0)
            {
                TimeSpan pingInterval = new TimeSpan(0, 0, seconds);
                var taskPing = new ScheduleDetails("Ping", ServerAvailability2.Instance.Ping,
                                                   new object[0], this, pingInterval, DateTime.Now.Add(pingInterval), false);
                _s.AddTask(taskPing);
            }
        }

        private static void RunUserResolverDataSync(object[] args)
        {
            // The account ID is read from the IPC proxy's DelegateAgentAPI each time the job runs,
            // not when the task is created.
            var resoverSync = new UserResolver.UserResolverDataSync(((IClientAPI)API.ABClientAPI.IpcProxy).DelegateAgentAPI.UserAccountId, true);
            resoverSync.Execute();
        }
        private static void InitUserResolverData(object[] args)
        {
            // Runs the sync only when no users are stored yet; when the count is nonzero this does
            // nothing.
            if (UserResolver.UserResolverDataSync.GetCurrentUserCount() == 0)
                RunUserResolverDataSync(args);
        }
    }
}
