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
    /// The entries line up with the MENU_ constants by index, so keep both in the same order when
    /// adding a menu. The MENU_TOUR entry reads "[RESEAR]".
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

    private const int MENUSTATE_DISABLE = 0;

    private const int MENUSTATE_ENABLE = 1;

    private const int BCATEGORY_FACILITY = 0;

    private const int BCATEGORY_TERMINAL = 1;

    private const int BCATEGORY_END = 2;

    private int buildCategory_;

    /// <summary>
    /// This is indexed by build category (BCATEGORY_FACILITY, BCATEGORY_TERMINAL), then by
    /// sub-list. The numbers are item ids and their order is the order they are listed in.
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

    private int[] sellShips_;

    private int scrollMaximum_;

    private int scrollValue_;

    public bool untilActiveHide_;

    public static Rect MainMenuRect;

    private int select_;

    private int x_;

    private int y_;

    private int frame_;

    private int frame2_;

    private string name_;

    private TextLayout textLay_;

    private int text_x_;

    private int text_y_;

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

    /// <summary>
    /// Unlike the other SHOW_ heights, this one is not const, so it can change at run time.
    /// </summary>
    private int SHOW_SHIP_H = 2;

    private const int SHOW_STOCK_H = 3;

    private const int SHOW_UPKEEP_H = 6;

    private const int SHOW_COMMODITY_H = 5;

    private const int SHOW_RESEARCH_H = 4;

    private int[] planPlantList_;

    private java.util.Vector planPlantAvgDemand_;

    private int[] planPlantNowDemand_;

    private int planTotalUpkeep_;

    private int[] planPortMaterials_;

    private int[] planCountryMaterials_;

    public const int EVENT_HAPPY = 0;

    public const int EVENT_UNHAPPY = 1;

    public const int EVENT_END = 2;

    private int[] eventIds_;

    private int[] eventAnim_;

    private string[][] eventTexts_;

    private int se_;

    private const int RESHAPPY_SEB_BG = 0;

    private const int RESHAPPY_SEB_CHARA = 1;

    private const int RESHAPPY_SEB_CHIMPAN = 2;

    private const int RESHAPPY_SEB_WORKER = 3;

    private ResourceManager[] resEvents_;

    public int[] stocks_;

    private int[] stockList_;

    private int[] stockNum_;

    private const int UPKEEP_FACILITY = 0;

    private const int UPKEEP_SHIP = 1;

    private const int UPKEEP_END = 2;

    private int[][] upkeepList_;

    private int[] upkeepCost_;

    private int upkeepCategory_;

    public MapChip build_;

    public int buildFrame_;

    public int workerFrame_;

    public string[] nolinkedStore_;

    private int saveState_;

    /// <summary>
    /// The news layout is paged in groups of lines. MakeNews uses lineSpace for this, which starts
    /// at the same value.
    /// </summary>
    private const int NEWS_LINES = 6;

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

    /// <summary>
    /// POINT_ADD, POINT_MUL and POINT_STR are indexed by the POINT_ constants, and each holds
    /// POINT_END entries. Both total rows have an add value of 0.
    /// </summary>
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

    /// <summary>
    /// POINT_PAGE and POINT_LINES hold one entry per result page, read as a pair by index.
    /// </summary>
    private static readonly int[] POINT_PAGE = new int[] 
    {
        8,
        1
    };

    private static readonly int[] POINT_LINES = new int[] 
    {
        6,
        3
    };

    public int result_;

	private bool menuIn_;

	private int menuInSelect_;
	
	private bool menuPlantFlg_;

	private const int CSORT_DEMAND = 0;

	private const int CSORT_MATERIAL = 1;

	private const int CSORT_PRICE = 2;

	private const int CSORT_END = 3;

	private int commoditySlot_;

	private int commoditySort_;

	private int[] commodityList_;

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
	/// Every constructor passes 4 to MyFormBase and sets untilActiveHide_ to true.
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

	public void  InitDialog(string text, string buttons)
	{
		x_ = 0;
		y_ = 0;
		select_ = 0;
		textLay_ = new TextLayout();
		textLay_SetPos(TYPE_SAVE_MENU, 105);
		textLay_.SetSize((float)173, (float)38);
		textLay_.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
		textLay_.SetLineSpace(6);
		// A one-line message is moved down 9 pixels so it sits in the middle of the box. A "<br>"
		// tag or a newline counts as more than one line.
		if (text.IndexOf("<br>") == - 1 && text.IndexOf("\n") == - 1)
		{
			text_y_ += 9;
		}
		// "<po=c>" centres the message inside the layout.
		textLay_.SetText("<po=c>" + text);
		textLay_.Flush();
		// An empty button string falls back to a single default button, so selectButtons_ always
		// holds at least one entry.
		if (StringEx.Length(buttons) == 0)
		{
			buttons = LT("了解");
		}
		// Buttons are separated by tabs, and their order sets the values select_ indexes.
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
		SubForm f = MakeDialog(text, string.Empty);
		return f;
	}

	/// <summary>
	/// defaultSelect is not checked against the button count.
	/// </summary>
	public static SubForm MakeDialog(string text, string buttons, int defaultSelect)
	{
		SubForm dialog = MakeDialog(text, buttons);
		dialog.select_ = defaultSelect;
		return dialog;
	}

	/// <summary>
	/// This is a two-button yes/no dialog. It differs from TYPE_DIALOG only by its type value,
	/// which other code reads.
	/// </summary>
	public static SubForm MakeNoMymenu(string text)
	{
		SubForm dialog = MakeDialog(text, (LT("是\t否")));
		dialog.type_ = TYPE_NO_MYMENU;
		return dialog;
	}

	public static SubForm MakeTalkForm(int msgId, string arg)
	{
		AppData app = AppData.GetInstance();
		string[] args = StringUtil.Split(arg, "\t");
		string text = AppData.TALK_MESSAGE[msgId];
		for(int i = 0 ; i < args.Length ; i ++)
		{
			text = StringUtil.Replace(text, "<" + i + ">", args[i]);
		}
		// After the arguments are filled in, the first tab-separated field holds a character index
		// and each later field is one page of talk. At least one page must follow, because
		// textAry_[0] is shown right away.
		string[] list = StringUtil.Split(text, "\t");
		// The index must parse as an integer and fall within characters_, or this line throws.
		game.Character tgt = app.characters_[JInteger.ParseInt(list[0])];
		SubForm form = new SubForm();
		form.type_ = TYPE_TALK;
		form.x_ = 0;
		form.y_ = 0;
		form.select_ = 0;
		form.name_ = tgt.name_;
		form.humanResId_ = tgt.resourceId_;
		// The character field is dropped, so textAry_ only holds the text pages and textIdx_
		// counts from the first page.
		form.textAry_ = new string[list.Length - 1];
		JSystem.Arraycopy(list, 1, form.textAry_, 0, list.Length - 1);
		form.textIdx_ = 0;
		form.textLay_ = new TextLayout();
		form.textLay_SetPos(TYPE_SHIP, 90);
		form.textLay_.SetSize((float)182, (float)60);
		form.textLay_.SetSpeed(3000);
		form.textLay_.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
		form.textLay_.SetLineSpace(4);
		form.textLay_.SetText(form.textAry_[form.textIdx_]);
		return form;
	}
	
	/// <summary>
	/// This overload takes the text directly and records the speaker by index instead of name and
	/// resource. nextIndex_ starts at -1, and the whole text, tabs included, goes to the layout at
	/// once while textAry_ keeps the split pages.
	/// </summary>
	public static SubForm MakeTalkForm(int characterIndex, string text, string arg)
	{
		AppData app = AppData.GetInstance();
		// A null arg leaves the text as it is. Any other arg, including an empty one, goes through
		// the two-argument Replace.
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
		form.textLay_ = new TextLayout();
		form.textLay_.SetSize((float)221, (float)86);
		form.textLay_.SetSpeed(3000);
		form.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
		form.textLay_.SetLineSpace(4);
		form.textLay_.SetText(text);
		// Only debug builds pass -1 to SetTextCheckSize.
		if(Config.DEBUG)
		{
			form.textLay_.SetTextCheckSize(-1);
		}
		return form;
	}
	
	public static SubForm MakeEvent(string var_event, string arg)
	{
		string[] events = StringUtil.Split(var_event, "\t");
		string[] args = StringUtil.Split(arg, "\t");
		// Placeholders are numbered from zero, "<0>", "<1>" and so on, and are replaced in the
		// order the arguments come. A placeholder with no matching argument stays in the text as
		// written.
		for(int i = 0 ; i < args.Length ; i ++)
		{
			var_event = StringUtil.Replace(var_event, "<" + i + ">", args[i]);
		}
		// The text is split again after the placeholders are filled in. The first split only
		// checks the raw layout, so an argument that contains a tab adds an event entry here.
		events = StringUtil.Split(var_event, "\t");
		SubForm form = new SubForm();
		form.eventIds_ = new int[events.Length];
		form.eventTexts_ = new string[events.Length][];
		for(int idx = 0; idx < events.Length; idx ++)
		{
			// Each event entry is "id,text". Only list[0] and list[1] are read, so an entry with
			// no comma fails at list[1].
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
		// Thai text gets two more pixels of paper height and a divisor of 7 in the page count. The
		// layout's own line space stays at 6, so only the paging changes.
		if (Language.GetLanguageCode() == "th") {
			paperHeight += 2;
			lineSpace = 7;
		}
		form.textLay_SetPos(47, 85);
		form.textLay_.SetSize((float)paperWidth, (float)paperHeight);
		form.textLay_.SetColor(Graphics.GetColorOfRGB(0, 0, 60));
		form.textLay_.SetLineSpace(6);
		form.textLay_.SetText(text);
		form.textLay_.Flush();
		form.page_ = 0;
		form.name_ = app.newsTitles_[id];
		// Page count rounds up: (height + 6) divided by the line step gives the number of lines,
		// and adding lineSpace - 1 before dividing by lineSpace rounds up. With a height of 100, a
		// step of 16 and lineSpace 6, that is (106 / 16 + 5) / 6 = (6 + 5) / 6 = 1 page.
		form.pagesNum_ = ((form.textLay_.GetHeight() + 6) / form.textLay_.GetLineStep() + (lineSpace - 1)) / lineSpace;
		return form;
	}

@@NEW@@
}

}
