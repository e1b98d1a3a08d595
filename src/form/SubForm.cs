/*
 * A single popup form class whose int type_ picks one of many screens: dialogs, talk and event
 * scenes, news, menus, build and ship lists, material trade, upkeep and stock lists, settings and
 * the clear score. Static Make methods or a constructor set type_ and the fields that type needs.
 * Init then derives that type's menus, lists and text layout from the shared AppData in apdat_,
 * and Draw renders the same type from that state. Menu types report their choice through
 * FrameMenu, and forms open or close one another through formMan_. Draw shows nothing while
 * untilActiveHide_ is set, and every constructor sets it.
 */
using main;
using game;
using bririlin.unity.ui;
using bririlin.unity.type;
using bririlin.unity.util;
using bririlin.common.cfg;
using java.lang;
using System.Linq;

namespace form
{
public partial class SubForm : MyFormBase
{
	private string[] tmp_texts;

    /// <summary>
    /// Picks the screen. Init and Draw switch on it, and it indexes softLabels_ and newIcons_, so
    /// it must lie in 0..TYPE_AUTO_TOUR.
    /// </summary>
    public int type_;

    public const int TYPE_TALK = 0;

    public const int TYPE_DIALOG = 1;

    public const int TYPE_MAIN_MENU = 2;

    public const int TYPE_SYSTEM_MENU = 3;

    public const int TYPE_MAP_MENU = 4;

    public const int TYPE_SHIP_MENU = 5;

    public const int TYPE_BUILD_SELECT = 6;

    public const int TYPE_BUY_MATERIAL = 7;

    public const int TYPE_SALE_MATERIAL = 8;

    public const int TYPE_EVENT = 9;

    public const int TYPE_SHIP_SELECT = 10;

    public const int TYPE_BUY_SHIP = 11;

    public const int TYPE_UPKEEP_LIST = 12;

    public const int TYPE_STOCK_LIST = 13;

    public const int TYPE_CONFIG = 14;

    public const int TYPE_MANUAL = 15;

    public const int TYPE_BUILD_INFO = 16;

    public const int TYPE_SAVE = 17;

    public const int TYPE_NEWS = 18;

    public const int TYPE_MATERIAL = 19;

    public const int TYPE_WAIT = 20;

    public const int TYPE_CLEARPOINT = 21;

    public const int TYPE_ENDING = 22;

    public const int TYPE_NO_MYMENU = 23;

    public const int TYPE_COMMODITY_SELECT = 24;

    public const int TYPE_TOUR_SELECT = 25;

    public const int TYPE_RESEARCH_SELECT = 26;

    public const int TYPE_SHIP_SLOT = 27;

    public const int TYPE_PORT_INFO = 28;

    public const int TYPE_TRADE = 29;

    public const int TYPE_ENTERPRISE = 30;

    public const int TYPE_SHIP = 31;

    public const int TYPE_ENEMY_SELECT = 32;

    public const int TYPE_SAVE_MENU = 33;

    public const int TYPE_PORT_MENU = 34;

    public const int TYPE_AUTO_IMPORT = 35;

    public const int TYPE_AUTO_TOUR = 36;

