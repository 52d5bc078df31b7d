/*
 * Exception for an invalid session that can carry the identity involved; the shorter constructors
 * chain to the full one, passing null for whatever they omit.
 */
using System;
using System.Security.Principal;

namespace SelraNia.Common.Logging
{
	public class InvalidSessionException : ApplicationException
	{
		public InvalidSessionException()
			: this(null, null)
		{

		}

		public InvalidSessionException(string message)
			: this(message, null)
		{

		}

		public InvalidSessionException(string message, IIdentity identity)
			: base(message)
		{
			this.identity = identity;
		}

		private IIdentity identity;
		public IIdentity Identity
		{
			get { return identity; }
		}
	}
}
