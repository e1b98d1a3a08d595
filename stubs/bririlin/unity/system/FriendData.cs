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

namespace bririlin.unity.system
{
	public class FriendData
	{
		public FriendData()
		{
		}
		public int FRIEND_MAX;
		public string INTRODUCTION_SUBJECT;
		public string INTRODUCTION_APPLY_SUBJECT;
		public string INTRODUCTION_TEXT;
		public string INTRODUCTION_APPLY_TEXT;
		public int PLAY_BONUS_INTERVAL_MINUTE;
		public int PLAY_BONUS_MAX;
		public int PLAY_NEW_FRIEND_BONUS;
		public static FriendData instance_;
		public static FriendData GetInstance()
		{
			throw new NotImplementedException();
		}
		public virtual void PlayBonus(int p0)
		{
			throw new NotImplementedException();
		}
		public virtual Vector CgiGetFriendList()
		{
			throw new NotImplementedException();
		}
	}
}
