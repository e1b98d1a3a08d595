/*
 * A form whose screen shows a ranking button and whose static helpers submit scores and open
 * ranking web pages. DrawButton stores the button's value, type and proc code in static fields and
 * registers a touch area. OnTouchEvent reads those fields back on a tap and passes them to
 * DoProcRanking, which starts a coroutine on Main. Each coroutine chains server calls, and each
 * call must be awaited before its reply is read from IApplication.GetRetOfSrvProc. An empty reply
 * stops the chain with a server-error dialog that carries an error code; otherwise the browser
 * opens with URL-encoded results.
 */
using bririlin.common.cfg;
using bririlin.unity.system;
using bririlin.unity.ui;
using cfg;
using main;
using form;
using surface;
using bririlin.unity.surface;
using bririlin.unity.util;
using bririlin.unity.form;

namespace system.form
{
    public class RankingForm : MyFormBase
    {
        /// <summary>
        /// Form ID passed to the base constructor.
        /// </summary>
        public const int FORMID_RANKING = 912;

        /// <summary>
        /// Codes that DoProcRanking maps to coroutines: 10 opens the page, 20 submits, 21 submits
        /// and shows the reply, and 22 submits and then opens the page.
        /// </summary>
        public const int PROC_TYPE_OPEN = 10;
        public const int PROC_TYPE_OPEN_ALL = 11;
        public const int PROC_TYPE_SET = 20;
        public const int PROC_TYPE_SET_VIEW = 21;
        public const int PROC_TYPE_SET_OPEN = 22;
        public const int PROC_TYPE_SET_OPEN_ALL = 23;

        /// <summary>
        /// Appended as "(Exxx)" to the server-error dialog so that the failing step can be told
        /// apart; the _01/_02/_03 suffixes distinguish which method failed.
        /// </summary>
        public const string ENC_PID_ERR_01 = "E201";
        public const string ENC_PID_ERR_02 = "E202";
        public const string ENC_USRID_ERR_01 = "E211";
        public const string ENC_USRID_ERR_02 = "E212";
        public const string ENC_USRID_ERR_03 = "E213";
        public const string ENC_RET_ERR_01 = "E221";
        public const string ENC_RET_ERR_02 = "E222";

        /// <summary>
        /// Static so that the static DrawButton, OnTouchEvent and DoProcRanking paths can reach
        /// them; every constructor call assigns these three.
        /// </summary>
        private static IApplication app_;
        private static Main main_;
        private static string msg_ = string.Empty;
        /// <summary>
        /// Holds the ranking submission reply, written by SetRankData and read afterwards by
        /// SetAndViewRankData.
        /// </summary>
        private static string ret_ = string.Empty;

        private static FormManager formMan_;

        /// <summary>
        /// Parameters of the most recent DrawButton call, replayed by OnTouchEvent; all buttons
        /// share one touch id and value, so the last button drawn decides what a tap does.
        /// </summary>
        private static string value_;
        private static string type_;
        private static int proc_;

        public RankingForm() : base(FORMID_RANKING)
        {
            app_ = IApplication.GetCurrentApp();
            main_ = Main.GetInstance();
            formMan_ = FormManager.GetInstance();
        }

        public override string ToString()
        {
            return "RankingForm";
        }

        public override bool Init()
        {
            base.Init();
            // Only soft label 3 is set; Update closes the form when it is pressed.
            SetSoftLabel(AppData.softLabels_[3], string.Empty, null, null);

            return true;
        }

        public override void Draw(Graphics g)
        {
            base.Draw(g);
            // Passes the comma-formatted high score as the value, so a tap submits it and then
            // opens the page; SetRankData strips the commas before sending.
            DrawButton(g, 70, 140, 0, AppData.CommaSeparate(apdat_.GetHighScore()), PROC_TYPE_SET_OPEN);
        }

        public override bool Update()
        {
            base.Update();
            if (apdat_.IsPushSoftLabel(3))
            {
                Pop();
            }

            return true;
        }

        public override bool Finish()
        {
            base.Finish();

            return true;
        }

        /// <summary>
        /// Draws the ranking sprite at half size and registers its touch rectangle; the Push calls
        /// are undone by Pop calls in reverse order, so the caller's graphics state is restored.
        /// </summary>
        public static void DrawButton(Graphics g, int x, int y, int type = 0, string value = "0", int proc = PROC_TYPE_OPEN)
        {
            value_ = value;
            type_ = type.ToString();
            proc_ = proc;

            GameView gv = GameView.GetInstance();

            g.PushOrigin(0, 0, false);

            // Touch id 3 and this value must match the AddTouch call below and the check in
            // OnTouchEvent.
            bool bFocus = gv.CheckTouch(3, 20180209);

            int[] spi = R.Library.Kairolib.Ranking.GetSprite(0, 0);

            if (bFocus)
            {
                // While focused, the button is highlighted with a blend mode and enlarged by
                // 11/10.
                g.PushBlendMode(1, 255, 255, 255, 128);
                g.PushMatrix(Matrix.ScaleTemporary(11 / 10.0f, 11 / 10.0f, 0, 0));
            }

            g.PushMatrix(Matrix.ScaleTemporary(0.5f, 0.5f, 0, 0));
            R.Library.Kairolib.Ranking.Draw(g, x, y);
            g.PopMatrix();

            if (bFocus)
            {
                g.PopMatrix();
                g.PopBlendMode();
            }
            // Entries 4 to 7 of the sprite data are halved to match the 0.5 scale used for
            // drawing.
            GameView.AddTouch(g, 3, x + spi[6] / 2, y + spi[7] / 2, spi[4] / 2, spi[5] / 2, 20180209);

            g.PopOrigin();
        }

