/*
 * Converts between streams, byte arrays and UTF-8 strings using in-memory buffers.
 */
using System.Text;
using System.IO;

namespace MelbeTor.Helpers
{
	public class FilesHelper
	{
		public static byte[] ReadFully (Stream input)
		{
			using (MemoryStream ms = new MemoryStream ()) {
				input.CopyTo (ms);
				return ms.ToArray ();
			}
		}

		public static string StreamToString (Stream stream)
		{
			// This rewinds the stream first, so it must be seekable; disposing the reader also
			// disposes the passed stream.
			stream.Position = 0;
			using (StreamReader reader = new StreamReader (stream, Encoding.UTF8)) {
				return reader.ReadToEnd ();
			}
		}

		public static Stream StringToStream (string src)
		{
			byte[] byteArray = Encoding.UTF8.GetBytes (src);
			return new MemoryStream (byteArray);
		}
	}
}
