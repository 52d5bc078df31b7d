/*
 * Converts objects to BinaryFormatter bytes and back, with Base64 string wrappers around the
 * stream and byte methods. Serializing to a string writes into a memory stream through
 * SerializeObjectToStream and Base64-encodes the buffer. Deserializing from a string decodes
 * Base64 and delegates to the byte overload, which reads through a SmartStream over a memory
 * stream. Both directions use the simple assembly name style and turn OutOfMemoryException into
 * ObjectTooLargeException, keeping the original as the inner exception.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using SelraNia.Common.Logging;
using SelraNia.Common.Streaming;

namespace SelraNia.Common.Utilities {
	/// <summary>
	/// Provides support for converting objects to and from binary streams or Base64-encoded strings.
	/// </summary>
	/// <remarks>See also <see cref="SmartStream"/>.</remarks>
	public static class ObjectSerializer {
		/// <summary>
		/// Serializes an object and returns a Base64-encoded string.
		/// </summary>
		public static string SerializeObjectToString(object obj) {
			using (var stream = new MemoryStream()) {
				SerializeObjectToStream(obj, stream);
				// ToArray copies the whole written buffer regardless of the stream position.
				return Convert.ToBase64String(stream.ToArray());
			}
		}

		/// <summary>
		/// Serializes an object and writes it to the provided stream.
		/// </summary>
		public static void SerializeObjectToStream(object obj, Stream targetStream) {
			// Null arguments are rejected before any formatter work starts.
			ExceptionHelper.ThrowIfArgumentNull(obj, "obj");
			ExceptionHelper.ThrowIfArgumentNull(targetStream, "targetStream");

			var formatter = new BinaryFormatter();
			// Simple style writes assembly names without full version identity, so reading does
			// not require the exact same assembly build that wrote the data.
			formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;
			try {
				formatter.Serialize(targetStream, obj);
			} catch (OutOfMemoryException ouofExc) {
				throw new ObjectTooLargeException("Object is too large to serialize.", ouofExc);
			}
		}

		/// <summary>
		/// Deserializes an object from a byte array.
		/// </summary>
		/// <param name="bytes">The byte array with the data to be deserialized.</param>
		public static object DeserializeObjectFromBytes(byte[] bytes) {
			return DeserializeObjectFromBytes(bytes, null);
		}

		/// <summary>
		/// Deserializes an object from a byte array.
		/// </summary>
		/// <param name="bytes">The byte array with the data to be deserialized.</param>
		/// <param name="binder">A custom binder to be used by the serializer.</param>
		public static object DeserializeObjectFromBytes(byte[] bytes, SerializationBinder binder) {
			var formatter = new BinaryFormatter();
			formatter.AssemblyFormat = FormatterAssemblyStyle.Simple;
			// A null binder leaves the formatter's default type resolution in place.
			if (binder != null) {
				formatter.Binder = binder;
			}
			// The MemoryStream constructor throws ArgumentNullException when bytes is null.
			var targetStream = new MemoryStream(bytes);

			using (var targetStreamReader = new SmartStream(targetStream)) {
				object target;
				try {
					target = formatter.Deserialize(targetStreamReader);
				} catch (OutOfMemoryException ouofExc) {
					throw new ObjectTooLargeException("Byte array is too large to deserialize.", ouofExc);
				}
				targetStreamReader.Close();
				return target;
			}
		}

		/// <summary>
		/// Deserializes an object from a Base64-encoded string.
		/// </summary>
		/// <param name="base64String">The Base64-encoded string with the data to be deserialized.</param>
		public static object DeserializeObjectFromString(string base64String) {
			return DeserializeObjectFromString(base64String, null);
		}

		/// <summary>
		/// Deserializes an object from a Base64-encoded string.
		/// </summary>
		/// <param name="base64String">The Base64-encoded string with the data to be deserialized.</param>
		/// <param name="binder">A custom binder to be used by the serializer.</param>
		public static object DeserializeObjectFromString(string base64String, SerializationBinder binder) {
			// Invalid Base64 makes Convert.FromBase64String throw FormatException, which reaches
			// the caller unwrapped.
			return DeserializeObjectFromBytes(Convert.FromBase64String(base64String), binder);
		}
	}

	/// <summary>
	/// Represents an exception when an object that has been passed for serialization to or deserialization
	/// from is too large.
	/// </summary>
	public class ObjectTooLargeException : Exception {
		/// <summary>
		/// Creates a new instance of the <b>ObjectTooLargeException</b> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="inner">The exception that is the cause of the current exception.</param>
		public ObjectTooLargeException(string message, Exception inner) : base(message, inner) {
		}

		/// <summary>
		/// Creates a new instance of the <b>ObjectTooLargeException</b> class.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public ObjectTooLargeException(string message) : base(message) {
		}

		/// <summary>
		/// Creates a new instance of the <b>ObjectTooLargeException</b> class.
		/// </summary>
		public ObjectTooLargeException() {
		}
	}
}
