/*
 * Plays a visual-novel style message box from CSV tables held by AdventureData. TextView finds the
 * row whose command cell matches a tag. Setting_InitData then resolves that row's speaker, slot
 * position, face, stand type, control values, audio and character sprites. The row's text is split
 * on '#' into pages, and each page is either typed out by the IE_TextAnimation coroutine or shown
 * at once. Event_Tap first completes a running page, then advances to the next page or the next
 * CSV row, and on a "TextEnd" row with no pages left it hides the box, destroys the characters and
 * fires the registered SendMessage callback. Subclasses hook into this flow through the empty Vi_
 * virtual methods.
 */
#define debug

using UnityEngine;
using UnityEngine.UI;
using System;

public class MessageBox_Manager : MonoBehaviour
{
	#region Class

	/// <summary>
	/// Per-row speaker data plus the three slot objects (left, central, right); DataReset clears
	/// only the per-row values, so slot objects persist across rows until replaced or destroyed.
	/// </summary>
	[Serializable]
	public class ClassObjCharacter
	{
		[HideInInspector] public Vector3 CharaViewPostion;
		[HideInInspector] public Vector3 CharaReverseScale;

		[HideInInspector] public string NameView = string.Empty;
		[HideInInspector] public string NameParameter = string.Empty;
		[HideInInspector] public string FaceParameter = string.Empty;
		[HideInInspector] public string StandTypeParameter = string.Empty;

		/// <summary>
		/// -1 means no CharaData row matched the speaker; Setting_Position returns early on any
		/// negative value.
		/// </summary>
		[HideInInspector] public int NameCdataGyou = -1;
		/// <summary>
		/// Set to "L", "C" or "R" by Setting_Position and cleared at the end of
		/// Setting_CharaUpdate; it selects which slot is rebuilt and highlighted.
		/// </summary>
		public string CharaInstPos;

		public GameObject CharaLeft = null;
		public GameObject CharaCentral = null;
		public GameObject CharaRight = null;

		//----------------------------------------

		public void DataReset()
		{
			NameView = string.Empty;
			NameParameter = string.Empty;
			// Reset to "0" rather than empty so the sprite key built in Setting_CharaUpdate stays
			// three characters when a row names no face or stand type, e.g. "0" + "1" + "0" =
			// "010".
			FaceParameter = "0";
			StandTypeParameter = "0";
			NameCdataGyou = -1;
			CharaViewPostion = Vector3.zero;
			CharaReverseScale = Vector3.one;
		}

		//----------------------------------------

		public void CharaObj_Destroy()
		{
			// Each slot is nulled after Destroy so later null checks in Setting_CharaUpdate and
			// CharaObj_View skip it.
			if(null != CharaLeft)
			{
				Destroy(CharaLeft);
				CharaLeft = null;
			}

			if(null != CharaCentral)
			{
				Destroy(CharaCentral);
				CharaCentral = null;
			}

			if(null != CharaRight)
			{
				Destroy(CharaRight);
				CharaRight = null;				
			}
		}

		//----------------------------------------

		public void CharaObj_View(
			bool mView
		)
		{
			// Shows or hides whichever slots currently exist without destroying them.
			if(null != CharaLeft)
			{
				CharaLeft.SetActive(mView);
			}

			if(null != CharaCentral)
			{
				CharaCentral.SetActive(mView);
			}

			if(null != CharaRight)
			{
				CharaRight.SetActive(mView);
			}
		}


	}

	/// <summary>
	/// Per-row control values; Setting_MainControlData calls DataReset first, so nothing carries
	/// over from the previous row.
	/// </summary>
	[Serializable]
	public class ClassMainControlData
	{
		[HideInInspector] public string SystemFlgParameter = string.Empty;
		/// <summary>
		/// A speed of 50 gives 0.08 × 50 / 100 = 0.04 seconds per character, the same as the
		/// default TextIntervalTime.
		/// </summary>
		[HideInInspector] public float  TextSpeed = 50f;
		[HideInInspector] public string EventType = string.Empty;
		[HideInInspector] public string EffectType = string.Empty;
		[HideInInspector] public string BackgroundParameter = string.Empty;
		[HideInInspector] public string BGM = string.Empty;
		[HideInInspector] public string SE = string.Empty;
		[HideInInspector] public string Voice = string.Empty;

		public void DataReset()
		{
			SystemFlgParameter = string.Empty;
			TextSpeed = 50f;
			EventType = string.Empty;
			EffectType = string.Empty;
			BackgroundParameter = string.Empty;
			BGM = string.Empty;
			SE = string.Empty;
			Voice = string.Empty;
		}
	} 
	#endregion Class

	#region Data

	//-----------------定数宣言--------------------//
	private const int MAX_LEN_MessageText = 60;
	/// <summary>
	/// View_NameMessage(false) treats a NameView equal to this the same as an empty one and hides
	/// the name box.
	/// </summary>
	protected const string NoDataMoji = "---";