        /// <summary>
        /// Returns false for any event on this button, whatever its type, and true for all other
        /// events; only type 1 starts the stored action.
        /// </summary>
        public static bool OnTouchEvent(TouchEvent e)
        {
            TouchComponent tc = e.component;

            if (tc.id == 3)
            {
                if (tc.value == 20180209)
                {
                    switch (e.type)
                    {
                        case 1:
                            DoProcRanking(proc_, type_, value_);
                            break;
                        default:
                            break;
                    }

                    return false;
                }
            }
            return true;
        }

        public static void DoProcRanking(int proc, string type = "0", string value = "0")
        {
            // Constructing an instance assigns main_ and the other statics before they are used
            // below; it also provides the instance that runs the coroutines.
            RankingForm rf = new RankingForm();

            switch (proc)
            {
                case PROC_TYPE_OPEN:

                    main_.StartCoroutine(rf.OpenRankPage(type, MyConfig.PID.ToString()));

                    break;
                case PROC_TYPE_SET:

                    main_.StartCoroutine(rf.SetRankData(value, type, MyConfig.PID.ToString()));

                    break;
                case PROC_TYPE_SET_VIEW:

                    main_.StartCoroutine(rf.SetAndViewRankData(value, type, MyConfig.PID.ToString()));

                    break;
                case PROC_TYPE_SET_OPEN:

                    main_.StartCoroutine(rf.SetAndOpenRankData(value, type, MyConfig.PID.ToString()));

                    break;
                case PROC_TYPE_SET_OPEN_ALL:

                    break;
                default:

                    break;
            }

        }

        /// <summary>
        /// Requires a login and a value that is neither empty nor "0"; it then encrypts the pid,
        /// encrypts the user object id and submits the score, waiting for each step.
        /// </summary>
        public System.Collections.IEnumerator SetRankData(string value, string type, string pid)
        {
            if (!LoginForm.IsLogined())
            {
                Log.Info("要登录排行榜需要连携开罗账号。");

                yield break;
            }
            else
            {
                if (string.Empty == value || "0" == value)
                {
                    // An empty or "0" value only logs a message; no dialog is shown.
                    Log.Info("没有登录的排行榜。");

                    yield break;
                }
                else
                {
                    // For example, "12,345" becomes "12345".
                    string aftValue = value.Replace(",", string.Empty);

                    string[] prm = { pid, "2" };

                    yield return main_.StartCoroutine(app_.DoProcOnSrv(Config.NUMB_SERVER + "getEncKeyOpenSSL.php", prm));

                    string encPid = IApplication.GetRetOfSrvProc();
                    if (string.Empty == encPid)
                    {
                        msg_ = LT("发生服务器错误。") + StringUtil.Replace("\n(<0>)", ENC_PID_ERR_01);
                        formMan_.Push(SubForm.MakeDialog(msg_));
                        yield break;
                    }

                    string[] prm2 = { LoginForm.GetUsrObjId(), "3" };

                    yield return main_.StartCoroutine(app_.DoProcOnSrv(Config.NUMB_SERVER + "getEncKeyOpenSSL.php", prm2));

                    string encUsrObjId = IApplication.GetRetOfSrvProc();
                    if (string.Empty == encUsrObjId)
                    {
                        msg_ = LT("发生服务器错误。") + StringUtil.Replace("\n(<0>)", ENC_USRID_ERR_01);
                        formMan_.Push(SubForm.MakeDialog(msg_));
                        yield break;
                    }

                    // Parameter order: encrypted pid, encrypted user id, type, cleaned score.
                    string[] prm3 = { encPid, encUsrObjId, type, aftValue };

                    yield return main_.StartCoroutine(app_.DoProcOnSrv(Config.NUMB_SERVER + "ranking/accessRankData.php", prm3));
                    // Kept in the static ret_ so that a caller waiting on this coroutine can read
                    // it afterwards.
                    ret_ = IApplication.GetRetOfSrvProc();
                    Log.Info(ret_);
                    if (string.Empty == ret_)
                    {
                        msg_ = LT("发生服务器错误。") + StringUtil.Replace("\n(<0>)", ENC_RET_ERR_01);
                        formMan_.Push(SubForm.MakeDialog(msg_));
                        yield break;
                    }
                }
            }
        }

