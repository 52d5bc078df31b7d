using System;

namespace SelraNia.Document.Logic.Publish {
	/// <summary>
	/// Thrown when a document publish gets cancelled.
	/// </summary>
	internal class PublishCancelledException : Exception {
		/// <summary>
		/// Carries no message or inner exception.
		/// </summary>
		public PublishCancelledException() {
		}
	}
}