	//-----------------変数宣言--------------------//
	[SerializeField] public Transform Tr_CharacterInstans;

	[SerializeField] public ClassObjCharacter C_ObjCharacter = new ClassObjCharacter();
	[SerializeField] public ClassMainControlData C_MainControlData = new ClassMainControlData();
	public GameObject goMessageBoxParent = null;
	public GameObject goBox_Name = null;

	public Text TextJp_Name = null;
	public Text TextJp_Massage = null;
	//================================================================//


	private float TEXT_INTERVEL_TIME = 0.08f;


	//テキストデータに関する変数
	private int SearchCommand_Index;

	/// <summary>
	/// Recomputed on every tap by TapSwitch_SystemFlg; it is true only for a "TextEnd" system flag
	/// or after Event_Skip.
	/// </summary>
	private bool TextEndFlg   = false;
	/// <summary>
	/// Set from an EventType of "Auto_Next"; it makes the page display without waiting for a tap.
	/// </summary>
	private bool Auto_Next    = false;
	/// <summary>
	/// Index of the next page to show. ViewTextAnimation_End increments it, so once a page is fully
	/// shown it points past that page.
	/// </summary>
	private int TextArrayIndex  = 0;
	private int TextArrayLength = 0;
	private string[] TextDataArray = new string[0];
	private string TextData;
	/// <summary>
	/// Characters revealed so far out of TextLen, the length of the current page.
	/// </summary>
	private int TextCount          = 0;
	private int TextLen            = 0;
	/// <summary>
	/// Seconds between revealed characters; Setting_MainControlData overwrites it on every valid
	/// row.
	/// </summary>
	private float TextIntervalTime = 0.04f;

	//テキスト演出
	public  bool TextAnimeFlg       = false;
	/// <summary>
	/// Keeps the caller's animation choice, because ViewTextAnimation_End clears TextAnimeFlg and
	/// TextView_Repeat restores it for each new page.
	/// </summary>
	private bool TextAnimeFlgTemp   = false;

	/// <summary>
	/// Target and method name called through SendMessage when the text closes; set with
	/// Set_SendMessage.
	/// </summary>
	public GameObject goTarget    = null;
	public string stFunctionName;

	/// <summary>
	/// Name of the last BGM that AudioSetAndPlay started.
	/// </summary>
	protected string PlayBGM = string.Empty;
	#endregion Data

	/// <summary>
	/// When false, the next Event_Tap plays no tap sound and sets it back to true, so it suppresses
	/// only one sound.
	/// </summary>
	public bool TapSoundPlay = true;

	//-----------------------------------------------------------//
	virtual protected void Vi_Awake()
	{

	}

	//-----------------------------------------------------------//
	virtual protected void Vi_SetTextViewData()
	{

	}

	//-----------------------------------------------------------//
	virtual protected void Vi_TextViewEnd()
	{

	}

	//-----------------------------------------------------------//
	virtual protected void Vi_SendMessage_Event()
	{

	}

	//-----------------------------------------------------------//
	virtual protected void Vi_Setting_Background()
	{

	}

	//----------------------------------------//
	//   Unity Main Method
	//----------------------------------------//
	void Awake()
	{

		// NameView is still empty here, so this hides the name box and clears the name text before
		// the subclass hook runs.
		View_NameMessage(false);
		TextJp_Massage.text = string.Empty;

		Vi_Awake();

		// Loads the text CSV tables before any TextView call reads C_Text.
		AdventureData.Instance.TextCSVData_Load(0);
	}

	//----------------------------------------//
	void Reset()
	{
		
	}

	//------------------------------------------------------//
	//   Setting
	//------------------------------------------------------//

	//検索対象のコマンド記述列Index取得
	protected int Setting_SearchCommand(
		string m_Command
	)
	{
		// Linear scan of the command column starting at row 1, so row 0 is never matched. It
		// returns the first matching row, or -1 when none matches; if a tag appears in rows 5 and
		// 9, the result is 5.
		int CsvLength = AdventureData.Instance.CsvData_LenGyou(enumCsvDataList.MainText);
		int SearchCommand_Index_ID = AdventureData.Instance.C_Text.Index_Command;

		int cdataGyou = -1;
		for(int i=1; i<CsvLength; i++)
		{
			if(m_Command == AdventureData.Instance.C_Text.CsvData[i, SearchCommand_Index_ID])
			{
				cdataGyou = i;
				break;
			}
		}

		return cdataGyou;
	}

