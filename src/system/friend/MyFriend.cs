/*
 * Game-specific friend settings built on FriendData. The constructor sets the friend limit, the
 * invitation subject and texts for the current language, and the play-bonus timing. Bonuses are
 * paid out as tickets. GetInstance lazily creates a single instance, stored in the base instance_
 * field.
 */
using system.friend.ui;
using java.util;
using bririlin.unity.system;
using bririlin.unity.util;
using form;
using java.lang;
using java.io;
using java.net;
using main;

namespace system.friend
{
	
	public class MyFriend : FriendData
	{
		internal MyFriend() : base ()
		{
			// At most 5 friends.
			FRIEND_MAX = 5;
			
			if (Language.Japanese())
			{
				INTRODUCTION_APPLY_SUBJECT = INTRODUCTION_SUBJECT = BririlinText.LT("好友申请 住宅梦物语");
				INTRODUCTION_APPLY_TEXT = BririlinText.LT("我在安卓版住宅梦物语中\n申请了好友！\n快同意吧。");
				// "<0>" is a placeholder for the friend ID; the download link carries Config.PID.
				INTRODUCTION_TEXT = BririlinText.LT("安装安卓版住宅梦物语，\n在好友中搜索\nID：「<0>」。\n\n下载地址在这里\n") + "http://friends.example/friend/?gm=" + bririlin.common.cfg.Config.PID + "&dl=store";
			}
			else
			{
				INTRODUCTION_APPLY_SUBJECT = INTRODUCTION_SUBJECT = BririlinText.LT("Friend Request (Dream House Days)");
				INTRODUCTION_APPLY_TEXT = BririlinText.LT("I'd like to be friends in Dream House Days for Android. Please approve my request!");
				// This branch uses "<br>" for line breaks where the other branch uses "\n".
				INTRODUCTION_TEXT = BririlinText.LT("Try Dream House Days for Android and search for the ID \"<0>\" to find me.<br><br>You can download the app here:<br>") + "http://friends.example/friend/?gm=" + bririlin.common.cfg.Config.PID + "&dl=store";
			}
			
			// Bonus interval in minutes, bonus cap, and bonus for a new friend.
			PLAY_BONUS_INTERVAL_MINUTE = 40;
			PLAY_BONUS_MAX = 20;
			PLAY_NEW_FRIEND_BONUS = 7;
		}
		
		public override void PlayBonus(int value)
		{
			AppData appData = AppData.GetInstance();
			// Bonus value is added as tickets.
			appData.AddTicket(value);
		}
		
		public static new MyFriend GetInstance()
		{
			if (instance_ == null)
			{
				instance_ = new MyFriend();
			}
			return (MyFriend)instance_;
		}
		
		public override Vector CgiGetFriendList()
		{
			return base.CgiGetFriendList();
		}
	}
}
