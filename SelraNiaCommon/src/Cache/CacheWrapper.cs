using System.Diagnostics;
using SelraNia.Common.API;
using SelraNia.Common.Config;
using System;
using System.Collections.Generic;
using System.Data;
using SelraNia.Common.Types;

namespace SelraNia.Common.Cache
{
    /// <summary>
    /// Keeps one IEntityCache per account for the type argument T; T is used only as the cache type
    /// passed to the cache factory.
    /// </summary>
    public sealed class CacheWrapper<T> : ICacheWrapper
    {
        #region Internal Data

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object syncRoot = new object();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<long, IEntityCache> accountCache = new Dictionary<long, IEntityCache>();

        #endregion Internal Data

        public CommonSessionInfo Session
        {
            [DebuggerNonUserCode]
            get { return CommonSessionInfo.GetThreadSession(); }
        }

        public long AccountID
        {
            [DebuggerNonUserCode]
            get { return Session == null ? 0 : Session.AccountID; }
        }

        public long UserID
        {
            [DebuggerNonUserCode]
            get { return Session == null ? 0 : Session.UserID; }
        }

        public IEntityCache AccountCache
        {
            [DebuggerNonUserCode]
            get 
            { 
                // Server handles all accounts itself.
                if (GlobalSettings.IsServer)
                {
                    // On the server every call shares the cache under account 0, whatever the
                    // thread session says.
                    return GetAccountCache(0); 
                }

                // Client keeps caches by current account context.
                CommonSessionInfo session = CommonSessionInfo.GetThreadSession();
                if (session == null)
                {
                    // A client has no account to pick a cache for without a thread session.
                    throw new Exception("Common session info isn't set.");
                }

                return GetAccountCache(session.AccountID);
            }
        }

        public IEntityCache GetAccountCache(long accountID)
        {
            // Validation runs before the lock and, on a client, replaces a thread session on
            // another account with one for this account as a side effect.
            ValidateAccount(accountID);

            lock (syncRoot)
            {
                // Checking and adding inside one lock means two threads asking for a new account
                // never both create a cache for it.
                if (!accountCache.ContainsKey(accountID))
                {
                    IEntityCache cache = 
                        GlobalSettings.Logic.CacheLogic.CreateCache(accountID, typeof(T));
                    accountCache.Add(accountID, cache);
                }              

                // Read inside the lock, so another thread adding an account cannot resize the
                // dictionary under this read.
                return accountCache[accountID];
            }
        }

        public void ValidateAccount(long accountID)
        {
            // Server handles all accounts itself.
            if (GlobalSettings.IsServer)
            {
                // The server keeps a single cache under 0, so any other account ID is refused
                // there.
                if (accountID != 0)
                {
                    throw new InvalidOperationException("Operation isn't allowed on server-side.");
                }
                return;
            }

            // Client specifies distinct account IDs.
            if (accountID <= 0)
            {
                throw new ArgumentException(String.Format("'{0}' is invalid account ID.", accountID), "accountID");
            }

            // A client thread is moved to a new session only when it is not already on this
            // account, so a session's own user ID is kept.
            if (Session == null || Session.AccountID != accountID)
            {
                CommonSessionInfo.SetThreadSession(new CommonSessionInfo(accountID));
            }
        }

        public TDataSet[] GetEntities<TDataSet>(long accountID) where TDataSet : DataSet, new()
        {
            // The lock covers loading from storage and filling memory, so two loads for the same
            // account never interleave.
            lock (syncRoot)
            {       
                IEntityCache cache = GetAccountCache(accountID);
                TDataSet[] ds = null;

                // Exceptions may occur.
                try
                {
                    // Storage errors are swallowed; the caller then gets null, as if nothing were
                    // stored.
                    ds = cache.Storage.Get<TDataSet>(accountID);
                }
                catch (Exception) 
                { }

                if (ds != null && ds.Length > 0)
                {
                    foreach (TDataSet item in ds)
                    {
                        // Passing false puts the entities in memory without writing them back to
                        // the storage they were just read from.
                        cache.Add(item, false);
                    }       
                }

                return ds;
            }
        }

        /// <summary>
        /// Unlike GetEntities, this takes no lock and puts nothing in memory.
        /// </summary>
        public long[] GetEntitiesIds<TDataSet>(long accountID) where TDataSet : DataSet
        {  
            IEntityCache cache = GetAccountCache(accountID);
            long[] ids = null;

            // Exceptions may occur.
            try
            {
                ids = cache.Storage.GetEntitiyIds<TDataSet>(accountID);
            }
            catch (Exception) 
            { }

            return ids;
        }
    }
}
