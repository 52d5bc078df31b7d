/*
 * Serializable pair of a name and raw bytes, the item type of AlertDetails.Attachments.
 */
using System;
using System.Diagnostics;
using SelraNia.Common.Logging;

namespace SelraNia.Common.Types
{
	[Serializable]
	public class AttachmentDetails
	{
		private string name;
		private byte[] data;

		public AttachmentDetails()
		{
		}

		/// <summary>
		/// The argument checks run before assignment; the parameterless constructor skips them and
		/// leaves both fields null.
		/// </summary>
		public AttachmentDetails(string name, byte[] data)
		{
			ExceptionHelper.ThrowIfArgumentNullOrEmpty(name, "name");
			ExceptionHelper.ThrowIfArgumentNull(data, "data");

			this.name = name;
			this.data = data;
		}

		public string Name
		{
			[DebuggerNonUserCode]
			get { return name; }
			[DebuggerNonUserCode]
			set { name = value; }
		}

		public byte[] Data
		{
			[DebuggerNonUserCode]
			get { return data; }
			[DebuggerNonUserCode]
			set { data = value; }
		}
	}
}