	//-----------------------------------------------------------//
	protected void Setting_InitData(int m_index)
	{
		// Auto_Next and speaker data are reset on every call. For a negative index nothing else
		// runs, so the previous control data and character slots stay as they were.
		Auto_Next = false;

		C_ObjCharacter.DataReset();

		if(0 <= m_index)
		{
			// Order matters: Setting_Name supplies NameCdataGyou for Setting_Position, and
			// Setting_MainControlData fills the values that AudioSetAndPlay and
			// Vi_Setting_Background read. Setting_CharaUpdate runs last because it uses all the
			// results above.
			Setting_Name(m_index);
			Setting_Position(m_index);
			Setting_StandType(m_index);
			Setting_MainControlData(m_index);
			AudioSetAndPlay();

			Vi_Setting_Background();

			Setting_CharaUpdate();

			if("Auto_Next" == C_MainControlData.EventType)
			{
				Auto_Next = true;
			}

		}
	}

	//-----------------------------------------------------------//
	protected void Setting_Name(
		int m_Gyou
	)
	{
		int cdataLen = AdventureData.Instance.CsvData_LenGyou(enumCsvDataList.CharaData);
		int Index_NameList_ID = AdventureData.Instance.C_CharaData.Index_NameList;
		int Index_NameView_ID = AdventureData.Instance.C_CharaData.Index_NameView;
		int Index_NameParameter_ID = AdventureData.Instance.C_CharaData.Index_NameParameter;

		// The row's name key is matched against the CharaData name list from row 1. If the key is
		// non-empty but matches nothing, NameCdataGyou stays -1 and the name box keeps whatever it
		// showed before.
		string NameStringKey = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_Name];

