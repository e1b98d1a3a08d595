/*
 * One friend record, with every field held in SecureString or SecureInt wrappers. It can be built
 * from values, from pipe-separated text (as a string or as bytes), or from a binary stream.
 * Serialize and Deserialize use a fixed field order. The constructors append a trailing "\b" to
 * the name if it is missing.
 */
using java.util;
using java.io;
using bririlin.unity.util;
using java.lang;
using java.net;

namespace system.friend.ui
{
	public class Friend
	{
		public SecureString friendId_;
		public SecureString name_;
				
		public SecureInt state_ = new SecureInt();
		public SecureInt minute_ = new SecureInt();
		public SecureInt updated_ = new SecureInt();

		/// <summary>
		/// Friend state values; new records default to STATE_APPLY.
		/// </summary>
		public const int STATE_APPLY = 1;
		public const int STATE_APPLY_WAIT = 2;
		public const int STATE_FRIEND = 3;

		public Friend()
		{
			friendId_ = null;
			name_ = SecureString.ValueOf(string.Empty);
			state_ = new SecureInt(STATE_APPLY);
			minute_ = new SecureInt(0);
			updated_ = new SecureInt(0);
		}
		
		public Friend(string friendId, string name, int state,  int minute, int updated)
		{
			friendId_ = SecureString.ValueOf(friendId);
			name_ = SecureString.ValueOf(name);
			state_ = new SecureInt(state);
			minute_ = new SecureInt(minute);
			updated_ = new SecureInt(updated);
			
			// Appends "\b" only if it is absent, so it is never doubled.
			if(!name_.EndsWith("\b"))
				name_ = SecureString.ValueOf(name_.ToString() + "\b");
		}
		
		public Friend(byte[] src) : this(JString.New(src)) {}
		/// <summary>
		/// Parses "id|name|state|minute|updated"; missing trailing fields keep the defaults set by
		/// this(). For example, "A1|Bob%20X|3" gives id "A1", name "Bob X\b" and state 3, with
		/// minute and updated set to 0.
		/// </summary>
		public Friend(string src) : this()
		{
			string [] ss = StringUtil.Split(src, "|");
			if(0 < ss.Length)
				friendId_ = new SecureString(ss[0]);
			if(1 < ss.Length)
				name_ = new SecureString(URLDecoder.Decode(ss[1]));
			if(2 < ss.Length)
				state_ = new SecureInt((int)JInteger.ValueOf(ss[2]));
			if(3 < ss.Length)
				minute_ = new SecureInt((int)JInteger.ValueOf(ss[3]));
			if(4 < ss.Length)
				updated_ = new SecureInt((int)JInteger.ValueOf(ss[4]));

			
			if(!name_.EndsWith("\b"))
				name_ = new SecureString(name_.ToString() + "\b");
		}

		/// <summary>
		/// Writes id, state, minute, updated, then name; this differs from the text format, where
		/// the name comes second. Deserialize must read in this same order.
		/// </summary>
		public void Serialize (OutputStream os)
		{
			StreamUtil.WriteString(os, SecureString.ToString(friendId_));
			StreamUtil.WriteInt(os, state_.Get());
			StreamUtil.WriteInt(os, minute_.Get());
			StreamUtil.WriteInt(os, updated_.Get());
			StreamUtil.WriteString(os, SecureString.ToString(name_));
		}
		
		/// <summary>
		/// Does not append "\b"; the name is taken exactly as Serialize wrote it.
		/// </summary>
		public void Deserialize (InputStream stream)
		{
			friendId_ = new SecureString(StreamUtil.ReadString(stream));
			state_ = new SecureInt(StreamUtil.ReadInt(stream));
			minute_ = new SecureInt(StreamUtil.ReadInt(stream));
			updated_ = new SecureInt(StreamUtil.ReadInt(stream));
			name_ = new SecureString(StreamUtil.ReadString(stream));
		}
	}
}