    /// <summary>
    /// Init reads the row at type_, so the table keeps one row per TYPE_ constant, 37 in all. Its
    /// numbers index AppData.softLabels_.
    /// </summary>
    private static readonly int[][] softLabels_ = new int[][]
    {
        // {left, right} by type: 3 "返回" is back, 7 saves (type 2), 9 names the next sort (type 24).
        new int[] { 0, 0 }, new int[] { 0, 3 }, new int[] { 7, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 },
        new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 0 },
        new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 },
        new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 },
        new int[] { 0, 0 }, new int[] { 0, 0 }, new int[] { 0, 0 }, new int[] { 0, 3 }, new int[] { 9, 3 },
        new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 },
        new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 }, new int[] { 0, 3 },
        new int[] { 0, 3 }, new int[] { 0, 3 }
    };

    private const int MENU_BUILD = 0;

    private const int MENU_SHIP = 1;

    private const int MENU_COUNTRY = 2;

    private const int MENU_SYSTEM = 3;

    private const int MENU_SAVE = 4;

    private const int MENU_CONFIG = 5;

    private const int MENU_TUTORIAL = 6;

    private const int MENU_RANKING = 7;

    private const int MENU_EXIT = 8;

    private const int MENU_PLANT = 9;

    private const int MENU_RESEARCH = 10;

    private const int MENU_TOUR = 11;

    private const int MENU_BATTLE = 12;

    private const int MENU_DESTROY = 13;

    private const int MENU_MATERIAL = 14;

    private const int MENU_PORT = 15;

    private const int MENU_TRADE = 16;

    private const int MENU_IMPORT = 17;

    private const int MENU_CONTINUE = 18;

    private const int MENU_NEWGAME = 19;

    private const int MENU_DELETE = 20;

    private const int MENU_INFO = 21;

    /// <summary>
    /// Indexed by the MENU_ constants 0 to 21 in order; DrawMenu passes each entry through LT
    /// before drawing it.
    /// </summary>
    private static readonly string[] MENU_STR = new string[] 
    {
        "[BUILD]", 
        "[SHIP]",
        "[COUNTRY]", 
        "[SYSTEM]", 
        "[SAVE]", 
        "[CONFIG]", 
        "[TUTORIAL]", 
        "[RANKING]", 
        "[EXIT]", 
        "[PLANT]", 
        "[RESEARCH]", 
        "[RESEAR]", 
        "[BATTLE]", 
        "[DESTROY]", 
        "[MATERIAL]", 
        "[PORT]", 
        "[TRADE]", 
        "[IMPORT]", 
        "[CONTINUE]", 
        "[NEWGAME]", 
        "[DELETE]", 
        "[INFO]"
    };

    /// <summary>
    /// Second element of each menus_ pair. FrameMenu returns a choice only for an enabled entry,
    /// and DrawMenu adds a note to the others.
    /// </summary>
    private const int MENUSTATE_DISABLE = 0;

    private const int MENUSTATE_ENABLE = 1;

    private const int BCATEGORY_FACILITY = 0;

    private const int BCATEGORY_TERMINAL = 1;

    private const int BCATEGORY_END = 2;

    /// <summary>
    /// Which list of buildList_ the build grid shows; facilities (0) by default.
    /// </summary>
    private int buildCategory_;

    /// <summary>
    /// Declared as ids grouped per category, facilities then terminals. Init for the build grid
    /// replaces it with one flat list of {category, id} pairs per category.
    /// </summary>
    private int[][][] buildList_ = new int[][][] 
    {
        new int[][]
        {
            new int[]
            {
                41,
                42,
                43,
                44,
                45,
                46,
                47,
                48,
                49,
                50,
                51,
                52,
                53,
                54,
                55,
                56,
                57,
                58,
                59,
                60
            },
            new int[]
            {
                10,
                11,
                12,
                13,
                14,
                15,
                16,
                17,
                18,
                25,
                26,
                27,
                33,
                34,
                19,
                20
            },
            new int[]
            {
                118,
                116,
                117
            }
        }, 
        new int[][]
        {
            new int[]
            {
                1,
                3,
                2,
                0,
                23,
                61
            },
            new int[]
            {
                124,
                125,
                126
            },
            new int[]
            {
                114,
                115
            }
        }
    };

    /// <summary>
    /// Ship model ids on sale, one per page of the buy-ship form.
    /// </summary>
    private int[] sellShips_;

    /// <summary>
    /// Last row index the build grid can scroll to, counted in rows of two cells.
    /// </summary>
    private int scrollMaximum_;

    /// <summary>
    /// First shown row of a scrolled list or grid.
    /// </summary>
    private int scrollValue_;

    /// <summary>
    /// Draw returns at once while this is true.
    /// </summary>
    public bool untilActiveHide_;

    public static Rect MainMenuRect;

    /// <summary>
    /// Cursor index; what it points at depends on type_, and the clear score uses it as the last
    /// row shown so far.
    /// </summary>
    private int select_;

    private int x_;

    private int y_;

    private int frame_;

    private int frame2_;

    private string name_;

    private TextLayout textLay_;

    private int text_x_;

    private int text_y_;

    /// <summary>
    /// Each entry is {MENU_ id, MENUSTATE_} as built by M. FrameMenu and DrawMenu read it, and
    /// RemoveAllMenuForms treats a form with it set as a menu.
    /// </summary>
    private int[][] menus_;

    public Country country_;

    public Ship ship_;

    private string[] selectButtons_;

    private int[] shipList_;

    private Item item_;

    public int value1_;

    public int showNum_;

    private bool inMaterial_;

    public string text_;

    private string[] textAry_;

    public int humanCharaIndex_;

    private int textIdx_;

    private string talkArg_;

    private int nextIndex_;

    private int pagesNum_;

    private int page_;

    private int humanResId_;

    private SubForm dialog_;

    private int SHOW_SHIP_H = 2;

    private const int SHOW_STOCK_H = 3;

    private const int SHOW_UPKEEP_H = 6;

    private const int SHOW_COMMODITY_H = 5;

    private const int SHOW_RESEARCH_H = 4;

    private int[] planPlantList_;

    /// <summary>
    /// Java Vector of JInteger holding one mean demand per item. Only the main menu's Init builds
    /// it, and the commodity list shows it after the current demand when present.
    /// </summary>
    private java.util.Vector planPlantAvgDemand_;

    /// <summary>
    /// Current demand per item, taken when the main menu opens; Demand prefers it over a live
    /// lookup.
    /// </summary>
    private int[] planPlantNowDemand_;

    private int planTotalUpkeep_;

    private int[] planPortMaterials_;

    private int[] planCountryMaterials_;

    public const int EVENT_HAPPY = 0;

    public const int EVENT_UNHAPPY = 1;

    public const int EVENT_END = 2;

    /// <summary>
    /// One id per event page. Each id indexes resEvents_, which has EVENT_END slots, so it must be
    /// 0 or 1.
    /// </summary>
    private int[] eventIds_;

    private int[] eventAnim_;

    /// <summary>
    /// Lines of text per event page, split at newlines.
    /// </summary>
    private string[][] eventTexts_;

    private int se_;

    private const int RESHAPPY_SEB_BG = 0;

    private const int RESHAPPY_SEB_CHARA = 1;

    private const int RESHAPPY_SEB_CHIMPAN = 2;

    private const int RESHAPPY_SEB_WORKER = 3;

    /// <summary>
    /// One resource per event id, filled lazily by SetEvent; Draw takes the page's picture layers
    /// from it.
    /// </summary>
    private ResourceManager[] resEvents_;

    /// <summary>
    /// Stock per item id, set before Init of the stock list.
    /// </summary>
    public int[] stocks_;

    private int[] stockList_;

    private int[] stockNum_;

    private const int UPKEEP_FACILITY = 0;

    private const int UPKEEP_SHIP = 1;

    private const int UPKEEP_END = 2;

    /// <summary>
    /// Two lists: facility model ids in ascending order, then occupied ship slot indices.
    /// upkeepCost_ holds one total per list.
    /// </summary>
    private int[][] upkeepList_;

    private int[] upkeepCost_;

    private int upkeepCategory_;

    public MapChip build_;

    public int buildFrame_;

    public int workerFrame_;

    public string[] nolinkedStore_;

    private int saveState_;

    private const int NEWS_LINES = 6;

    /// <summary>
    /// Largest import amount for each material 0 to 4, set by Init of the buy form.
    /// </summary>
    private int[] importMaterialMax_;

    private int selectMaterial_;

    private int[] materialList_;

    private const int POINT_MONEY = 0;

    private const int POINT_OPEN_COUNTRY = 1;

    private const int POINT_DEFEAT_ENEMY = 2;

    private const int POINT_CUSTOMERS = 3;

    private const int POINT_TOTAL1 = 4;

    private const int POINT_COMMODITYS = 5;

    private const int POINT_RESEARCH = 6;

    private const int POINT_TOTAL2 = 7;

    private const int POINT_END = 8;

    private string[] edItems_;

    private long[] edPoints_;

    private long[] edEffectPoints_;

    private static readonly int[] POINT_ADD = new int[] 
    {
        1,
        10,
        30,
        1,
        0,
        1,
        1,
        0
    };

    /// <summary>
    /// Multiplier per POINT_ row, applied in Init before the totals. Every entry is 1, so the
    /// points stay as counted.
    /// </summary>
    private static readonly int[] POINT_MUL = new int[] 
    {
        1,
        1,
        1,
        1,
        1,
        1,
        1,
        1
    };

    private static readonly string[] POINT_STR = new string[] 
    {
        "[Money]", 
        "[Open Country]", 
        "[Eradication of Illegal Ships]", 
        "[Profit]", 
        "[Total]", 
        "[Products]", 
        "[Mineral Resources]", 
        "[Total]"
    };

    private static readonly int[] POINT_PAGE = new int[] 
    {
        8,
        1
    };

    /// <summary>
    /// Rows per clear-score page: page 0 shows rows 0 to 5, and page 1 shows up to three more, cut
    /// off at POINT_END.
    /// </summary>
    private static readonly int[] POINT_LINES = new int[] 
    {
        6,
        3
    };

    /// <summary>
    /// Index of the country a tour goes to, read by StartTour.
    /// </summary>
    public int result_;

	private bool menuIn_;

	private int menuInSelect_;
	
	private bool menuPlantFlg_;

	private const int CSORT_DEMAND = 0;

	private const int CSORT_MATERIAL = 1;

	private const int CSORT_PRICE = 2;

	private const int CSORT_END = 3;

	/// <summary>
	/// Commodity slot that the commodity list edits.
	/// </summary>
	private int commoditySlot_;

	/// <summary>
	/// One of the CSORT_ orders; UpdateCommodityList sorts by it.
	/// </summary>
	private int commoditySort_;

	private int[] commodityList_;

	/// <summary>
	/// AppData.softLabels_ indices naming each CSORT_ order. Draw of the commodity list shows the
	/// one at commoditySort_.
	/// </summary>
	private static readonly int[] CSORTSOFT = new int[] { 8, 9, 10 };

	private int[] tourList_;

	private int[] researchList_;

	private int[] enterpriseList_;

	private bool inputMode_;

	private int inputFig_;

	public long touchInvalidTime_;

	public int wait_;

	public int autoImport_;

	public int autoImportMin_;

	public int autoImportNum_;
	
	public bool autoTour_;

	public int autoCountry_;
	
	/// <summary>
	/// type_ stays 0, TYPE_TALK, until a Make method sets it; untilActiveHide_ keeps the new form
	/// from drawing.
	/// </summary>
	public SubForm() : base(4)
	{
		untilActiveHide_ = true;
	}

	public SubForm(int type) : base(4)
	{
		type_ = type;
		select_ = 0;
		untilActiveHide_ = true;
	}

	/// <summary>
	/// x_ and y_ offset the menus and lists in Draw.
	/// </summary>
	public SubForm(int type, int x, int y) : base(4)
	{
		type_ = type;
		x_ = x;
		y_ = y;
		select_ = 0;
		untilActiveHide_ = true;
	}

	public override string ToString()
	{
		return "SubForm:" + type_;
	}

	/// <summary>
	/// Lays out the text in a 173 by 38 box at (33, 105) and splits buttons at tabs. It resets
	/// select_ to 0, so any default choice must be set afterwards.
	/// </summary>
	public void  InitDialog(string text, string buttons)
	{
		x_ = 0;
		y_ = 0;
		select_ = 0;
		textLay_ = new TextLayout();
		textLay_SetPos(33, 105);
		textLay_.SetSize(173, 38);
		textLay_.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
		textLay_.SetLineSpace(6);
		// Text with no line break is drawn 9 pixels lower; the position set just above is the one
		// shifted.
		if (text.IndexOf("<br>") == - 1 && text.IndexOf("\n") == - 1)
		{
			text_y_ += 9;
		}
		textLay_.SetText("<po=c>" + text);
		textLay_.Flush();
		// An empty buttons string becomes one default button label.
		if (StringEx.Length(buttons) == 0)
		{
			buttons = LT("了解");
		}
		selectButtons_ = StringUtil.Split(buttons, "\t");
	}

	public static SubForm MakeDialog(string text, string buttons)
	{
		SubForm f = new SubForm();
		f.type_ = TYPE_DIALOG;
		f.InitDialog(text, buttons);
		return f;
	}

	public static SubForm MakeDialog(string text)
	{
		return MakeDialog(text, string.Empty);
	}

	/// <summary>
	/// select_ is set after MakeDialog because InitDialog resets it to 0.
	/// </summary>
	public static SubForm MakeDialog(string text, string buttons, int defaultSelect)
	{
		SubForm dialog = MakeDialog(text, buttons);
		dialog.select_ = defaultSelect;
		return dialog;
	}

	/// <summary>
	/// A two-button dialog whose type is switched after InitDialog. Init and Draw then treat it as
	/// TYPE_NO_MYMENU, which draws like a dialog.
	/// </summary>
	public static SubForm MakeNoMymenu(string text)
	{
		SubForm dialog = MakeDialog(text, LT("是\t否"));
		dialog.type_ = TYPE_NO_MYMENU;
		return dialog;
	}

	/// <summary>
	/// Fills &lt;0&gt;, &lt;1&gt;, ... in talk message msgId with the tab-separated args. It then
	/// reads the first tab field as the speaker's index and the rest as pages: "3\tHi
	/// &lt;0&gt;\tBye" with arg "Ann" gives character 3 and the pages "Hi Ann" and "Bye". The
	/// message needs at least one page after the index, since page 0 is laid out at once. Setting
	/// name_ here makes Init skip its own speaker lookup.
	/// </summary>
	public static SubForm MakeTalkForm(int msgId, string arg)
	{
		AppData app = AppData.GetInstance();
		string[] args = StringUtil.Split(arg, "\t");
		string text = AppData.TALK_MESSAGE[msgId];
		for(int i = 0 ; i < args.Length ; i ++)
		{
			text = StringUtil.Replace(text, "<" + i + ">", args[i]);
		}
		string[] list = StringUtil.Split(text, "\t");
		game.Character tgt = app.characters_[JInteger.ParseInt(list[0])];
		SubForm form = new SubForm();
		form.type_ = TYPE_TALK;
		form.x_ = 0;
		form.y_ = 0;
		form.select_ = 0;
		form.name_ = tgt.name_;
		form.humanResId_ = tgt.resourceId_;
		form.textAry_ = new string[list.Length - 1];
		JSystem.Arraycopy(list, 1, form.textAry_, 0, list.Length - 1);
		form.textIdx_ = 0;
		form.textLay_ = new TextLayout();
		form.textLay_SetPos(31, 90);
		form.textLay_.SetSize(182, 60);
		form.textLay_.SetSpeed(3000);
		form.textLay_.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
		form.textLay_.SetLineSpace(4);
		form.textLay_.SetText(form.textAry_[form.textIdx_]);
		return form;
	}
	
	/// <summary>
	/// This overload takes the text directly and records the speaker by index instead of name and
	/// resource. nextIndex_ starts at -1, and the text is split in pages at its tabs; the layout
	/// starts with the first page.
	/// </summary>
	public static SubForm MakeTalkForm(int characterIndex, string text, string arg)
	{
		AppData app = AppData.GetInstance();
		// A null arg leaves the text as given.
		if(arg != null)
		{
			text = StringUtil.Replace(text, arg);
		}
		SubForm form = new SubForm();
		form.talkArg_ = arg;
		form.type_ = TYPE_TALK;
		form.x_ = 0;
		form.y_ = 0;
		form.select_ = 0;
		form.humanCharaIndex_ = characterIndex;
		form.nextIndex_ = - 1;
		form.textAry_ = StringUtil.Split(text, "\t");
		form.textIdx_ = 0;
		// No position is set here. Init sees name_ null, fills in the speaker and places the text
		// at (10, 180).
		form.textLay_ = new TextLayout();
		form.textLay_.SetSize(221, 86);
		form.textLay_.SetSpeed(3000);
		form.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
		form.textLay_.SetLineSpace(4);
		form.textLay_.SetText(form.textAry_[0]);
		if(Config.DEBUG)
		{
			form.textLay_.SetTextCheckSize(-1);
		}
		return form;
	}
	
	/// <summary>
	/// Fills the &lt;i&gt; placeholders from the tab-separated args first, then splits the text at
	/// tabs into pages of the form "id,text". For example, "0,A\nB\t1,C" gives ids {0, 1} and texts
	/// {{A, B}, {C}}. Each id selects an event resource, so it must be 0 or 1.
	/// </summary>
	public static SubForm MakeEvent(string eventText, string arg)
	{
		string[] events = StringUtil.Split(eventText, "\t");
		string[] args = StringUtil.Split(arg, "\t");
		for(int i = 0 ; i < args.Length ; i ++)
		{
			eventText = StringUtil.Replace(eventText, "<" + i + ">", args[i]);
		}
		events = StringUtil.Split(eventText, "\t");
		SubForm form = new SubForm();
		form.eventIds_ = new int[events.Length];
		form.eventTexts_ = new string[events.Length][];
		for(int idx = 0; idx < events.Length; idx ++)
		{
			string[] list = StringUtil.Split(events[idx], ",", false, false, false);
			form.eventIds_[idx] = JInteger.ParseInt(list[0]);
			form.eventTexts_[idx] = StringUtil.Split(list[1], "\n", false);
		}
		form.type_ = TYPE_EVENT;
		form.x_ = 0;
		form.y_ = 0;
		form.select_ = 0;
		form.eventAnim_ = new int[4];
		return form;
	}

	/// <summary>
	/// Fills in the placeholders of news text id, lays the text out on a paper 146 pixels wide and
	/// counts how many pages it takes. The news title becomes name_.
	/// </summary>
	public static SubForm MakeNews(int id, string arg)
	{
		AppData app = AppData.GetInstance();
		var args = StringUtil.Split(arg, "\t");
		var text = app.newsTexts_[id];
		for(int i = 0 ; i < args.Length ; i ++)
		{
			text = StringUtil.Replace(text, "<" + i + ">", args[i]);
		}
		SubForm form = new SubForm();
		form.type_ = TYPE_NEWS;
		form.x_ = 0;
		form.y_ = 0;
		form.select_ = 0;
		form.textLay_ = new TextLayout(false, true);
		var paperWidth = 146;
		var paperHeight = 106;
		var lineSpace = 6;
		// Thai text gets 2 more pixels of paper and counts 7 lines per page in the page sum below.
		if (Language.GetLanguageCode() == "th") {
			paperHeight += 2;
			lineSpace = 7;
		}
		form.textLay_SetPos(47, 85);
		form.textLay_.SetSize(paperWidth, paperHeight);
		form.textLay_.SetColor(Graphics.GetColorOfRGB(0, 0, 60));
		form.textLay_.SetLineSpace(6);
		form.textLay_.SetText(text);
		form.textLay_.Flush();
		form.page_ = 0;
		form.name_ = app.newsTitles_[id];
		// The line count is (height + 6) / line step, rounded up to whole pages of lineSpace
		// lines. Height 130 with a step of 16 gives 136 / 16 = 8 lines and (8 + 5) / 6 = 2 pages.
		form.pagesNum_ = ((form.textLay_.GetHeight() + 6) / form.textLay_.GetLineStep() + (lineSpace - 1)) / lineSpace;
		return form;
	}

	// "NEW" on the research and ship lists until the player leaves them; whoever adds entries to those
	// lists sets its type's entry again.
	public static bool[] newIcons_ = Enumerable.Repeat(true, TYPE_AUTO_TOUR + 1).ToArray();

	/// <summary>
	/// Number of chips for each facility model in upkeepList_[0].
	/// </summary>
	private int[] upkeepNums_;

	/// <summary>
	/// Indexed by ship type_ and state_ in Draw and ShipText, so those must stay within 0..2 and
	/// 0..7.
	/// </summary>
	private static readonly string[] SHIP_KIND_STR = { "货船", "旅客船", "战斗舰" };

	private static readonly string[] SHIP_STATE_STR = { "待机中", "港内移动", "", "离港中", "在母港", "航行中", "访问中", "" };

	/// <summary>
	/// Must run after the fields its type reads have been set, such as item_, country_, ship_,
	/// sellShips_, stocks_, build_, enterpriseList_ or commoditySlot_. It fixes the soft labels
	/// from softLabels_[type_] and derives the state that Draw uses.
	/// </summary>
	public override bool Init()
	{
		base.Init();
		int[] softs = softLabels_[type_];
		SetSoftLabel(AppData.softLabels_[softs[0]], AppData.softLabels_[softs[1]], null, null);
		se_ = -1;
		Item[] items = apdat_.items_;
		// Slots of country 0. This is null before countries exist, so the types that read slots
		// need the countries loaded.
		Ship[] slots = apdat_.countries_ == null ? null : apdat_.countries_[0].shipSlot_;
		switch (type_)
		{
			case TYPE_TALK:
				if (name_ == null)
				{
					// The three-argument form names its speaker by index.
					game.Character chara = apdat_.characters_[humanCharaIndex_];
					name_ = chara.name_;
					humanResId_ = chara.resourceId_;
					textLay_SetPos(10, 180);
				}
				break;
			case TYPE_MAIN_MENU:
				// materialList_ keeps the found items among ids 0 to 4.
				materialList_ = Enumerable.Range(0, 5).Where(i => apdat_.findItems_[i]).ToArray();
				// Snapshot of each item's current demand; Demand then returns it in place of a
				// live lookup.
				planPlantNowDemand_ = Enumerable.Range(0, items.Length).Select(QuarterDemand).ToArray();
				planPlantAvgDemand_ = new java.util.Vector();
				foreach (Item item in items)
				{
					// Integer mean of the demand table, 0 for an empty one: {10, 20, 35} gives 65
					// / 3 = 21.
					planPlantAvgDemand_.AddElement(new JInteger(item.demand_.Length == 0 ? 0 : item.demand_.Sum() / item.demand_.Length));
				}
				// Plant needs at least one commodity slot in save_.ints[13]; Material needs at
				// least one found material.
				menus_ = new int[][] { M(MENU_BUILD), M(MENU_INFO), M(MENU_PLANT, apdat_.save_.ints[13] > 0), M(MENU_MATERIAL, materialList_.Length > 0), M(MENU_SYSTEM) };
				break;
			case TYPE_SYSTEM_MENU:
				menus_ = new int[][] { M(MENU_SAVE), M(MENU_CONFIG), M(MENU_TUTORIAL), M(MENU_RANKING), M(MENU_EXIT) };
				break;
			case TYPE_MAP_MENU:
			{
				int[] sel = apdat_.GetSelectMapObject();
				// sel[0] == 1 marks a selected enemy, which is offered only battle.
				if (sel != null && sel[0] == 1)
				{
					menus_ = new int[][] { M(MENU_BATTLE) };
					break;
				}
				// A country_ set by the caller wins over the map selection; without one, sel must
				// be non-null.
				country_ = country_ ?? apdat_.countries_[sel[1]];
				// Country id 0 never counts as open, as in the tour list and the clear score. A
				// country whose product_ lacks 100 gets only Tour and Trade.
				bool open = country_.id_ != 0 && country_.isOpenedRoute_;
				// Materials are offered only by a country that sells one.
				menus_ = new int[][] { M(MENU_IMPORT), M(MENU_TOUR, open), M(MENU_TRADE, open) }.Skip(country_.product_.Contains(100) ? 0 : 1).ToArray();
				break;
			}
			case TYPE_SHIP_MENU:
				// Only passenger ships are offered a tour.
				menus_ = ship_.IsPassengerShip() ? new int[][] { M(MENU_DESTROY), M(MENU_TOUR) } : new int[][] { M(MENU_DESTROY) };
				break;
			case TYPE_BUILD_SELECT:
				// Update reads buildList_[category][i] as {table, id}: the declared ids of each category in
				// order, those its table holds, and after the facilities the demolition entry {-1, -1}.
				buildList_ = buildList_.Select((subs, cat) => subs.SelectMany(ids => ids)
					.Where(id => id < (cat == BCATEGORY_FACILITY ? apdat_.chipModels_.Length : apdat_.terminals_.Length))
					.Select(id => new int[] { cat, id }).Concat(cat == BCATEGORY_FACILITY ? new int[][] { new int[] { -1, -1 } } : new int[0][]).ToArray()).ToArray();
				// Five rows of two cells show at once. scrollMaximum_ is the last row index: 21
				// entries make (21 + 1) / 2 - 1 = 10.
				showNum_ = 5;
				scrollMaximum_ = (buildList_[buildCategory_].Length + 1) / 2 - 1;
				break;
			case TYPE_BUY_MATERIAL:
				importMaterialMax_ = new int[5];
				for (int i = 0; i < importMaterialMax_.Length; i++)
				{
					int price = apdat_.countries_[apdat_.materialCountry_[i]].GetBuyPrice(i);
					// Capped at 9999 minus the amount in transit, and at what the money buys: 1000
					// G at 30 G each allows 33. A price of 0 leaves only the 9999 cap.
					long max = System.Math.Min(9999 - GetTransportMaterialNum(i), price > 0 ? apdat_.save_.lngs[0] / price : 9999);
					// Never below 1, so the clamp range below is never empty.
					importMaterialMax_[i] = (int)System.Math.Max(1, max);
				}
				// The amount starts from the value kept per material in save_.ints[15..19], held
				// between 1 and the max.
				value1_ = AppData.Clamp(apdat_.save_.ints[15 + item_.id_], 1, importMaterialMax_[item_.id_]);
				break;
			case TYPE_SALE_MATERIAL:
				// The amount starts from the value kept per material in save_.ints[20..24], held
				// between 1 and the stock.
				value1_ = AppData.Clamp(apdat_.save_.ints[20 + item_.id_], 1, apdat_.GetStock(item_.id_));
				break;
			case TYPE_EVENT:
				SetEvent(page_);
				break;
			case TYPE_BUY_SHIP:
				// One page per ship on sale. sellShips_ needs at least one entry, since entry 0's
				// text is laid out.
				pagesNum_ = sellShips_.Length;
				page_ = 0;
				NewLayout(40, 150, 160, 50, apdat_.shipModels_[sellShips_[0]].explain_);
				break;
			case TYPE_UPKEEP_LIST:
			{
				// Groups the port chips that cost upkeep by model id, ascending. Three chips of a
				// model with upkeep 50 give one row "×3" and add 150 to the facility total.
				var models = apdat_.port_.chips_.SelectMany(row => row).Where(c => c.GetModel() != null && c.GetModel().upkeep_ > 0)
					.GroupBy(c => c.modelId_).OrderBy(gr => gr.Key).ToArray();
				int[] ships = Enumerable.Range(0, slots.Length).Where(i => slots[i] != null).ToArray();
				upkeepList_ = new int[][] { models.Select(gr => gr.Key).ToArray(), ships };
				upkeepNums_ = models.Select(gr => gr.Count()).ToArray();
				upkeepCost_ = new int[] { models.Sum(gr => gr.Count() * apdat_.chipModels_[gr.Key].upkeep_), ships.Sum(i => slots[i].upkeep_) };
				break;
			}
			case TYPE_STOCK_LIST:
				// The building info form hands the stock over in stocks_ (one entry per item); the list holds the items in stock.
				stocks_ = stocks_ ?? new int[0];
				// Stocks {0, 4, 0, 2} give the list {1, 3} and the counts {4, 2}.
				stockList_ = Enumerable.Range(0, stocks_.Length).Where(i => stocks_[i] > 0).ToArray();
				stockNum_ = stockList_.Select(i => stocks_[i]).ToArray();
				break;
			case TYPE_MANUAL:
				page_ = 0;
				NewLayout(10, 24, 220, 240, apdat_.manualTexts_[0]);
				break;
			case TYPE_BUILD_INFO:
			{
				ChipModel model = build_.GetModel();
				string text = model.name_ + "\n" + LT("维持费 <0>G", "" + model.upkeep_);
				// Stock lines are added only for stores. A material store shows the global
				// material stock; other stores show their own.
				if (model.IsCommodityStore() || model.IsGarbageBox() || model.IsMaterialStore())
				{
					int[] stocks = model.IsMaterialStore() ? apdat_.materialStocks_ : build_.GetStocks();
					text += "\n" + LT("库存 <0>个", "" + stocks.Sum()) + "\n" + LT("按B查看库存");
				}
				NewLayout(20, 60, 200, 80, text);
				break;
			}
			case TYPE_SAVE:
				saveState_ = 0;
				NewLayout(33, 105, 173, 38, LT("<po=c>保存中…"));
				break;
			case TYPE_WAIT:
				// A wait that is not positive becomes 30.
				value1_ = value1_ > 0 ? value1_ : 30;
				break;
			case TYPE_CLEARPOINT:
				// Counts each score row; rows 4 and 7 stay 0 until the totals are set below.
				edPoints_ = new long[POINT_END];
				edPoints_[POINT_MONEY] = apdat_.save_.lngs[0];
				edPoints_[POINT_OPEN_COUNTRY] = apdat_.countries_.Count(c => c.id_ != 0 && c.isOpenedRoute_);
				edPoints_[POINT_DEFEAT_ENEMY] = apdat_.enemies_.Count(e => !e.exist_);
				edPoints_[POINT_CUSTOMERS] = apdat_.humans_.Size();
				edPoints_[POINT_COMMODITYS] = items.Count(it => it.type_ != 1 && apdat_.findItems_[it.id_]);
				edPoints_[POINT_RESEARCH] = items.Count(it => apdat_.researchItems_[it.id_] && apdat_.findItems_[it.id_]);
				for (int i = 0; i < POINT_END; i++)
				{
					edPoints_[i] *= POINT_MUL[i];
				}
				// Total1 sums rows 0 to 3: 5000 money, 3 countries, 2 enemies and 10 customers
				// give 5015. With 4 products and 2 researched items, Total2 is 5021.
				edPoints_[POINT_TOTAL1] = edPoints_.Take(POINT_TOTAL1).Sum();
				edPoints_[POINT_TOTAL2] = edPoints_[POINT_TOTAL1] + edPoints_[POINT_COMMODITYS] + edPoints_[POINT_RESEARCH];
				// Starts at zero; Draw shows these values, not edPoints_.
				edEffectPoints_ = new long[POINT_END];
				edItems_ = POINT_STR.Select(s => LT(s)).ToArray();
				page_ = 0;
				select_ = 0;
				break;
			case TYPE_COMMODITY_SELECT:
				UpdateCommodityList();
				// Starts on the slot's current commodity, or on the first row when that commodity
				// is not in the list.
				select_ = System.Math.Max(0, System.Array.IndexOf(commodityList_, apdat_.commoditySlot_[commoditySlot_][0]));
				break;
			case TYPE_TOUR_SELECT:
				tourList_ = apdat_.countries_.Where(c => c.id_ != 0 && c.isOpenedRoute_).Select(c => c.id_).ToArray();
				break;
			case TYPE_RESEARCH_SELECT:
				// Research items not yet found; an empty list leaves the text blank.
				researchList_ = Enumerable.Range(0, items.Length).Where(i => apdat_.researchItems_[i] && !apdat_.findItems_[i]).ToArray();
				NewLayout(39, 150, 159, 38, researchList_.Length == 0 ? "" : items[researchList_[0]].explain_);
				break;
			case TYPE_TRADE:
				// Explanation of slot 0's enterprise, which the trade form's first button shows.
				NewLayout(39, 150, 159, 38, apdat_.enterprise_[GetEnterprise(0)].explain_);
				break;
			case TYPE_ENTERPRISE:
				// enterpriseList_ needs at least one entry before Init, as the first explanation
				// is laid out.
				NewLayout(39, y_ + 60, 159, 38, apdat_.enterprise_[enterpriseList_[0]].explain_);
				break;
			case TYPE_SHIP:
				shipList_ = Enumerable.Range(0, slots.Length).Where(i => slots[i] != null).ToArray();
				// Opens on ship_'s page, or on the first page when ship_ is not among the slots.
				page_ = System.Math.Max(0, System.Array.FindIndex(shipList_, i => slots[i] == ship_));
				break;
			case TYPE_SAVE_MENU:
				menus_ = new int[][] { M(MENU_CONTINUE), M(MENU_NEWGAME), M(MENU_DELETE) };
				break;
			case TYPE_PORT_MENU:
				menus_ = new int[][] { M(MENU_PORT), M(MENU_SHIP), M(MENU_RESEARCH) };
				break;
		}
		return true;
	}

	/// <summary>
	/// One menus_ entry: {menu id, MENUSTATE_ENABLE or MENUSTATE_DISABLE}.
	/// </summary>
	private static int[] M(int menu, bool enable = true)
	{
		return new int[] { menu, enable ? MENUSTATE_ENABLE : MENUSTATE_DISABLE };
	}

	/// <summary>
	/// Replaces textLay_ with black text in a width by height box with line space 4. Draw places it
	/// at (x, y) through text_x_ and text_y_.
	/// </summary>
	private void NewLayout(int x, int y, int width, int height, string text)
	{
		textLay_ = new TextLayout();
		textLay_SetPos(x, y);
		textLay_.SetSize(width, height);
		textLay_.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
		textLay_.SetLineSpace(4);
		textLay_.SetText(text);
		textLay_.Flush();
	}

	// The demand of the current quarter of the year.
	private int QuarterDemand(int id)
	{
		int[] demand = apdat_.items_[id].demand_;
		// Splits the year into demand.Length equal parts by taking the day of the year times the
		// count, over DAYS_PER_YEAR. A day halfway through the year picks entry 2 of 4, and the
		// last day picks the last entry.
		return demand.Length == 0 ? 0 : demand[apdat_.save_.ints[0] % GameForm.DAYS_PER_YEAR * demand.Length / GameForm.DAYS_PER_YEAR];
	}

	/// <summary>
	/// Uses the main menu's snapshot when this form has one, and the live table otherwise.
	/// </summary>
	private int Demand(int id)
	{
		return planPlantNowDemand_ != null ? planPlantNowDemand_[id] : QuarterDemand(id);
	}

	/// <summary>
	/// Called once per frame by a menu form. Up and down wrap around, and B returns {menu id,
	/// index} for an enabled entry. null means nothing was chosen, and in that case the back label
	/// pops the form.
	/// </summary>
	public int[] FrameMenu()
	{
		int n = menus_.Length;
		// Adding n before the modulo keeps the result positive: up from 0 with five entries gives
		// 4.
		if (canvas_.CheckKeyRepeat(Canvas.KEY_UP)) { select_ = (select_ - 1 + n) % n; }
		if (canvas_.CheckKeyRepeat(Canvas.KEY_DOWN)) { select_ = (select_ + 1) % n; }
		// B on a disabled entry is ignored, so the frame goes on to the back check.
		if (canvas_.CheckKeyPulse(Canvas.KEY_B) && menus_[select_][1] == MENUSTATE_ENABLE)
		{
			return new int[] { menus_[select_][0], select_ };
		}
		// The save menu answers its back label itself.
		if (type_ != TYPE_SAVE_MENU && apdat_.IsPushSoftLabel(3))
		{
			formMan_.Pop();
		}
		return null;
	}

	// The menu forms under this one close, and this one too when it is a menu; the build grid stays on top
	// for its caller's Pop.
	public void RemoveAllMenuForms()
	{
		// Form second from the top; the loop stops at the first one that is not a SubForm.
		bririlin.unity.form.FormBase below;
		while ((below = formMan_.GetForm(formMan_.Count() - 2)) is SubForm)
		{
			formMan_.RemoveForm(below);
		}
		if (menus_ != null)
		{
			formMan_.Pop();
		}
	}

	/// <summary>
	/// Records where Draw places textLay_; the layout object itself is not changed.
	/// </summary>
	public void textLay_SetPos(int x, int y)
	{
		text_x_ = x;
		text_y_ = y;
	}

	/// <summary>
	/// Takes the price times the amount from the money in save_.lngs[0], multiplying in long.
	/// </summary>
	public void BuyItem(Country country, int id, int num)
	{
		apdat_.save_.lngs[0] -= (long)country.GetBuyPrice(id) * num;
		// The order is in transit until the voyage, which is not written, delivers it.
		country.purchaseNums_[id] += num;
	}

	/// <summary>
	/// Shows event page page. Each event id's resource is filled once and then kept.
	/// </summary>
	public void SetEvent(int page)
	{
		page_ = page;
		// The pictures of an event are the RESHAPPY_ layers of the common resource.
		resEvents_ = resEvents_ ?? new ResourceManager[EVENT_END];
		resEvents_[eventIds_[page]] = resEvents_[eventIds_[page]] ?? apdat_.resCom_;
	}

	/// <summary>
	/// Amount of material id on order, summed over all countries.
	/// </summary>
	public int GetTransportMaterialNum(int id)
	{
		return apdat_.countries_.Sum(c => c.purchaseNums_[id]);
	}

	/// <summary>
	/// Replaces the slot's commodity with id, in state 1. An old value of -1 marks an empty slot,
	/// and then no stock is cleared.
	/// </summary>
	public void ChangeCommoditySlot(int slot, int id)
	{
		int old = apdat_.commoditySlot_[slot][0];
		if (old != -1)
		{
			// A commodity's stock lies in the stores of the port.
			foreach (MapChip chip in apdat_.port_.chips_.SelectMany(row => row).Where(c => c.stocks_ != null))
			{
				chip.stocks_[old] = 0;
			}
		}
		apdat_.commoditySlot_[slot] = new int[] { id, 1 };
	}

	/// <summary>
	/// Lists the found items of types 0, 2 and 3 in the order commoditySort_ picks.
	/// </summary>
	public void UpdateCommodityList()
	{
		// For the material order, materials {0, 3, 0} sort with key 1, while {0, 0, 0} gives -1,
		// which the uint cast turns into the largest key.
		var found = apdat_.items_.Where(it => (it.type_ == 0 || it.type_ == 2 || it.type_ == 3) && apdat_.findItems_[it.id_]);
		// OrderBy is stable: equal keys keep the item order. Items made of no material sort last.
		var sorted = commoditySort_ == CSORT_DEMAND ? found.OrderByDescending(it => Demand(it.id_))
			: commoditySort_ == CSORT_MATERIAL ? found.OrderBy(it => (uint)System.Array.FindIndex(it.materials_, n => n > 0))
			: found.OrderByDescending(it => it.GetSalePrice());
		commodityList_ = sorted.Select(it => it.id_).ToArray();
	}

	/// <summary>
	/// Clears the NEW mark of a type for every form, since the flags are static.
	/// </summary>
	public void HideNewIcon(int type)
	{
		newIcons_[type] = false;
	}

	// The enterprise row of a slot: the row of its ship's kind and level, or the row of no kind for an
	// empty slot.
	public int GetEnterprise(int slot)
	{
		Ship ship = country_.shipSlot_[slot];
		Enterprise[] rows = apdat_.enterprise_;
		for (int i = 0; i < rows.Length; i++)
		{
			// An empty slot matches the first row with a negative type; a ship matches its type
			// and the slot's level. The first match wins, and 0 is returned when none matches.
			if (ship == null ? rows[i].type_ < 0 : rows[i].type_ == ship.type_ && rows[i].level_ == country_.enterpriseLevel_[slot])
			{
				return i;
			}
		}
		return 0;
	}

	// The ship menu hands its ship to the tour select, which starts the tour as the ship screen does.
	private bool StartTour()
	{
		// result_ holds the chosen country index. Tour mode 1 is what the ship screen shows as a
		// tour.
		ship_.moveReadyTerminalType_ = 1;
		ship_.tour_ = result_;
		ship_.tourMode_ = 1;
		ship_.visitLength_ = 1036800000;
		// This form closes before the notice is pushed, so the notice takes its place on the
		// stack.
		formMan_.Pop();
		return formMan_.Push(MakeDialog(LT("开始\n<0>观光的募集", apdat_.countries_[result_].name_)));
	}

	public override void Draw(Graphics g)
	{
		base.Draw(g);
		// A form shows from its first Update on, so one pushed above it in the same frame keeps it hidden.
		if (untilActiveHide_)
		{
			return;
		}
		Item[] items = apdat_.items_;
		Ship[] slots = apdat_.countries_ == null ? null : apdat_.countries_[0].shipSlot_;
		// Menus and lists start 12 pixels right of and 28 below the form position.
		int x = x_ + 12, y = y_ + 28;
		switch (type_)
		{
			case TYPE_TALK:
				// The speaker's name sits 18 pixels above the text.
				g.DrawString(name_, text_x_, text_y_ - 18);
				textLay_.Draw(g, text_x_, text_y_);
				// A speaker with resource id -1 gets sprite 6 left of the text.
				if (humanResId_ == -1)
				{
					apdat_.resCom_.seb[6].Draw(g, text_x_ - 24, text_y_, apdat_.resCom_.img);
				}
				// Sprite 8 appears at the box's lower right once the layout reports its end.
				if (textLay_.IsEnd())
				{
					apdat_.resCom_.seb[8].Draw(g, text_x_ + 180, text_y_ + 60, apdat_.resCom_.img);
				}
				break;
			case TYPE_DIALOG:
			case TYPE_NO_MYMENU:
				textLay_.Draw(g, text_x_, text_y_);
				for (int i = 0; i < selectButtons_.Length; i++)
				{
					// Buttons sit 64 pixels apart from x 40, with the selected one marked.
					g.DrawString(Cur(i == select_) + selectButtons_[i], 40 + i * 64, 150);
				}
				break;
			case TYPE_MAIN_MENU:
				DrawMenu(g, null);
				if (menuIn_ && menus_[select_][0] == MENU_PLANT)
				{
					// Only the slots the save allows are listed: 2 allowed of 4 slots shows two
					// rows. An empty slot (-1) shows the empty label.
					int n = System.Math.Min(apdat_.save_.ints[13], apdat_.commoditySlot_.Length);
					DrawList(g, apdat_.commoditySlot_.Take(n).Select(slot => slot[0] == -1 ? LT("（空）")
						: items[slot[0]].name_ + " " + apdat_.GetStock(slot[0]) + LT(slot[1] == 1 ? " 交易中" : " 停止")).ToArray(), menuInSelect_, 0, n, x_ + 100, y);
				}
				else if (menuIn_ && menus_[select_][0] == MENU_MATERIAL)
				{
					DrawList(g, materialList_.Select(i => items[i].name_ + " " + apdat_.GetStock(i)).ToArray(), menuInSelect_, 0, 5, x_ + 100, y);
				}
				break;
			case TYPE_SYSTEM_MENU:
			case TYPE_SAVE_MENU:
			case TYPE_PORT_MENU:
				DrawMenu(g, null);
				break;
			case TYPE_MAP_MENU:
			{
				int[] sel = apdat_.GetSelectMapObject();
				// The title follows Init's choice: an enemy's name for a selected enemy, otherwise
				// the country's name.
				DrawMenu(g, sel != null && sel[0] == 1 ? apdat_.enemies_[sel[1]].name_ : country_.name_);
				break;
			}
			case TYPE_SHIP_MENU:
				DrawMenu(g, ship_.name_);
				break;
			case TYPE_BUILD_SELECT:
			{
				// The grid opens over three draws; Update takes keys from then on.
				frame_ = System.Math.Min(frame_ + 1, 3);
				int[][] list = buildList_[buildCategory_];
				g.DrawString("◀" + LT(buildCategory_ == BCATEGORY_FACILITY ? "设施" : "码头") + "▶", 90, y_ + 24);
				// Index i of the flat list sits in column i % 2 and row i / 2. With scroll 1,
				// entry 5 is drawn at x 122, y y_ + 64.
				for (int i = scrollValue_ * 2; i < (scrollValue_ + showNum_) * 2; i++)
				{
					string cell = i >= list.Length ? "" : list[i][0] == -1 ? LT("拆除")
						: list[i][0] == 0 ? apdat_.chipModels_[list[i][1]].name_ + " " + AppData.CommaSeparate(apdat_.chipModels_[list[i][1]].price_) + "G"
						: apdat_.terminals_[list[i][1]].name_ + " " + AppData.CommaSeparate(apdat_.terminals_[list[i][1]].price_) + "G";
					// Cells past the end of the list stay blank but still draw the cursor when
					// selected.
					if (cell.Length > 0 || i == select_)
					{
						g.DrawString(Cur(i == select_) + cell, 4 + i % 2 * 118, y_ + 44 + (i / 2 - scrollValue_) * 20);
					}
				}
				// The down mark shows while the last shown row is above scrollMaximum_. With a max
				// of 10, scroll 5 shows it and scroll 6 does not.
				DrawScroll(g, scrollValue_ > 0, scrollValue_ + showNum_ <= scrollMaximum_, y_ + 44, showNum_);
				break;
			}
			case TYPE_BUY_MATERIAL:
			case TYPE_SALE_MATERIAL:
			{
				bool buy = type_ == TYPE_BUY_MATERIAL;
				long price = buy ? country_.GetBuyPrice(item_.id_) : item_.GetSalePrice();
				g.DrawString(item_.name_ + LT(buy ? " 进口" : " 出售") + " " + price + "G", x, y);
				// The upper bound is Init's import cap when buying, or the current stock when
				// selling.
				int max = buy ? importMaterialMax_[item_.id_] : apdat_.GetStock(item_.id_);
				g.DrawString(Cur(select_ == 0) + LT("数量") + " ◀" + value1_ + "▶ / " + max, x, y + 18);
				// The cost is price times value1_, computed in long.
				g.DrawString(LT(buy ? "费用" : "收入") + " " + AppData.CommaSeparate(price * value1_) + "G", x, y + 36);
				g.DrawString(Cur(select_ == 1) + LT(buy ? "下单" : "出售"), x, y + 54);
				break;
			}
			case TYPE_EVENT:
			{
				ResourceManager res = resEvents_[eventIds_[page_]];
				// The four layers, from background to worker, are all drawn at (0, 40).
				for (int layer = RESHAPPY_SEB_BG; layer <= RESHAPPY_SEB_WORKER; layer++)
				{
					res.seb[layer].Draw(g, 0, 40, res.img);
				}
				for (int i = 0; i < eventTexts_[page_].Length; i++)
				{
					g.DrawString(eventTexts_[page_][i], 16, 180 + i * 16);
				}
				apdat_.resCom_.seb[8].Draw(g, 220, 240, apdat_.resCom_.img);
				break;
			}
			case TYPE_SHIP_SELECT:
				DrawList(g, shipList_.Select(i => ShipText(slots[i])).ToArray(), select_, scrollValue_, SHOW_SHIP_H, x, y);
				break;
			case TYPE_BUY_SHIP:
			{
				Ship model = apdat_.shipModels_[sellShips_[page_]];
				// page_ counts from 0 but is shown from 1.
				g.DrawString("◀ " + (page_ + 1) + "/" + pagesNum_ + " ▶", 90, 30);
				g.DrawString(model.name_ + " " + LT(SHIP_KIND_STR[model.type_]), 40, 60);
				g.DrawString(LT("价格") + " " + AppData.CommaSeparate(model.price_) + "G  " + LT("维持费") + " " + model.upkeep_ + "G", 40, 80);
				textLay_.Draw(g, text_x_, text_y_);
				break;
			}
			case TYPE_UPKEEP_LIST:
			{
				bool facility = upkeepCategory_ == UPKEEP_FACILITY;
				string[] rows = facility
					? upkeepList_[UPKEEP_FACILITY].Select((id, i) => apdat_.chipModels_[id].name_ + " ×" + upkeepNums_[i] + " "
						+ upkeepNums_[i] * apdat_.chipModels_[id].upkeep_ + "G").ToArray()
					: upkeepList_[UPKEEP_SHIP].Select(i => slots[i].name_ + " " + slots[i].upkeep_ + "G").ToArray();
				g.DrawString("◀" + LT(facility ? "设施" : "船舶") + "▶", 90, y_ + 8);
				// sel -1 draws no cursor; the total sits under the six rows.
				DrawList(g, rows, -1, scrollValue_, SHOW_UPKEEP_H, x, y);
				g.DrawString(LT("合计") + " " + AppData.CommaSeparate(upkeepCost_[upkeepCategory_]) + "G", x, y + SHOW_UPKEEP_H * 18 + 4);
				break;
			}
			case TYPE_STOCK_LIST:
				g.DrawString(LT("库存"), x, y_ + 8);
				DrawList(g, stockList_.Select((id, i) => items[id].name_ + " " + stockNum_[i] + LT("个")).ToArray(), select_, scrollValue_, SHOW_STOCK_H, x, y);
				break;
			case TYPE_CONFIG:
			{
				// Values come from the system save: the key style is shown 1-based, BGM mode 0
				// shows as on, then come the two volumes.
				int[] v = { apdat_.sysSave_.ints[15], apdat_.sysSave_.ints[3], apdat_.sysSave_.ints[4], apdat_.sysSave_.ints[5] };
				string[] rows = { LT("键盘形式") + " ◀" + (v[0] + 1) + "▶", LT("BGM模式") + " ◀" + LT(v[1] == 0 ? "开" : "关") + "▶",
					LT("BGM音量") + " ◀" + v[2] + "▶", LT("SE音量") + " ◀" + v[3] + "▶" };
				DrawList(g, rows, select_, 0, rows.Length, x, y);
				break;
			}
			case TYPE_BUILD_INFO:
			case TYPE_SAVE:
				textLay_.Draw(g, text_x_, text_y_);
				break;
			case TYPE_MANUAL:
				textLay_.Draw(g, text_x_, text_y_);
				g.DrawString((page_ + 1) + "/" + apdat_.manualTexts_.Length, 200, 8);
				break;
			case TYPE_NEWS:
				g.DrawString(name_, text_x_, text_y_ - 20);
				// The paper shows one page of NEWS_LINES lines: the layout moves up by the pages before it.
				g.SetClip(text_x_, text_y_, 146, NEWS_LINES * textLay_.GetLineStep());
				// On page 1 with a step of 16, the layout is drawn 96 pixels higher, with the clip
				// 96 pixels tall.
				textLay_.Draw(g, text_x_, text_y_ - page_ * NEWS_LINES * textLay_.GetLineStep());
				g.ClearClip();
				g.DrawString((page_ + 1) + "/" + pagesNum_, 190, text_y_ + 110);
				break;
			case TYPE_MATERIAL:
			{
				Item item = items[materialList_[selectMaterial_]];
				Country country = apdat_.countries_[apdat_.materialCountry_[item.id_]];
				// materialConfig_ holds three ints per item, the on flag and then the two numbers
				// shown as a/b: item 2 uses entries 6, 7 and 8.
				int config = item.id_ * 3;
				g.DrawString("◀" + item.name_ + "▶", 90, y_ + 4);
				g.DrawString(LT("进口国") + " " + country.name_ + " " + country.GetBuyPrice(item.id_) + "G  " + LT("出售") + " " + item.GetSalePrice() + "G", x, y);
				g.DrawString(LT("库存") + " " + apdat_.GetStock(item.id_) + "  " + LT("运输中") + " " + GetTransportMaterialNum(item.id_), x, y + 18);
				int[] cfg = apdat_.materialConfig_;
				string auto = cfg[config] == 1 ? LT("开") + " " + cfg[config + 1] + "/" + cfg[config + 2] : LT("关");
				DrawList(g, new string[] { LT("自动进口") + " " + auto, LT("进口"), LT("出售") }, select_, 0, 3, x, y + 44);
				break;
			}
			case TYPE_WAIT:
				if (text_ != null)
				{
					g.DrawString(text_, x, y);
				}
				break;
			case TYPE_CLEARPOINT:
			{
				// Pages past the POINT_LINES table draw nothing.
				if (page_ >= POINT_LINES.Length)
				{
					break;
				}
				// Page p shows its POINT_LINES[p] lines after those of the pages before, up to the line counting now.
				int first = POINT_LINES.Take(page_).Sum();
				// Page 1 starts at row 6 and stops at row 7, the last before POINT_END; select_
				// caps how many rows have appeared.
				for (int i = first; i < first + POINT_LINES[page_] && i < POINT_END && i <= select_; i++)
				{
					g.DrawString(edItems_[i] + " " + AppData.CommaSeparate(edEffectPoints_[i]), 30, 60 + (i - first) * 24);
				}
				break;
			}
			case TYPE_COMMODITY_SELECT:
			{
				// ★ marks the slot's current commodity. The average follows after a slash only
				// when this form has planPlantAvgDemand_.
				int now = apdat_.commoditySlot_[commoditySlot_][0];
				g.DrawString(LT(AppData.softLabels_[CSORTSOFT[commoditySort_]]), x, y_ + 12);
				string[] rows = commodityList_.Select(id => (id == now ? "★" : "") + items[id].name_ + " " + items[id].GetSalePrice() + "G " + LT("需求") + " "
					+ Demand(id) + (planPlantAvgDemand_ == null ? "" : "/" + ((JInteger)planPlantAvgDemand_.ElementAt(id)).IntValue())).ToArray();
				DrawList(g, rows, select_, scrollValue_, SHOW_COMMODITY_H, x, y + 4);
				break;
			}
			case TYPE_TOUR_SELECT:
				// All open countries show at once, without scrolling.
				DrawList(g, tourList_.Select(i => apdat_.countries_[i].name_).ToArray(), select_, 0, tourList_.Length, x, y);
				break;
			case TYPE_RESEARCH_SELECT:
				DrawNew(g);
				DrawList(g, researchList_.Select(id => items[id].name_ + " " + AppData.CommaSeparate(items[id].researchFunds_) + "G").ToArray(),
					select_, scrollValue_, SHOW_RESEARCH_H, x, y + 4);
				textLay_.Draw(g, text_x_, text_y_);
				break;
			case TYPE_SHIP_SLOT:
				DrawNew(g);
				DrawList(g, slots.Select(s => s == null ? LT("（空）") : ShipText(s)).ToArray(), select_, scrollValue_, SHOW_SHIP_H, x, y + 4);
				break;
			case TYPE_PORT_INFO:
			{
				// Facilities count the chips whose model kind is not 0.
				int built = apdat_.port_.chips_.SelectMany(row => row).Count(c => c.GetModel() != null && c.GetModel().kind_ != 0);
				// save_.ints[5] holds the item under research, or -1 for none.
				int research = apdat_.save_.ints[5];
				g.DrawString(LT("港口信息"), x, y_ + 8);
				g.DrawString(LT("设施") + " " + built + "  " + LT("船舶") + " " + slots.Count(s => s != null), x, y);
				g.DrawString(LT("研究") + " " + (research == -1 ? LT("无") : items[research].name_ + " " + apdat_.GetResearchRatio() + "%"), x, y + 18);
				g.DrawString(Cur(select_ == 0) + LT("维持费列表"), x, y + 44);
				break;
			}
			case TYPE_TRADE:
				g.DrawString(country_.name_ + " " + LT("友好点数") + " " + country_.friendship_ + " P", x, y);
				for (int i = 0; i < country_.enterpriseLevel_.Length; i++)
				{
					// One button per enterprise slot, 72 pixels apart.
					g.DrawString(Cur(i == select_) + apdat_.enterprise_[GetEnterprise(i)].name_, x + i * 72, y + 24);
				}
				textLay_.Draw(g, text_x_, text_y_);
				break;
			case TYPE_ENTERPRISE:
				g.DrawString(LT("友好点数") + " " + country_.friendship_ + " P", x, y_ + 8);
				for (int i = 0; i < enterpriseList_.Length; i++)
				{
					Enterprise e = apdat_.enterprise_[enterpriseList_[i]];
					g.DrawString(Cur(i == select_) + e.name_ + " " + e.friendship_ + " P", x + i * 110, y);
				}
				textLay_.Draw(g, text_x_, text_y_);
				break;
			case TYPE_SHIP:
			{
				Ship ship = slots[shipList_[page_]];
				g.DrawString("◀ " + (page_ + 1) + "/" + shipList_.Length + " ▶", 90, y_ + 8);
				g.DrawString(ShipText(ship) + "  " + LT("耐久") + " " + ship.hp_ + "/" + ship.hpMax_, x, y);
				// Tour mode 1, as StartTour sets it, adds the tour country.
				if (ship.tourMode_ == 1)
				{
					g.DrawString(LT("观光地") + " " + apdat_.countries_[ship.tour_].name_, x, y + 18);
				}
				string[] buttons = { LT("自动") + " " + LT(ship.auto_ ? "开" : "关"), LT(ship.IsPassengerShip() ? "观光" : "巡视"), LT("放弃") };
				DrawList(g, buttons, select_, 0, buttons.Length, x, y + 44);
				break;
			}
			case TYPE_ENEMY_SELECT:
				apdat_.DrawMapMode(g);
				g.DrawString(LT("请选择要消灭的海盗"), x, y_ + 4);
				break;
			case TYPE_AUTO_IMPORT:
				g.DrawString(item_.name_ + " " + LT("自动进口"), x, y_ + 8);
				DrawList(g, new string[] { LT("方式") + " ◀" + LT(autoImport_ == 1 ? "自动" : "手动") + "▶", LT("最低库存") + " ◀" + autoImportMin_ + "▶",
					LT("进口数量") + " ◀" + autoImportNum_ + "▶", LT("决定") }, select_, 0, 4, x, y);
				break;
			case TYPE_AUTO_TOUR:
			{
				// Country 0 or an index out of range shows the undecided label.
				string country = autoCountry_ > 0 && autoCountry_ < apdat_.countries_.Length ? apdat_.countries_[autoCountry_].name_ : LT("未定");
				// Turning auto tour off hides the country row, so row 1 is the country when on and
				// the confirm button when off.
				string[] rows = autoTour_ ? new string[] { LT("自动观光") + " ◀" + LT("开") + "▶", LT("观光地") + " " + country, LT("决定") }
					: new string[] { LT("自动观光") + " ◀" + LT("关") + "▶", LT("决定") };
				DrawList(g, rows, select_, 0, rows.Length, x, y);
				break;
			}
		}
	}

	private static string Cur(bool on)
	{
		// A full-width blank stands where the marker would be.
		return on ? "▶" : "　";
	}

	private string ShipText(Ship ship)
	{
		// reservedDestroy_ adds a note after the state.
		return ship.name_ + " " + LT(SHIP_KIND_STR[ship.type_]) + " " + LT(SHIP_STATE_STR[ship.state_]) + (ship.reservedDestroy_ ? LT(" 预约放弃") : "");
	}

	// The entries of menus_ by MENU_STR, the selected one marked and the disabled ones noted.
	private void DrawMenu(Graphics g, string title)
	{
		if (title != null)
		{
			g.DrawString(title, x_ + 8, y_ + 4);
		}
		for (int i = 0; i < menus_.Length; i++)
		{
			// Entries are 19 pixels apart, starting at y_ + 24.
			g.DrawString(Cur(i == select_) + LT(MENU_STR[menus_[i][0]]) + (menus_[i][1] == MENUSTATE_ENABLE ? "" : LT("（不可）")), x_ + 8, y_ + 24 + i * 19);
		}
	}

	// Rows first .. first + show - 1 of a list, the selected one marked (sel -1: none) and marks for more rows.
	private void DrawList(Graphics g, string[] rows, int sel, int first, int show, int x, int y)
	{
		// Type 12 clamps its scroll to rows - 6, below 0 for a shorter list.
		first = System.Math.Max(first, 0);
		// An empty list shows a placeholder and no scroll marks.
		if (rows.Length == 0)
		{
			g.DrawString(LT("（无）"), x, y);
		}
		for (int i = first; i < rows.Length && i < first + show; i++)
		{
			if (i == sel)
			{
				// Sprite 1 sits 12 pixels left of the selected row.
				apdat_.resCom_.seb[1].Draw(g, x - 12, y + (i - first) * 18, apdat_.resCom_.img);
			}
			g.DrawString((sel < 0 ? "" : Cur(i == sel)) + rows[i], x, y + (i - first) * 18);
		}
		// ▼ shows only while rows remain past the last shown one: 8 rows from row 3 with 5 shown
		// gives 8 < 8, so no mark.
		DrawScroll(g, first > 0, first + show < rows.Length, y, show);
	}

	/// <summary>
	/// Marks are drawn at x 226: ▲ beside the first row, and ▼ beside the last of show rows spaced
	/// 18 apart.
	/// </summary>
	private void DrawScroll(Graphics g, bool up, bool down, int y, int show)
	{
		if (up)
		{
			g.DrawString("▲", 226, y);
		}
		if (down)
		{
			g.DrawString("▼", 226, y + (show - 1) * 18);
		}
	}

	private void DrawNew(Graphics g)
	{
		// The flag for type_ stays on until HideNewIcon clears it.
		if (newIcons_[type_])
		{
			g.DrawString("NEW", 200, y_ + 12);
		}
	}
}

}
