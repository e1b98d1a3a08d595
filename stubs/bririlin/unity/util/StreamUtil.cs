// Stand-in for the framework's stream helpers: ints are 4 bytes big-endian, strings a length then UTF-8.
using System.IO;
using System.Text;
using java.io;

namespace bririlin.unity.util
{
	public static class StreamUtil
	{
		public static byte[] Read(InputStream input)
		{
			MemoryStream ms = new MemoryStream();
			byte[] buffer = new byte[8192];
			int n;
			while ((n = input.Read(buffer, 0, buffer.Length)) > 0)
			{
				ms.Write(buffer, 0, n);
			}
			return ms.ToArray();
		}
		public static void WriteString(OutputStream output, string s)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(s ?? string.Empty);
			WriteInt(output, bytes.Length);
			output.Write(bytes, 0, bytes.Length);
		}
		public static void WriteInt(OutputStream output, int value)
		{
			byte[] bytes = { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
			output.Write(bytes, 0, 4);
		}
		public static string ReadString(InputStream input)
		{
			return Encoding.UTF8.GetString(ReadFully(input, ReadInt(input)));
		}
		public static int ReadInt(InputStream input)
		{
			byte[] b = ReadFully(input, 4);
			return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
		}

		private static byte[] ReadFully(InputStream input, int length)
		{
			byte[] bytes = new byte[length];
			for (int done = 0; done < length; )
			{
				int n = input.Read(bytes, done, length - done);
				if (n <= 0)
				{
					throw new EndOfStreamException();
				}
				done += n;
			}
			return bytes;
		}
	}
}
