// Stand-in for the framework's resource set: blank images, sprite lists and silent sounds listed in a jar.
using System.IO;
using bririlin.unity.io;
using bririlin.unity.util;
using java.io;

namespace bririlin.unity.ui
{
	public class ResourceManager
	{
		public Seb[] seb = new Seb[0];
		public Image[] img = new Image[0];
		public Sound[] sound = new Sound[0];
		private readonly string imgName_;
		private readonly string sebName_;
		private readonly string soundName_;

		// null = the default entry (a missing one gives an empty array), "" = not loaded; the rest are unused.
		public ResourceManager(string imgName, string sebName, string soundName, string a3, string a4, string a5, string a6)
		{
			imgName_ = imgName;
			sebName_ = sebName;
			soundName_ = soundName;
		}
		public ResourceManager SetRecordNameBits(int bits)
		{
			return this;
		}
		public void Load(byte[] data, int kind)
		{
			JarInflater jar = new JarInflater(data);
			try
			{
				string[] imgs = Lines(jar, imgName_, "img.inf");
				img = new Image[imgs.Length];
				for (int i = 0; i < imgs.Length; i++)
				{
					string[] size = imgs[i].Split(',');
					img[i] = new Image(int.Parse(size[0]), int.Parse(size[1]));
				}
				string[] sebs = Lines(jar, sebName_, "seb.inf");
				seb = new Seb[sebs.Length];
				for (int i = 0; i < sebs.Length; i++)
				{
					seb[i] = new Seb(sebs[i]);
				}
				string[] snd = Lines(jar, soundName_, "snd.inf");
				sound = new Sound[snd.Length == 0 ? 0 : int.Parse(snd[0])];
				for (int i = 0; i < sound.Length; i++)
				{
					sound[i] = new Sound();
				}
			}
			finally
			{
				jar.Close();
			}
		}
		public void Load(string name, int kind)
		{
			Load(File.ReadAllBytes(RecordStore.PackedPath(name)), kind);
		}
		public void Dispose()
		{
		}

		private static string[] Lines(JarInflater jar, string name, string defaultName)
		{
			if (name == null)
			{
				InputStream s = jar.GetInputStream(defaultName);
				if (s == null)
				{
					return new string[0];
				}
				s.Close();
				name = defaultName;
			}
			return name.Length == 0 ? new string[0] : StringUtil.LoadStringArray(jar, name);
		}
	}
}
