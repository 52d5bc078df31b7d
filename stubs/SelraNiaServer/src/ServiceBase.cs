// Stands in for the SelraNia server's web-service base: the calling user, the account it acts for,
// the store's lock, and server errors sent the way the client reads them (LogicException's SOAP fault
// detail).
using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using SelraNia.Common.Logging;

namespace SelraNia.Server
{
    /// <summary>
    /// Base of the stand-in's ASMX services (SOAP namespace http://selrania.com/webservices/).
    /// </summary>
    public abstract class ServiceBase : WebService
    {
        public const string Namespace = "http://selrania.com/webservices/";

        protected static Store S
        {
            get { return Store.Instance; }
        }

        /// <summary>
        /// The user the request came from (see <see cref="IdentityModule"/>).
        /// </summary>
        protected long CallerID
        {
            get { return (long)Context.Items[IdentityModule.CallerKey]; }
        }

        /// <summary>
        /// The account a call acts for: the caller's own, or one the caller is a delegate of.
        /// </summary>
        protected long Account(long accountID)
        {
            if (accountID == 0)
            {
                return CallerID;
            }
            if (!Users.Exists(accountID))
            {
                throw Fail(ServerErrorCodes.PRINCIPAL_DOESNT_EXIST, "User #" + accountID + " does not exist.");
            }
            if (!Users.MayActFor(CallerID, accountID))
            {
                throw Fail(ServerErrorCodes.UNAUTHORIZED_ACCESS, "User #" + CallerID + " may not act for user #" + accountID + ".");
            }
            return accountID;
        }

        /// <summary>
        /// Runs a read under the store's lock.
        /// </summary>
        protected static T Read<T>(Func<T> read)
        {
            lock (Store.Sync)
            {
                return read();
            }
        }

        /// <summary>
        /// Runs a change under the store's lock and writes the data file after it. A change that
        /// fails leaves the data file as it was (the memory is read back from it).
        /// </summary>
        protected static T Change<T>(Func<T> change)
        {
            lock (Store.Sync)
            {
                T result;
                try
                {
                    result = change();
                }
                catch
                {
                    Store.Revert();
                    throw;
                }
                S.Save();
                return result;
            }
        }

        protected static void Change(Action change)
        {
            Change(() => { change(); return 0; });
        }

        /// <summary>
        /// A server error as the client reads it: a SOAP fault whose detail names the error code.
        /// </summary>
        public static SoapException Fail(ServerErrorCodes code, string message)
        {
            try
            {
                new LogicException(message, code).GenerateSoapException(null);
            }
            catch (SoapException ex)
            {
                return ex;
            }
            return new SoapException(message, SoapException.ServerFaultCode);
        }
    }
}
