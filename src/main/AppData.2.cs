using System;
using System.Collections;
using java.util;
using bririlin.unity.form;
using bririlin.unity.io;
using bririlin.unity.ui;
using bririlin.unity.util;
using form;
using game;

namespace main
{
	public partial class AppData
	{
		public static AppData GetInstance()
		{
			throw new NotImplementedException();
		}
		public static int ERR_FORM_LINE;
		public static string SITE_URL;
		public static string[] TALK_MESSAGE;
		public static string[] softLabels_;
		public static string[] strDatFileName_;
		public static int[] dateFileHead_;
		public static string[][] RSFILENAMESS;
		public static int[][][] COUNTRY_CHARACTER;
		public const int MAPVIEW_Y = 0;
		public const int MAPVIEW_WIDTH = 0;
		public const int MAPVIEW_HEIGHT = 0;
		public const int RESCOM_SEB_STRENGTH = 0;
		public const int EVENT_NOLINK_CTERMINAL_MSTORE = 0;
		public static int Clamp(int p0, int p1, int p2)
		{
			throw new NotImplementedException();
		}
		public static long Clamp(long p0, long p1, long p2)
		{
			throw new NotImplementedException();
		}
		public static int ClampMax(int p0, int p1)
		{
			throw new NotImplementedException();
		}
		public static long ClampMax(long p0, long p1)
		{
			throw new NotImplementedException();
		}
		public static int ClampMin(int p0, int p1)
		{
			throw new NotImplementedException();
		}
		public static string CommaSeparate(long p0)
		{
			throw new NotImplementedException();
		}
		public int[] transormIsometricView_tmp;
		public Vector ships_;
		public Vector humans_;
		public Vector mapModeCountryObjects_;
		public Vector popupMessages_;
		public int[] mapModeSelectObject_;
		public int mapModeCountryObjecttUpdateWait_;
		public int mapModeCursorX_;
		public int mapModeCursorY_;
		public int flagFrame_;
		public int offscreenCamX_;
		public Country[] countries_;
		public Enemy[] enemies_;
		public Item[] items_;
		public Ship[] shipModels_;
		public Character[] characters_;
		public EventData[] eventData_;
		public ChipModel[] chipModels_;
		public int[] sortChipModels_;
		public TerminalData[] terminals_;
		public MapChip[][][] terminalChips_;
		public int[][] terminalArrivePoints_;
		public Enterprise[] enterprise_;
		public Tutorial[] tutorials_;
		public int[] demandList_;
		public Port port_;
		public SaveRecord save_;
		public SaveRecord sysSave_;
		public Canvas canvas_;
		public ResourceManager resMap_;
		public ResourceManager resCom_;
		public ResourceManager resBattleSeb_;
		public ResourceManager resBattleImg_;
		public ResourceManager resCountry_;
		public ResourceManager resHuman_;
		public ResourceManager resSound_;
		public int[] materialCountry_;
		public int[][] commoditySlot_;
		public int[] materialStocks_;
		public int[] materialConfig_;
		public int[] buyShipCount_;
		public bool[] findItems_;
		public bool[] findTerminals_;
		public bool[] findShips_;
		public bool[] researchItems_;
		public GameForm frmGame_;
		public FormBase frmTitle_;
		public string[] manualTexts_;
		public int[] newsTypes_;
		public string[] newsTitles_;
		public string[] newsTexts_;
		public string[] eventMsgs_;
		public int TransormIsometricViewX(int p0, int p1)
		{
			throw new NotImplementedException();
		}
		public int Random(int p0)
		{
			throw new NotImplementedException();
		}
		public int GetItemsNum(int[] p0)
		{
			throw new NotImplementedException();
		}
		public void DrawIcon(Graphics p0, int p1, int p2, int p3)
		{
			throw new NotImplementedException();
		}
		public void DrawTextLayout(Graphics p0, string p1, int p2, int p3, int p4, int p5, int p6, int p7, int p8)
		{
			throw new NotImplementedException();
		}
		public void DrawNumImage(Graphics p0, int p1, int p2, int p3, int p4, int p5)
		{
			throw new NotImplementedException();
		}
		public void DrawSeb(Graphics p0, int p1, int p2, Seb p3, Image[] p4, int p5, int p6, int p7)
		{
			throw new NotImplementedException();
		}
		public void DrawHuman(Graphics p0, int p1, int p2, int p3, int p4, int p5)
		{
			throw new NotImplementedException();
		}
		public bool IsTopForm(FormBase p0)
		{
			throw new NotImplementedException();
		}
		public void GetContainRect(int p0, int p1, int p2, int p3, int p4, int p5, int p6, int p7, int[] p8)
		{
			throw new NotImplementedException();
		}
		public void PlaySe(int p0)
		{
			throw new NotImplementedException();
		}
		public bool IsPushSoftLabel(int p0)
		{
			throw new NotImplementedException();
		}
		public bool IsPushSoftLabel(int p0, int p1)
		{
			throw new NotImplementedException();
		}
		public bool CheckAlreadyEvent(int p0)
		{
			throw new NotImplementedException();
		}
		public bool ExecEvent(int p0, string p1)
		{
			throw new NotImplementedException();
		}
		public int[] IntegerVectorToIntAry(Vector p0)
		{
			throw new NotImplementedException();
		}
		public int GetStock(int p0)
		{
			throw new NotImplementedException();
		}
		public long GetHighScore()
		{
			throw new NotImplementedException();
		}
		public void SetHighScore(long p0)
		{
			throw new NotImplementedException();
		}
		public int GetResearchRatio()
		{
			throw new NotImplementedException();
		}
		public void PlayBgm(int p0)
		{
			throw new NotImplementedException();
		}
		public int GetGameBGM()
		{
			throw new NotImplementedException();
		}
		public void SaveGame()
		{
			throw new NotImplementedException();
		}
		public void SaveSystem()
		{
			throw new NotImplementedException();
		}
		public bool LoadSystem()
		{
			throw new NotImplementedException();
		}
		public void InitSystemSaveData()
		{
			throw new NotImplementedException();
		}
		public void SendSaveData(string p0, bool p1)
		{
			throw new NotImplementedException();
		}
		public byte[] CgiRegist(string p0, string p1)
		{
			throw new NotImplementedException();
		}
		public string GetHttpErrorText()
		{
			throw new NotImplementedException();
		}
		public byte[][] PhpDlFile(string p0, string p1)
		{
			throw new NotImplementedException();
		}
		public byte[] CgiGetScore(string p0)
		{
			throw new NotImplementedException();
		}
		public void AddTicket(int p0)
		{
			throw new NotImplementedException();
		}
	}
}