		if(string.Empty != NameStringKey)
		{
			for(int i=1; i<cdataLen; i++)
			{
				if(NameStringKey == AdventureData.Instance.C_CharaData.CsvData[i, Index_NameList_ID])
				{
					C_ObjCharacter.NameCdataGyou = i;					
					C_ObjCharacter.NameView = AdventureData.Instance.C_CharaData.CsvData[i, Index_NameView_ID];
					C_ObjCharacter.NameParameter = AdventureData.Instance.C_CharaData.CsvData[i, Index_NameParameter_ID];

					// Passing true always shows the box with NameView, even when the matched
					// NameView is "---" or empty.
					View_NameMessage(true);
					break;
				}
				else
				{
				}
			}
		}
		else
		{
			// NameView was just reset to empty, so this hides the name box and clears the name
			// text.
			View_NameMessage(false);
		}

	}

	//-----------------------------------------------------------//
	protected void Setting_Position(
		int m_Gyou
	) 
	{
		// Without a matched speaker row, position and scale keep the zero and one values set by
		// DataReset.
		if(0 > C_ObjCharacter.NameCdataGyou)
		{
			return;
		}

		int Index_PositionLeft_x         = AdventureData.Instance.C_CharaData.Index_PositionLeft;
		int Index_PositionCentral_x      = AdventureData.Instance.C_CharaData.Index_PositionCentral;
		int Index_PositionRight_x        = AdventureData.Instance.C_CharaData.Index_PositionRight;

		// Each y index is the column after its own x column.
		int Index_PositionLeft_y         = AdventureData.Instance.C_CharaData.Index_PositionLeft  + 1;
		int Index_PositionCentral_y      = AdventureData.Instance.C_CharaData.Index_PositionCentral  + 1;
		int Index_PositionRight_y        = AdventureData.Instance.C_CharaData.Index_PositionRight  + 1;

		int Index_ReverseLeft            = AdventureData.Instance.C_CharaData.Index_ReverseLeft;
		int Index_ReverseCentral         = AdventureData.Instance.C_CharaData.Index_ReverseCentral;
		int Index_ReverseRight           = AdventureData.Instance.C_CharaData.Index_ReverseRight;

		// The position cell selects a slot: "左" maps to L, "中" to C and "右" to R. For example,
		// Left cells of "-3.5" and "1.2" with a reverse cell of "-1" give position (-3.5, 1.2, 0)
		// and scale (-1, 1, 1), which mirrors the sprite. float.Parse throws on an empty or
		// non-numeric cell, and any other position text leaves CharaInstPos unchanged.
		string str = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_Position];

		C_ObjCharacter.CharaViewPostion = Vector3.zero;
		C_ObjCharacter.CharaReverseScale = Vector3.one;
		if(string.Empty != str)
		{
			switch(str)
			{
			case "左":
				C_ObjCharacter.CharaInstPos = "L";
				C_ObjCharacter.CharaViewPostion  = new Vector3(
					float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, Index_PositionLeft_x]),
					float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, Index_PositionLeft_y]),
					0f
				);
				C_ObjCharacter.CharaReverseScale = new Vector3(
					float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, Index_ReverseLeft]),
					1f,
					1f
				);
				break;
			case "中":
				C_ObjCharacter.CharaInstPos = "C";
				C_ObjCharacter.CharaViewPostion = new Vector3(
					float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, Index_PositionCentral_x]),
					float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, Index_PositionCentral_y]),
					0f
				);
				C_ObjCharacter.CharaReverseScale = new Vector3(
					float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, Index_ReverseCentral]),
					1f,
					1f
				);
				break;
			case "右":
				C_ObjCharacter.CharaInstPos = "R";
				C_ObjCharacter.CharaViewPostion = new Vector3(
					float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, Index_PositionRight_x]),
					float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, Index_PositionRight_y]),
					0f
				);
				C_ObjCharacter.CharaReverseScale = new Vector3(
					float.Parse(AdventureData.Instance.C_CharaData.CsvData[C_ObjCharacter.NameCdataGyou, Index_ReverseRight]),
					1f,
					1f
				);
				break;
			}
		}
		else
		{

		}

	}

	//-----------------------------------------------------------//
	protected void Setting_StandType(
		int m_Gyou
	)
	{
		// Face and stand-type labels are looked up in CommonData, and each parameter is read from
		// the column just after its label column. No match keeps the "0" set by DataReset.
		int cdataLen = AdventureData.Instance.CsvData_LenGyou(enumCsvDataList.CommonData);

		int Face_ID       = AdventureData.Instance.C_CommonData.Index_Face;
		int ParaFace_ID   = AdventureData.Instance.C_CommonData.Index_Face+1;

		int StandType_ID = AdventureData.Instance.C_CommonData.Index_StandType;
		int ParaStandType_ID = AdventureData.Instance.C_CommonData.Index_StandType+1;

		string FaceString = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_Face];
		string StandTypeString = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_StandType];

		if(string.Empty != FaceString)
		{
			for(int i = 1; i < cdataLen; i++)
			{
				if(FaceString == AdventureData.Instance.C_CommonData.CsvData[i, Face_ID])
				{
					C_ObjCharacter.FaceParameter = AdventureData.Instance.C_CommonData.CsvData[i, ParaFace_ID];
					break;
				}
			}
		}

		if(string.Empty != StandTypeString)
		{
			for(int i = 1; i < cdataLen; i++)
			{
				if(StandTypeString == AdventureData.Instance.C_CommonData.CsvData[i, StandType_ID])
				{
					C_ObjCharacter.StandTypeParameter = AdventureData.Instance.C_CommonData.CsvData[i, ParaStandType_ID];
					break;
				}
			}
		}
		else
		{

		}
	}

	//-----------------------------------------------------------//
	protected void Setting_MainControlData(
		int m_Gyou
	)
	{
		int cdataLen = AdventureData.Instance.CsvData_LenGyou(enumCsvDataList.CommonData);

		string str = string.Empty;
		C_MainControlData.DataReset();

		// The SystemFlg label resolves to the parameter in the next CommonData column;
		// TapSwitch_SystemFlg later checks that parameter for "TextEnd".
		str = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_SystemFlg];
		if(string.Empty != str)
		{
			for(int i = 1; i < cdataLen; i++)
			{
				if(str == AdventureData.Instance.C_CommonData.CsvData[i, AdventureData.Instance.C_CommonData.Index_SystemFlg])
				{
					C_MainControlData.SystemFlgParameter = AdventureData.Instance.C_CommonData.CsvData[i, AdventureData.Instance.C_CommonData.Index_SystemFlg+1];
					break;
				}
			}
		}
		else
		{			
		}

		// The interval scales with speed: 100 gives 0.08 s, 25 gives 0.02 s, and zero or negative
		// gives 0. An empty cell uses 0.04 s while TextSpeed stays at 50; float.Parse throws on a
		// non-numeric cell.
		if(string.Empty != AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_TextSpeed])
		{
			C_MainControlData.TextSpeed = float.Parse(AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_TextSpeed]);

			if(0 < C_MainControlData.TextSpeed)
			{
				TextIntervalTime = TEXT_INTERVEL_TIME * (C_MainControlData.TextSpeed / 100f);
			}
			else
			{
				TextIntervalTime = 0f;
			}
		}
		else
		{
			TextIntervalTime = TEXT_INTERVEL_TIME * 0.5f;
		}

		C_MainControlData.EventType = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_EventType];
		C_MainControlData.EffectType = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_EffectType];

		// The background label resolves to its parameter in the next column, which the
		// Vi_Setting_Background hook can read later in Setting_InitData.
		str = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_Background];
		if(string.Empty != str)
		{
			for(int i = 1; i < cdataLen; i++)
			{
				if(str == AdventureData.Instance.C_CommonData.CsvData[i, AdventureData.Instance.C_CommonData.Index_Background])
				{
					C_MainControlData.BackgroundParameter = AdventureData.Instance.C_CommonData.CsvData[i, AdventureData.Instance.C_CommonData.Index_Background+1];
					break;
				}
			}
		}
	
		// Copied as raw cell text; AudioSetAndPlay acts only on BGM and SE.
		C_MainControlData.BGM = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_BGM];
		C_MainControlData.SE = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_SE];
		C_MainControlData.Voice = AdventureData.Instance.C_Text.CsvData[m_Gyou, AdventureData.Instance.C_Text.Index_Voice];
	}



	/// <summary>
	/// An empty BGM cell does nothing. "StopSound" stops the BGM, "StopEffectSound" calls
	/// _StopEffect_PlayBGM, and any other text is treated as a clip name to set up and play, and is
	/// remembered in PlayBGM. For SE only "StopSound" is special; any other non-empty text,
	/// "StopEffectSound" included, is played as a clip.
	/// </summary>
	private void AudioSetAndPlay()
	{
		if(string.Empty != C_MainControlData.BGM)
		{
			if("StopSound" != C_MainControlData.BGM && "StopEffectSound" != C_MainControlData.BGM)
			{
				AudioManager.Instance._Destroy(false);
				AudioManager.Instance._SetData(C_MainControlData.BGM, enumSoundType.BGM, false, 1f, true);
				AudioManager.Instance._Play(C_MainControlData.BGM);

				PlayBGM = C_MainControlData.BGM;//BGM名保存

			}
			else if("StopEffectSound" == C_MainControlData.BGM)
			{
				AudioManager.Instance._StopEffect_PlayBGM(1f);
			}
			else
			{
				AudioManager.Instance._Stop(enumSoundType.BGM, false);
			}
		}

		if(string.Empty != C_MainControlData.SE)
		{
			if("StopSound" != C_MainControlData.SE)
			{
				AudioManager.Instance._Destroy(false);
				AudioManager.Instance._SetData(C_MainControlData.SE, enumSoundType.SE, false, 1f, false);
				AudioManager.Instance._Play(C_MainControlData.SE);
			}
			else
			{
				AudioManager.Instance._Stop(enumSoundType.SE, false);
			}
		}
	}

	//-----------------------------------------------------------//
	private void TapSwitch_SystemFlg()
	{
		// Cleared first, so the flag reflects only the current row's parameter; "DeadFlg" and any
		// other value leave it false.
		TextEndFlg = false;

		switch(C_MainControlData.SystemFlgParameter)
		{
		case "TextEnd":
			TextEndFlg = true;
			break;
		case "DeadFlg":
			break;
		}
	}

	//------------------------------------------------------------------------------//
	private void View_NameMessage(
		bool View
	)
	{
		// Hiding happens only when View is false and the name is empty or "---"; a false call with
		// a real name still shows it.
		if(false == View)
		{
			if(string.Empty == C_ObjCharacter.NameView || NoDataMoji == C_ObjCharacter.NameView)
			{
				if(null != goBox_Name)
				{
					goBox_Name.SetActive(false);
				}

				TextJp_Name.text = string.Empty;
				return;
			}
		}

		if(null != goBox_Name)
		{
			goBox_Name.SetActive(true);
		}

		TextJp_Name.text = C_ObjCharacter.NameView;
	}

	/// <summary>
	/// Hides the whole box and destroys all three character slots; an override that skips the base
	/// call leaves them in place.
	/// </summary>
	protected virtual void TextEndSetting()
	{
		if(null != goMessageBoxParent)
		{
			goMessageBoxParent.SetActive(false);
		}

		C_ObjCharacter.CharaObj_Destroy();

	}

	//------------------------------------------------------------------------------//
	private void Init_TextData(string m_text = "")
	{
		// The text goes through _TextReplacement with '@', and _TextSplit on '#' then produces the
		// page array, reset to page 0.
		System.Array.Clear(TextDataArray, 0, TextDataArray.Length);

		TextData = MyLibrary_CSVLoad.MyCSVLoad._TextReplacement(m_text, '@');
		TextDataArray = MyLibrary_CSVLoad.MyCSVLoad._TextSplit(TextData, '#');

		TextArrayLength = TextDataArray.Length;
		TextArrayIndex = 0;

		Set_TextData();
	}

	private void Set_TextData()
	{
		// An empty page array yields empty text. TextArrayIndex is not bounds-checked here, so
		// callers must keep it below TextArrayLength.
		if(0 < TextArrayLength)
		{
			TextData = TextDataArray[TextArrayIndex];
		}
		else
		{
			TextData = string.Empty;
		}

		TextJp_Massage.text = string.Empty;
		// The reveal count restarts at zero so a new page types out from its first character.
		TextCount = 0;
		TextLen = TextData.Length;

		Vi_SetTextViewData();
	}

	//------------------------------------------------------------------------------//
	protected void TextView(
		string m_SearchCommandTag,
		bool PlayTextAnimation,
		int m_TextArrayIndex = -1
	)
	{
		// If the tag matches nothing, the index is -1 and Setting_InitData does nothing. The
		// CsvData read then throws IndexOutOfRangeException, which is only logged, and display
		// continues with the previous TextData.
		if(null != goMessageBoxParent)
		{
			goMessageBoxParent.SetActive(true);
		}

		TextAnimeFlgTemp = PlayTextAnimation;
		TextAnimeFlg = PlayTextAnimation;
		SearchCommand_Index = Setting_SearchCommand(m_SearchCommandTag);

		Setting_InitData(SearchCommand_Index);

		try{
			Init_TextData(AdventureData.Instance.C_Text.CsvData[SearchCommand_Index,AdventureData.Instance.C_Text.Index_Text]);

			// -1 keeps the first page; any other value resumes from that page.
			if(-1 != m_TextArrayIndex)
			{
				// An index at or past the page count throws here and is caught by the handler
				// below.
				TextArrayIndex = m_TextArrayIndex;
				Set_TextData();
			}
		}
		catch(System.IndexOutOfRangeException)
		{
			Debug.LogError("TextView IndexOutOfRangeException");
			Debug.Log("m_SearchCommandTag = " + m_SearchCommandTag);
			Debug.Log("SearchCommand_Index = " + SearchCommand_Index);
			Debug.Log("AdventureData.Instance.C_Text.Index_Text = " + AdventureData.Instance.C_Text.Index_Text);
		}

		// In auto mode the page is completed and the flow advances at once. Otherwise the page is
		// shown whole or animated, and the coroutine is started by name so
		// StopCoroutine("IE_TextAnimation") can stop it.
		if(Auto_Next)
		{
			Auto_NextText(); 
		}
		else
		{
			if(false == TextAnimeFlg)
			{
				ViewTextAnimation_End();
			}
			else
			{
				StartCoroutine("IE_TextAnimation");
			}
		}
	}

	protected void Setting_CharaUpdate()
	{
		// Sprite key is face + "1" + stand type, e.g. "2", "1", "0" gives "210". A longer key,
		// such as from a two-digit face, logs an error and returns without touching any slot.
		string TexturePachValue = C_ObjCharacter.FaceParameter + "1" + C_ObjCharacter.StandTypeParameter;
		string PrefabPach = "AdventureChara/" + C_ObjCharacter.NameParameter;

		// "NoStand" hides every slot without destroying it and returns before CharaInstPos is
		// cleared.
		if("NoStand" == C_ObjCharacter.NameParameter)
		{
			C_ObjCharacter.CharaObj_View(false);
			return;
		}

		if(TexturePachValue.Length > 3)
		{
			Debug.LogError("MessageBox_Manager Setting_CharaUpdate Overr Index");
			return;
		}

		if(null == Tr_CharacterInstans)
		{
			Debug.LogError("MessageBox_Manager Setting_CharaUpdate null Tr_CharacterInstans");
			return;
		}

		// The chosen slot's old object is destroyed, and if NameParameter is non-empty the
		// "AdventureChara/" prefab is spawned under Tr_CharacterInstans with the computed scale
		// and position, and its sprite is set. Any other slot holding an object with the same name
		// is then destroyed, so one character shows in one slot; only the first such slot is
		// checked. An empty or unknown CharaInstPos rebuilds nothing, but the highlighting below
		// still runs.
		switch(C_ObjCharacter.CharaInstPos)
		{
		case "L":
			if(null != C_ObjCharacter.CharaLeft)
			{
				Destroy(C_ObjCharacter.CharaLeft);
				C_ObjCharacter.CharaLeft = null;
			}

			if(string.Empty != C_ObjCharacter.NameParameter)
			{
				C_ObjCharacter.CharaLeft = MyLibrary.MyMethod._ObjectInstanceStartRetrun(
					PrefabPach,
					Tr_CharacterInstans,
					C_ObjCharacter.CharaReverseScale,
					C_ObjCharacter.CharaViewPostion
				);

				tk2dSprite_Manager _Sprite_Manager = C_ObjCharacter.CharaLeft.GetComponent<tk2dSprite_Manager>();
				_Sprite_Manager.Change_Sprite(TexturePachValue);
				C_ObjCharacter.CharaLeft.SetActive(true);

				if(null != C_ObjCharacter.CharaCentral
				&& C_ObjCharacter.CharaLeft.name == C_ObjCharacter.CharaCentral.name)
				{
					Destroy(C_ObjCharacter.CharaCentral);
					C_ObjCharacter.CharaCentral = null;
				}
				else if(null != C_ObjCharacter.CharaRight
				&& C_ObjCharacter.CharaLeft.name == C_ObjCharacter.CharaRight.name)
				{
					Destroy(C_ObjCharacter.CharaRight);
					C_ObjCharacter.CharaRight = null;
				}
			}
			break;

		case "C":
			if(null != C_ObjCharacter.CharaCentral)
			{
				Destroy(C_ObjCharacter.CharaCentral);
				C_ObjCharacter.CharaCentral = null;
			}

			if(string.Empty != C_ObjCharacter.NameParameter)
			{
				C_ObjCharacter.CharaCentral = MyLibrary.MyMethod._ObjectInstanceStartRetrun(
					PrefabPach,
					Tr_CharacterInstans,
					C_ObjCharacter.CharaReverseScale,
					C_ObjCharacter.CharaViewPostion
				);

				tk2dSprite_Manager _Sprite_Manager = C_ObjCharacter.CharaCentral.GetComponent<tk2dSprite_Manager>();
				_Sprite_Manager.Change_Sprite(TexturePachValue);
				C_ObjCharacter.CharaCentral.SetActive(true);

				if(null != C_ObjCharacter.CharaLeft
				&& C_ObjCharacter.CharaCentral.name == C_ObjCharacter.CharaLeft.name)
				{
					Destroy(C_ObjCharacter.CharaLeft);
					C_ObjCharacter.CharaLeft = null;
				}
				else if(null != C_ObjCharacter.CharaRight
				&& C_ObjCharacter.CharaCentral.name == C_ObjCharacter.CharaRight.name)
				{
					Destroy(C_ObjCharacter.CharaRight);
					C_ObjCharacter.CharaRight = null;
				}
			}
			break;

		case "R":
			if(null != C_ObjCharacter.CharaRight)
			{
				Destroy(C_ObjCharacter.CharaRight);
				C_ObjCharacter.CharaRight = null;
			}

			if(string.Empty != C_ObjCharacter.NameParameter)
			{
				C_ObjCharacter.CharaRight = MyLibrary.MyMethod._ObjectInstanceStartRetrun(
					PrefabPach,
					Tr_CharacterInstans,
					C_ObjCharacter.CharaReverseScale,
					C_ObjCharacter.CharaViewPostion
				);

				tk2dSprite_Manager _Sprite_Manager = C_ObjCharacter.CharaRight.GetComponent<tk2dSprite_Manager>();
				_Sprite_Manager.Change_Sprite(TexturePachValue);
				C_ObjCharacter.CharaRight.SetActive(true);

				if(null != C_ObjCharacter.CharaLeft
				&& C_ObjCharacter.CharaRight.name == C_ObjCharacter.CharaLeft.name)
				{
					Destroy(C_ObjCharacter.CharaLeft);
					C_ObjCharacter.CharaLeft = null;
				}
				else if(null != C_ObjCharacter.CharaCentral
				&& C_ObjCharacter.CharaRight.name == C_ObjCharacter.CharaCentral.name)
				{
					Destroy(C_ObjCharacter.CharaCentral);
					C_ObjCharacter.CharaCentral = null;
				}
			}
			break;

		default:
			break;
		}

		// The speaking slot gets full brightness (255) and top sorting 3, and the others are
		// dimmed to 150.
		byte setByte = 0;
		// Example with R speaking: right gets 255 and order 3, centre 150 and order 2, left 150
		// and order 1. A dimmed centre therefore draws above dimmed side slots.
		int SortingOrder = 0;
		if(null != C_ObjCharacter.CharaLeft)
		{
			if("L" == C_ObjCharacter.CharaInstPos)
			{
				setByte = 255;
				SortingOrder = 3;
			}
			else
			{
				setByte = 150;
				SortingOrder = 1;
			}
			C_ObjCharacter.CharaLeft.GetComponent<tk2dSprite_Manager>().tk2d_SpGroup.sortingOrder = SortingOrder;
			C_ObjCharacter.CharaLeft.GetComponent<tk2dSprite_Manager>().tk2d_SpGroup.Color32Brightness = setByte;
		}

		setByte = 0;
		SortingOrder = 0;
		if(null != C_ObjCharacter.CharaCentral)
		{
			if("C" == C_ObjCharacter.CharaInstPos)
			{
				setByte = 255;
				SortingOrder = 3;
			}
			else
			{
				setByte = 150;
				SortingOrder = 2;
			}
			C_ObjCharacter.CharaCentral.GetComponent<tk2dSprite_Manager>().tk2d_SpGroup.sortingOrder = SortingOrder;
			C_ObjCharacter.CharaCentral.GetComponent<tk2dSprite_Manager>().tk2d_SpGroup.Color32Brightness = setByte;
		}

		setByte = 0;
		SortingOrder = 0;
		if(null != C_ObjCharacter.CharaRight)
		{
			if("R" == C_ObjCharacter.CharaInstPos)
			{
				setByte = 255;
				SortingOrder = 3;
			}
			else
			{
				setByte = 150;
				SortingOrder = 1;
			}
			C_ObjCharacter.CharaRight.GetComponent<tk2dSprite_Manager>().tk2d_SpGroup.sortingOrder = SortingOrder;
			C_ObjCharacter.CharaRight.GetComponent<tk2dSprite_Manager>().tk2d_SpGroup.Color32Brightness = setByte;
		}

		// Cleared so a later row whose position cell matches nothing rebuilds no slot.
		C_ObjCharacter.CharaInstPos = string.Empty;
	}

	//------------------------------------------------------------------------------//
	private void TextView_Repeat()
	{
		// ViewTextAnimation_End has already advanced TextArrayIndex, so a remaining page is shown
		// directly. Otherwise the next CSV row in file order is loaded whatever its command cell
		// holds.
		if(TextArrayIndex < TextArrayLength)
		{
			Set_TextData();
		}
		else
		{
			SearchCommand_Index++;
			Setting_InitData(SearchCommand_Index);
			Init_TextData(AdventureData.Instance.C_Text.CsvData[SearchCommand_Index,AdventureData.Instance.C_Text.Index_Text]);
			Set_TextData();
		}

		// Restores the animation choice made in TextView for the newly loaded page.
		TextAnimeFlg = TextAnimeFlgTemp;

		if(Auto_Next)
		{
			Auto_NextText(); 
		}
		else
		{
			if(false == TextAnimeFlg)
			{
				ViewTextAnimation_End();
			}
			else
			{
				StartCoroutine("IE_TextAnimation");
			}
		}
	}

	//------------------------------------------------------------------------------//
	private System.Collections.IEnumerator IE_TextAnimation()
	{
		// Reveals one character per tick and stops once ViewTextAnimation_End clears TextAnimeFlg.
		while( TextAnimeFlg )
		{
			ViewTextAnimation_Play();
			yield return new WaitForSeconds(TextIntervalTime);
		}
	}
	
	private void ViewTextAnimation_Play()
	{
		// The count is incremented before the comparison: for a 3-character page, ticks show 1, 2
		// and 3 characters and the fourth tick ends the page, so n characters take n + 1 ticks.
		if(TextLen >= ++TextCount)
		{
			TextJp_Massage.text = TextData.Substring(0, TextCount);
		}
		else
		{
			if(true == TextAnimeFlg)
			{
				ViewTextAnimation_End();
			}
		}
	}

	/// <summary>
	/// Every page display, animated or not, finishes here, so TextArrayIndex advances exactly once
	/// per page; this is public, and any external call also advances it.
	/// </summary>
	public void ViewTextAnimation_End()
	{
		StopCoroutine("IE_TextAnimation");
		TextAnimeFlg = false;
		TextJp_Massage.text = TextData;
		TextArrayIndex++;

		Vi_TextViewEnd();
	}
	
	/// <summary>
	/// A tap during animation only completes the page. Otherwise, with pages "A#B" on a "TextEnd"
	/// row, the tap after A shows B, and the next tap finds index 2 equal to length 2 with
	/// TextEndFlg set, so it closes the box and fires the callback.
	/// </summary>
	public void Event_Tap()
	{
		if(TapSoundPlay)
		{        
			AudioManager.Instance._Play("SE_ButtonTap");
        }
        else
        {
            TapSoundPlay = true;
        }

		if(true == TextAnimeFlg)
		{
			ViewTextAnimation_End();
			return;
		}

		TapSwitch_SystemFlg();

		if(false == TextEndFlg || TextArrayIndex < TextArrayLength)
		{
			TextView_Repeat();
		}
		else
		{	
			TextEndSetting();

			SendMessage_Event(); 
		}

	}

    //----------------------------------------//
    public void Auto_NextText()
    {
        // If the following row is also Auto_Next, TextView_Repeat calls back into this method,
        // chaining rows recursively until one without Auto_Next.
        ViewTextAnimation_End();
        TextView_Repeat();
    }

	//----------------------------------------//
	public void Event_Skip()
	{
		// Always plays the tap sound regardless of TapSoundPlay, and closes immediately whatever
		// pages or rows remain.
		AudioManager.Instance._Play("SE_ButtonTap");
		TextEndFlg = true;
		TextEndSetting();

		SendMessage_Event(); 
	}


	private void SendMessage_Event()
	{
		// The Vi_SendMessage_Event hook below runs even when no target is registered.
		if(null != goTarget)
		{
			goTarget.SendMessage(stFunctionName);
		}

		Vi_SendMessage_Event();
	}

	//----------------------------------------//
	// Set
	//----------------------------------------//
	public void Set_SendMessage(GameObject m_goTarget, string m_stFunctionName)
	{
		// Registers the callback used when the text closes; Set_SendMessage_Init clears it so
		// closing then only runs the virtual hook.
		goTarget = m_goTarget;
		stFunctionName = m_stFunctionName;
	}

	//----------------------------------------//
	public void Set_SendMessage_Init()
	{
		goTarget = null;
		stFunctionName = string.Empty;
	}
}
