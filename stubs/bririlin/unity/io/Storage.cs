// Stand-in for the framework's bundled files: records/<name> next to the program.
using System.IO;

namespace bririlin.unity.io
{
	public static class Storage
	{
		public static byte[] Read(int kind, bool external, string name)
		{
			return File.ReadAllBytes(RecordStore.PackedPath(name));
		}
	}
}
