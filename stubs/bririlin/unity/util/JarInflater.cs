// Stand-in for the framework's jar reader: a zip archive held in memory.
using System.IO;
using System.IO.Compression;
using java.io;

namespace bririlin.unity.util
{
	public class JarInflater
	{
		private readonly ZipArchive zip_;

		public JarInflater(byte[] data)
		{
			zip_ = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read);
		}
		// null when the jar has no such entry.
		public InputStream GetInputStream(string name)
		{
			ZipArchiveEntry entry = zip_.GetEntry(name);
			if (entry == null)
			{
				return null;
			}
			MemoryStream ms = new MemoryStream();
			using (Stream s = entry.Open())
			{
				s.CopyTo(ms);
			}
			ms.Position = 0;
			return new InputStream(ms);
		}
		public void Close()
		{
			zip_.Dispose();
		}
	}
}
