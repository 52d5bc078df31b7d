using System;
using System.Net;
using System.Web;
using System.Xml.Serialization;

using SelraNia.Common.Config;
using SelraNia.Common.Utilities;
using System.Reflection;

namespace SelraNia.Common.ServerAvailability
{
	/// <summary>
	/// Client-Server request initiation.
	/// </summary>
	public class ClientRequest : IClientRequest
	{
		/// <summary>
		/// HTTP header that carries the client version.
		/// </summary>
		public const string VersionHeader = "ABVER";

		/// <summary>
		/// Reported by GetClientVersion when a request carries no version header, so a client that
		/// never sets the header is treated as this version.
		/// </summary>
		private const string defaultVersionString = "5.5.0.9";

		/// <summary>
		/// Created once when the type is first used; every caller shares IsLocalApp through this
		/// one object.
		/// </summary>
		private static readonly ClientRequest instance = new ClientRequest();

		private readonly Version emptyVersion;
		private readonly Version defaultVersion;
		private readonly Version currentVersion;

		/// <summary>
		/// Creates new <see cref="ClientRequest"/> service.
		/// </summary>
		private ClientRequest()
		{
			emptyVersion = new Version();
			defaultVersion = new Version(defaultVersionString);
			// Taken from the assembly that holds this class, so a standalone app reports the
			// version of this library.
			this.currentVersion = this.GetType().Assembly.GetName().Version;
			this.IsLocalApp = false;
		}

		/// <summary>
		/// True if application is a standalone executable/service.
		/// </summary>
		public bool IsLocalApp
		{
			get;
			set;
		}

		/// <summary>
		/// Single instance of the service.
		/// </summary>
		public static ClientRequest Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Version used when the client version is missing or invalid.
		/// </summary>
		public Version EmptyVersion
		{
			get
			{
				return this.emptyVersion;
			}
		}

		/// <summary>
		/// Version assumed when the client sends no version header.
		/// </summary>
		public Version DefaultVersion
		{
			get
			{
				return this.defaultVersion;
			}
		}

		/// <summary>
		/// Version of the running assembly.
		/// </summary>
		public Version CurrentVersion
		{
			get
			{
				return this.currentVersion;
			}
		}

		/// <summary>
		/// Adds the client version header to the outgoing request.
		/// </summary>
		/// <param name="request">Outgoing request.</param>
		/// <param name="version">Client version.</param>
		public void SetClientVersion(WebRequest request, Version version)
		{
			if (request == null)
				throw new ArgumentNullException("request");

			if (version == null)
				throw new ArgumentNullException("version");

			// Compared by value: new Version() is 0.0, so "0.0" is refused while "0.0.0" is
			// accepted, since Version compares unset parts as -1.
			if (version == emptyVersion)
				throw new ArgumentException(string.Format("Empty version '{0}'.", version), "version");

			if (request.Headers == null)
				request.Headers = new WebHeaderCollection();

			// Add throws if the header collection belongs to a request that has already been sent.
			request.Headers.Add(VersionHeader, version.ToString());
		}

		/// <summary>
		/// Reads the client version from the incoming request.
		/// </summary>
		/// <param name="request">Incoming request.</param>
		/// <returns>Client version.</returns>
		public Version GetClientVersion(HttpRequest request)
		{
			if (request == null)
				throw new ArgumentNullException("request");

			// A standalone app has no client header to read, so it always reports its own assembly
			// version.
			if (this.IsLocalApp)
				return this.CurrentVersion;

			string header;
			Version version;

			if (request.Headers == null)
			{
				version = emptyVersion;
			}
			else if ((header = request.Headers[VersionHeader]) == null)
			{
				version = defaultVersion;
			}
			else
			{
				try
				{
					version = new Version(header);
				}
				catch (Exception)
				{
					version = emptyVersion;
				}
			}

			return version;
		}

		/// <summary>
		/// Reads the client version from the current HTTP request.
		/// </summary>
		/// <returns>Client version.</returns>
		public Version GetClientVersion()
		{
			// Throws NullReferenceException when called outside an HTTP request, where
			// HttpContext.Current is null.
			return GetClientVersion(HttpContext.Current.Request);
		}
	}
}
