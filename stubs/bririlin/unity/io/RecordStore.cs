using System;
using System.Collections;
using System.Threading;
using java.io;
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.io;
using bririlin.unity.surface;
using bririlin.unity.system;
using bririlin.unity.ui;
using bririlin.unity.util;
using game;
using main;
using form;
using surface;

namespace bririlin.unity.io
{
	public class RecordStore
	{
		public static void CreateRecordStore()
		{
			throw new NotImplementedException();
		}
		public static RecordStore OpenRecordStore(int p0)
		{
			throw new NotImplementedException();
		}
		public static byte[] ReadRecord(int p0, int p1)
		{
			throw new NotImplementedException();
		}
		public void AddRecord(int p0)
		{
			throw new NotImplementedException();
		}
		public void AddRecord(byte[] p0)
		{
			throw new NotImplementedException();
		}
		public void CloseRecordStore()
		{
			throw new NotImplementedException();
		}
		public int GetNumRecords()
		{
			throw new NotImplementedException();
		}
		public void RemoveLastRecord()
		{
			throw new NotImplementedException();
		}
		public byte[] ReadRecord(int p0)
		{
			throw new NotImplementedException();
		}
	}
}
