/*
 * Serializes a tree of records by writing the four arrays in order, each prefixed by its Int32
 * length, with nested records written depth-first the same way. ToBytes adds a leading 1 that
 * FromBytes requires. Null strings are saved as empty strings and null nested records as empty
 * records, so a record read back holds no nulls.
 */
using System.IO;

namespace main
{
	/// <summary>
	/// One save record: numbers, texts and nested records, written to a record of store 0.
	/// </summary>
	public class SaveRecord
	{
		public int[] ints;
		public long[] lngs;
		public string[] strs;
		public SaveRecord[] pros;

		public SaveRecord(int ints, int lngs, int strs, int pros)
		{
			this.ints = new int[ints];
			this.lngs = new long[lngs];
			this.strs = new string[strs];
			this.pros = new SaveRecord[pros];
		}

		// A record starts with 1, so a new (zero-filled) record reads as no save.
		public byte[] ToBytes()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write((byte)1);
			Write(w);
			return ms.ToArray();
		}

		public static SaveRecord FromBytes(byte[] data)
		{
			// A missing, empty or unmarked record gives null rather than throwing; for example, a
			// zero-filled new byte[8] returns null.
			if (data == null || data.Length == 0 || data[0] != 1)
			{
				return null;
			}
			BinaryReader r = new BinaryReader(new MemoryStream(data, 1, data.Length - 1));
			return Read(r);
		}

		private void Write(BinaryWriter w)
		{
			w.Write(ints.Length);
			foreach (int v in ints) w.Write(v);
			w.Write(lngs.Length);
			foreach (long v in lngs) w.Write(v);
			w.Write(strs.Length);
			foreach (string v in strs) w.Write(v ?? string.Empty);
			w.Write(pros.Length);
			foreach (SaveRecord p in pros) (p ?? new SaveRecord(0, 0, 0, 0)).Write(w);
		}

		private static SaveRecord Read(BinaryReader r)
		{
			// Read must follow Write's order exactly. The ints count comes first, so it sizes the
			// initial record, and the other arrays are replaced as their counts are read.
			SaveRecord rec = new SaveRecord(r.ReadInt32(), 0, 0, 0);
			for (int i = 0; i < rec.ints.Length; i++) rec.ints[i] = r.ReadInt32();
			rec.lngs = new long[r.ReadInt32()];
			for (int i = 0; i < rec.lngs.Length; i++) rec.lngs[i] = r.ReadInt64();
			rec.strs = new string[r.ReadInt32()];
			for (int i = 0; i < rec.strs.Length; i++) rec.strs[i] = r.ReadString();
			rec.pros = new SaveRecord[r.ReadInt32()];
			for (int i = 0; i < rec.pros.Length; i++) rec.pros[i] = Read(r);
			return rec;
		}
	}
}
