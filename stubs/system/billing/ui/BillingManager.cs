// Stand-in for the store's billing client: it always answers unpaid; only a test's own SetRestoredForTest call sets otherwise.
namespace system.billing.ui
{
	public class BillingManager
	{
		private static readonly BillingManager instance_ = new BillingManager();
		private volatile bool restored_;

		public static BillingManager GetInstance()
		{
			return instance_;
		}

		// For tests only: nothing in the program calls it.
		public void SetRestoredForTest(bool restored)
		{
			restored_ = restored;
		}

		public bool CallRestoreFlow(out string message)
		{
			// The store's answer takes a moment, as a real restore does.
			System.Threading.Thread.Sleep(100);
			message = restored_ ? "购买记录已恢复。" : "没有可恢复的购买记录。";
			return restored_;
		}
	}
}
