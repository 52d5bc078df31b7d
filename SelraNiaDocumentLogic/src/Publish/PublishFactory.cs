using System;
using SelraNia.Common.Meeting;
using SelraNia.Common.Types;
using SelraNia.Document.Logic;
using SelraNia.Document.Logic.Publish;
using Microsoft.Office.Interop.Word;

namespace SelraNia.Document.Logic.Publish {
	/// <summary>
	/// Class for creating a publish instance of a given type.
	/// </summary>
	public static class PublishFactory {
		/// <summary>
		/// Return an instance of the appropriate Publish class
		/// </summary>
		public static BasePublish GetPublishClass( DocumentPublishType publishType, DocumentLogic documentLogic ) {
			// Passes no item, so a single-item publish made this way has no item to publish.
			return GetPublishClass( publishType, documentLogic, null );
		}

		/// <summary>
		/// Return an instance of the appropriate Publish class
		/// </summary>
		public static BasePublish GetPublishClass( DocumentPublishType publishType, DocumentLogic documentLogic, DocumentItem docToPublish ) {
			// Each publish type maps to one class; an unknown type throws NotSupportedException
			// rather than returning null.
			switch( publishType ) {
				case DocumentPublishType.Attachment:
					return new ActionDocAttachmentPublish( documentLogic );
				case DocumentPublishType.Link:
					return new ActionDocLinkPublish( documentLogic );
				case DocumentPublishType.SingleActionItem:
					// Only the mail publish uses docToPublish.
					return new SingleActionMailPublish( documentLogic, docToPublish );
				default:
					throw new NotSupportedException( "Publish type not supported [" + publishType.ToString() + "]" );
			}
		}
	}
}
