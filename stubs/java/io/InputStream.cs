// Stand-in for the java layer's InputStream: a thin wrapper of a System.IO.Stream.
using System.IO;

namespace java.io
{
	public class InputStream
	{
		private readonly Stream stream_;

		public InputStream(Stream stream)
		{
			stream_ = stream;
		}
		public int Read(byte[] buffer, int offset, int count)
		{
			return stream_.Read(buffer, offset, count);
		}
		public void Close()
		{
			stream_.Dispose();
		}
	}
}
