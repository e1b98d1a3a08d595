// Stand-in for the java layer's OutputStream: a thin wrapper of a System.IO.Stream.
using System.IO;

namespace java.io
{
	public class OutputStream
	{
		private readonly Stream stream_;

		public OutputStream(Stream stream)
		{
			stream_ = stream;
		}
		public void Write(byte[] buffer, int offset, int count)
		{
			stream_.Write(buffer, offset, count);
		}
		public void Close()
		{
			stream_.Dispose();
		}
	}
}
