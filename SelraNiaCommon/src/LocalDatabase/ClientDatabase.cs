namespace SelraNia.Common.LocalDatabase
{
    /// <summary>
    /// The stores of the local client database (SelraNia.db), each created on first use.
    /// </summary>
    public static class ClientDatabase
    {
        private static readonly object syncRoot = new object();
        private static IUserConfig config;
        private static ICacheStorage cache;
        private static IQueueStorage inboxQueue;
        private static IQueueStorage outboxQueue;

        /// <summary>
        /// Client settings as key/value pairs.
        /// </summary>
        public static IUserConfig Config
        {
            get { lock (syncRoot) { return config ?? (config = new UserConfig()); } }
        }

        /// <summary>
        /// Cached templates and user settings.
        /// </summary>
        public static ICacheStorage Cache
        {
            get { return DocCache; }
        }

        /// <summary>
        /// Cached items; each DataSet type has its own table, so one store serves every type.
        /// </summary>
        public static ICacheStorage DocCache
        {
            get { lock (syncRoot) { return cache ?? (cache = new DocumentCache()); } }
        }

        /// <summary>
        /// Polling results waiting to be applied locally.
        /// </summary>
        public static IQueueStorage InboxQueue
        {
            get { lock (syncRoot) { return inboxQueue ?? (inboxQueue = new QueueStorage(QueueType.Inbox)); } }
        }

        /// <summary>
        /// Local changes waiting to be sent to the server.
        /// </summary>
        public static IQueueStorage OutboxQueue
        {
            get { lock (syncRoot) { return outboxQueue ?? (outboxQueue = new QueueStorage(QueueType.Outbox)); } }
        }
    }
}
