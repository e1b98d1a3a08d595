// Stand-in for the framework's record stores: one file per record, <GAME_SAVE>/<store>/<index>.rec;
// store 1 falls back to the packed records of the build while its folder holds none.
using System;
using System.IO;

namespace bririlin.unity.io
{
	public class RecordStore
	{
		private readonly int store_;

		private RecordStore(int store)
		{
			store_ = store;
		}

		public static void CreateRecordStore()
		{
			Directory.CreateDirectory(StoreDir(0));
		}
		public static RecordStore OpenRecordStore(int store)
		{
			return new RecordStore(store);
		}
		public static byte[] ReadRecord(int store, int index)
		{
			if (store == 1 && Count(1) == 0)
			{
				return File.ReadAllBytes(PackedPath(index.ToString()));
			}
			return File.ReadAllBytes(RecordPath(store, index));
		}
		public void AddRecord(int size)
		{
			AddRecord(new byte[size]);
		}
		public void AddRecord(byte[] data)
		{
			Directory.CreateDirectory(StoreDir(store_));
			File.WriteAllBytes(RecordPath(store_, Count(store_)), data);
		}
		public void CloseRecordStore()
		{
		}
		// Counts the written records only (for store 1, those a download stored).
		public int GetNumRecords()
		{
			return Count(store_);
		}
		public void RemoveLastRecord()
		{
			File.Delete(RecordPath(store_, Count(store_) - 1));
		}
		public byte[] ReadRecord(int index)
		{
			return ReadRecord(store_, index);
		}
		public void SetRecord(int index, byte[] data)
		{
			File.WriteAllBytes(RecordPath(store_, index), data);
		}

		internal static string PackedPath(string name)
		{
			return Path.Combine(AppContext.BaseDirectory, "records", name);
		}

		private static string StoreDir(int store)
		{
			string dir = Environment.GetEnvironmentVariable("GAME_SAVE");
			return Path.Combine(string.IsNullOrEmpty(dir) ? "save" : dir, store.ToString());
		}
		private static string RecordPath(int store, int index)
		{
			return Path.Combine(StoreDir(store), index + ".rec");
		}
		private static int Count(int store)
		{
			int n = 0;
			while (File.Exists(RecordPath(store, n)))
			{
				n++;
			}
			return n;
		}
	}
}
