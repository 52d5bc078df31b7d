/*
 * Fetches attachment bytes through the client proxy's entity API: synchronously with
 * decompression, asynchronously with progress details, or raw.
 */
using SelraNia.Common.Utilities.Compressors;
using SelraNia.Client.Process.Proxy;

namespace SelraNia.Client.Logic.Factories {
	public class AttachmentFactory {
        public static byte[] GetAttachmentData(long userID, long attachmentID) {
            byte[] buffer = ClientProxy.Instance.EntityAPI.GetAttachmentData(userID, attachmentID);

            // Only a buffer the compressor recognises as compressed is decompressed; any other
            // buffer is returned as received.
            if(ABCompressor.Instance.IsCompressed(buffer)) {
                return ABCompressor.Instance.Decompress(buffer);
            }
            else {
                return buffer;
            }
        }

        public static void GetAttachmentDataAsync(long userID, long attachmentID, SelraNia.Common.SoapExtension.AttachmentProgressNotifierDetails progressDetails) {
            ClientProxy.Instance.EntityAPI.GetAttachmentDataAsync(userID, attachmentID, progressDetails);
        }

        /// <summary>
        /// Unlike GetAttachmentData, this skips the compression check, so callers may receive
        /// compressed bytes.
        /// </summary>
        public static byte[] GetHiddenAttachmentData(long userID, long attachmentID) {
            return ClientProxy.Instance.EntityAPI.GetAttachmentData(userID, attachmentID);
        }
	}
}
