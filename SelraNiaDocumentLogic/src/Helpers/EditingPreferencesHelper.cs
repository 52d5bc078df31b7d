/*
 * Exposes five per-user editing preferences as static properties backed by the client's local
 * storage. Each getter reads its key on every access and passes the matching ABSettings.Document
 * value as the default; each setter writes the value under the same key.
 */
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Document.Logic.Helpers
{
	public static class EditingPreferencesHelper
	{
		/// <summary>
		/// Storage keys; renaming one means values stored under the old key are no longer read.
		/// </summary>
		private const string SHOW_CUSTOM_FIELDS = "DocumentShowCustomFields";
		private const string USE_SCRATCH_PAD = "DocumentUseScratchPad";
		private const string USER_LAYOUT_VERTICAL = "DocumentUserLayoutVertical";
		private const string ACTION_MAIL_FORMAT = "DocumentActionMailFormat";
		private const string ACTION_DOC_FORMAT = "DocumentActionDocFormat";

		public static bool ShowCustomFields
		{
			get
			{
				return ClientProxy.Instance.LocalStorageAPI.Read(SHOW_CUSTOM_FIELDS, ClientProxy.Instance.ABSettings.Document.ShowCustomFields);
			}
			set
			{
				ClientProxy.Instance.LocalStorageAPI.Write(SHOW_CUSTOM_FIELDS, value);
			}
		}

		public static bool UseScratchPad
		{
			get
			{
				return ClientProxy.Instance.LocalStorageAPI.Read(USE_SCRATCH_PAD, ClientProxy.Instance.ABSettings.Document.UseScratchPad);
			}
			set
			{
				ClientProxy.Instance.LocalStorageAPI.Write(USE_SCRATCH_PAD, value);
			}
		}

		/// <summary>
		/// Read by the user-list and USER custom-field formatting to put each user on its own line.
		/// </summary>
		public static bool UserLayoutVertical
		{
			get
			{
				return ClientProxy.Instance.LocalStorageAPI.Read(USER_LAYOUT_VERTICAL, ClientProxy.Instance.ABSettings.Document.UserLayoutVertical);
			}
			set
			{
				ClientProxy.Instance.LocalStorageAPI.Write(USER_LAYOUT_VERTICAL, value);
			}
		}

		/// <summary>
		/// Holds the item template path; GetDefaultEditAreaTemplate stores it with the install
		/// directory stripped.
		/// </summary>
		public static string ActionMailFormat
		{
			get
			{
				return ClientProxy.Instance.LocalStorageAPI.Read(ACTION_MAIL_FORMAT, ClientProxy.Instance.ABSettings.Document.DefaultActionMailFormat);
			}
			set
			{
				ClientProxy.Instance.LocalStorageAPI.Write(ACTION_MAIL_FORMAT, value);
			}
		}

		/// <summary>
		/// Holds the header template path looked up by GetDefaultHeaderEditAreaTemplate.
		/// </summary>
		public static string ActionDocFormat
		{
			get
			{
				return ClientProxy.Instance.LocalStorageAPI.Read(ACTION_DOC_FORMAT, ClientProxy.Instance.ABSettings.Document.DefaultActionDocFormat);
			}
			set
			{
				ClientProxy.Instance.LocalStorageAPI.Write(ACTION_DOC_FORMAT, value);
			}
		}
	}
}
