/*
 * Shared base for the remote handler objects. It derives from MarshalByRefObject, so callers in
 * another process work on the one instance by reference, and it turns off lease expiry so that
 * instance stays alive. Subclasses call its helpers to apply the process culture, to check that
 * the client is online, and to rethrow web and SOAP failures as the IPC exceptions their callers
 * handle.
 */
using System;
using System.Net;

using SelraNia.Client.Common.Commands;
using SelraNia.Client.Common.IPC.Exceptions;

using SelraNia.Common.Logging;
using System.Web.Services.Protocols;
using System.Xml;

using SelraNia.Client.Logic.ExceptionManagement;
using SelraNia.Client.Process.Helpers;

namespace SelraNia.Client.Process.RemoteObjects
{
	public class BaseHandler : MarshalByRefObject
	{
        #region Constructors

        public BaseHandler()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Subclasses call this before a server call, as ClientSettingsHandler does before it
        /// downloads settings.
        /// </summary>
        protected void SetCurrentCulture()
        {
            SelraNiaIpcProcess.SetCultureInfo();
        }

        /// <summary>
        /// Maps a web failure to an IPC exception. ConnectFailure counts as the client being
        /// offline, Timeout as a server timeout, and any other status as a server error. This
        /// method always throws.
        /// </summary>
        protected virtual void HandleWebException(WebException webEx, object[] data = null)
        {
            Log.ClientLog.Debug(string.Format("WebException occured, status = {0}", 
                webEx.Status.ToString()), webEx);

            switch (webEx.Status)
            {
				case WebExceptionStatus.ConnectFailure:
					throw CommandUnavailableException.Create(CommandUnavailableReason.ClientOffline);
				case WebExceptionStatus.Timeout:
					throw IpcUnavailableException.Create(IpcUnavailableReason.NetworkTimeout);
				default:
					throw IpcUnavailableException.Create(IpcUnavailableReason.NetworkError);
            }
        }

		protected void HandleSoapException(SoapException soapEx)
		{
			// The order of checks matters. A LogicException extracted from the fault wins, a
			// non-empty Detail element then becomes an IpcException carrying its outer XML, and
			// anything else falls back to ApplicationException. Every path throws, so a caller
			// never continues past this call.
			LogicException soapABEx = ExceptionHandler.ExtractLogicException(soapEx);

			if (soapABEx != null)
			{
				soapABEx.HelpLink = soapABEx.Message;
				throw soapABEx;
			}

			XmlNode node = soapEx.Detail;
			// A Detail node that exists but has empty inner XML is treated like no detail and
			// falls through to ApplicationException.
			if (node != null)
			{
				if (!string.IsNullOrEmpty(node.InnerXml))
				{
					throw new IpcException(soapEx) { DetailString = soapEx.Detail.OuterXml };
				}
			}

			throw new ApplicationException(soapEx.Message, soapEx);
		}

        /// <summary>
        /// Throws unless the client connection mode is Online.
        /// </summary>
        protected void EnsureConnectivity()
        {
            if (ConnectionHelper.ClientConnectionModeStatus != Common.ClientConnectionMode.Online)
                throw CommandUnavailableException.Create(
                    CommandUnavailableReason.ClientOffline);
        }

        #endregion

        #region ExpirationBased Methods

        /// <summary>
        /// Returning null gives the remoted object an infinite lease, so remoting does not
        /// disconnect it for inactivity.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #endregion
    }
}