        private System.Collections.IEnumerator SetAndViewRankData(string value, string type, string pid)
        {
            ret_ = string.Empty;
            if (!LoginForm.IsLogined())
            {
                yield break;
            }
            else
            {
                if (!("0" == value || value == string.Empty))
                {
                    yield return main_.StartCoroutine(SetRankData(value, type, pid));
                }
            }
            
            // ret_ is static; it was cleared above, so only this call's reply passes this check.
            if (string.Empty != ret_)
            {
                // Adds the original, unstripped value to the reply; for example, a reply R with
                // value "1,234" becomes "R#1,234".
                ret_ += "#" + value;

                string[] prm = { ret_, "4" };

                yield return main_.StartCoroutine(app_.DoProcOnSrv(Config.NUMB_SERVER + "getEncKeyOpenSSL.php", prm));

                string encRet = IApplication.GetRetOfSrvProc();
                if (string.Empty == encRet)
                {
                    msg_ = LT("发生服务器错误。") + StringUtil.Replace("\n(<0>)", ENC_RET_ERR_02);
                    formMan_.Push(SubForm.MakeDialog(msg_));
                    yield break;
                }
                else
                {
                    // The encrypted reply is URL-encoded into the keyword parameter, and ret_ is
                    // cleared once the page is opened.
                    Canvas.OpenBrowser(Config.BRIRILIN_ACOUNT_SERVER + "retSetRanking.php" + "?keyword=" + java.net.URLEncoder.Encode(encRet));
                    ret_ = string.Empty;
                }
            }
        }

        /// <summary>
        /// The page is opened after the submission has finished, as both read the one server
        /// result slot.
        /// </summary>
        public System.Collections.IEnumerator SetAndOpenRankData(string value, string type, string pid)
        {
            if (LoginForm.IsLogined() && "0" != value && string.Empty != value)
            {
                yield return main_.StartCoroutine(SetRankData(value, type, pid));
            }

            // Started without waiting, so this coroutine ends at once while the page still loads.
            main_.StartCoroutine(OpenRankPage(type, pid));

            yield break;
        }

        public System.Collections.IEnumerator SetAndOpenAllRankData()
        {

            yield break;
        }

        /// <summary>
        /// The pid is always encrypted; the user object id is encrypted only when logged in. The
        /// type goes into keyword3 without encoding.
        /// </summary>
        public System.Collections.IEnumerator OpenRankPage(string type, string pid)
        {
            string[] prm = { pid, "1" };

            yield return main_.StartCoroutine(app_.DoProcOnSrv(Config.NUMB_SERVER + "getEncKeyOpenSSL.php", prm));

            string encPid = IApplication.GetRetOfSrvProc();
            if (string.Empty == encPid)
            {
                msg_ = LT("发生服务器错误。") + StringUtil.Replace("\n(<0>)", ENC_PID_ERR_02);
                formMan_.Push(SubForm.MakeDialog(msg_));

                yield break;
            }

            // Remains empty when not logged in, so keyword2 is sent empty.
            string encUsrObjId = string.Empty;
            
            if (LoginForm.IsLogined())
            {
                string[] prm2 = { LoginForm.GetUsrObjId(), "3" };

                yield return main_.StartCoroutine(app_.DoProcOnSrv(Config.NUMB_SERVER + "getEncKeyOpenSSL.php", prm2));

                encUsrObjId = IApplication.GetRetOfSrvProc();
                if (string.Empty == encUsrObjId)
                {
                    msg_ = LT("发生服务器错误。") + StringUtil.Replace("\n(<0>)", ENC_USRID_ERR_02);
                    formMan_.Push(SubForm.MakeDialog(msg_));
                    yield break;
                }
            }

            Canvas.OpenBrowser(Config.BRIRILIN_ACOUNT_SERVER + "ranking.php" + "?keyword1=" + java.net.URLEncoder.Encode(encPid) + "&keyword2=" + java.net.URLEncoder.Encode(encUsrObjId) + "&keyword3=" + type);
        }

        /// <summary>
        /// Sends no pid; only the user object id is sent, or an empty keyword when not logged in.
        /// </summary>
        public System.Collections.IEnumerator OpenAllRankPage()
        {
            string encUsrObjId = string.Empty;

            if (LoginForm.IsLogined())
            {
                string[] prm2 = { LoginForm.GetUsrObjId(), "3" };

                yield return main_.StartCoroutine(app_.DoProcOnSrv(Config.NUMB_SERVER + "getEncKeyOpenSSL.php", prm2));

                encUsrObjId = IApplication.GetRetOfSrvProc();
                if (string.Empty == encUsrObjId)
                {
                    msg_ = LT("发生服务器错误。") + StringUtil.Replace("\n(<0>)", ENC_USRID_ERR_03);
                    formMan_.Push(SubForm.MakeDialog(msg_));
                    yield break;
                }
            }

            Canvas.OpenBrowser(Config.BRIRILIN_ACOUNT_SERVER + "scoreRanking.php" + "?keyword=" + java.net.URLEncoder.Encode(encUsrObjId));
        }
    }
}
