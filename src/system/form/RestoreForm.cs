/*
 * Runs the billing restore flow on a background thread while a connecting animation is drawn. When
 * it finishes, the form closes itself and pushes the next form and any message. The result_ field
 * links the two threads: -1 while pending, then 1 or 0 depending on what CallRestoreFlow returned.
 */
using java.lang;
using bririlin.unity.form;
using bririlin.unity.ui;
using system.billing.ui;
using form;

namespace system.form
{
    public class RestoreForm : MyFormBase
    {
        public const int FORMID_RESTORE = 906;

        /// <summary>
        /// Optional form to show once the restore finishes.
        /// </summary>
        private FormBase next_;

        string message_;

        public RestoreForm(FormBase next = null) : base(FORMID_RESTORE)
        {
            next_ = next;
        }

        public override string ToString()
        {
            return "RestoreForm";
        }

        public override bool Init()
        {
            base.Init();

            SetSoftLabel(string.Empty, string.Empty, null, null);
            // Reset to -1 before the thread starts, so that Update cannot close the form early.
            result_ = -1;
            new JThread(delegate ()
            {
                BillingManager bm = BillingManager.GetInstance();
                // message_ is assigned through out before result_ changes, so Update sees the
                // message once the result is no longer -1.
                result_ = (bm.CallRestoreFlow(out message_) ? 1 : 0);
            }).Start();

            return true;
        }

        public override void Draw(Graphics g)
        {
            base.Draw(g);

            if (result_ == -1)
            {
                ConnectForm.DrawConnect(g);
            }
        }

        public override bool Update()
        {
            base.Update();

            if (result_ != -1)
            {
                Pop();
                // The next form is pushed before the message.
                if (next_ != null)
                {
                    Push(next_);
                }
                if (message_ != null)
                {
                    Push(message_);
                }
            }

            return true;
        }

        public override bool CheckMainWindow()
        {
            return false;
        }
    }
}
