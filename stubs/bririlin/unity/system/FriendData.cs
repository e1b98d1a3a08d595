// Stand-in for the framework's friend service client: the friend list from the game server and play bonuses.
using System;
using System.Collections.Generic;
using System.IO;
using bririlin.common.cfg;
using bririlin.unity.io;
using bririlin.unity.util;
using java.io;
using java.lang;
using java.util;
using system.friend.ui;

namespace bririlin.unity.system
{
	public class FriendData
	{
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
			if (instance_ == null)
			{
				instance_ = new FriendData();
			}
			return instance_;
		}

		public virtual void PlayBonus(int value)
		{
		}

		public virtual Vector CgiGetFriendList()
		{
			string[] lines = StringUtil.Split(JString.New(Http.Get(Config.NUMB_SERVER + "friend/list.cgi")), "\n");
			Vector list = new Vector();
			for (int i = 0; i < lines.Length && list.Size() < FRIEND_MAX; i++)
			{
				if (lines[i].Trim().Length > 0)
				{
					list.AddElement(new Friend(lines[i].Trim()));
				}
			}
			return list;
		}

		// Run when a game starts; returns the bonus paid. Per listed friend in STATE_FRIEND: one per whole
		// PLAY_BONUS_INTERVAL_MINUTE minutes played together, at most PLAY_BONUS_MAX in all, less what was
		// paid before, plus PLAY_NEW_FRIEND_BONUS the first time the friend is seen in STATE_FRIEND.
		// friends.dat keeps every friend seen: STATE_FRIEND there means the new-friend bonus was paid,
		// minute_ the minutes paid for. updated_ is not used.
		public int Update()
		{
			Vector list;
			try
			{
				list = CgiGetFriendList();
			}
			catch (System.Exception)
			{
				return 0;
			}
			Dictionary<string, Friend> saved = Load();
			int total = 0;
			for (int i = 0; i < list.Size(); i++)
			{
				Friend f = (Friend)list.ElementAt(i);
				string id = SecureString.ToString(f.friendId_);
				saved.TryGetValue(id, out Friend old);
				bool wasFriend = old != null && old.state_.Get() == Friend.STATE_FRIEND;
				int paidMinute = wasFriend ? old.minute_.Get() : 0;
				if (f.state_.Get() == Friend.STATE_FRIEND)
				{
					int minute = System.Math.Max(f.minute_.Get(), paidMinute);
					if (!wasFriend)
					{
						total += PLAY_NEW_FRIEND_BONUS;
					}
					total += Bonus(minute) - Bonus(paidMinute);
					f.minute_ = new SecureInt(minute);
				}
				else
				{
					f.minute_ = new SecureInt(0);
				}
				saved[id] = f;
			}
			Save(saved.Values);
			if (total > 0)
			{
				PlayBonus(total);
			}
			return total;
		}

		private int Bonus(int minute)
		{
			return PLAY_BONUS_INTERVAL_MINUTE > 0 ? System.Math.Min(minute / PLAY_BONUS_INTERVAL_MINUTE, PLAY_BONUS_MAX) : 0;
		}

		private static string SavePath()
		{
			string dir = Environment.GetEnvironmentVariable("GAME_SAVE");
			return Path.Combine(string.IsNullOrEmpty(dir) ? "save" : dir, "friends.dat");
		}

		private static Dictionary<string, Friend> Load()
		{
			var friends = new Dictionary<string, Friend>();
			if (!File.Exists(SavePath()))
			{
				return friends;
			}
			InputStream input = new InputStream(new FileStream(SavePath(), FileMode.Open, FileAccess.Read));
			try
			{
				for (int n = StreamUtil.ReadInt(input); n > 0; n--)
				{
					Friend f = new Friend();
					f.Deserialize(input);
					friends[SecureString.ToString(f.friendId_)] = f;
				}
			}
			catch (EndOfStreamException)
			{
			}
			finally
			{
				input.Close();
			}
			return friends;
		}

		private static void Save(ICollection<Friend> friends)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(SavePath())));
			OutputStream output = new OutputStream(new FileStream(SavePath(), FileMode.Create));
			try
			{
				StreamUtil.WriteInt(output, friends.Count);
				foreach (Friend f in friends)
				{
					f.Serialize(output);
				}
			}
			finally
			{
				output.Close();
			}
		}
	}
}
