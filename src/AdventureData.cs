using UnityEngine;
using MyLibrary_CSVLoad;

public enum enumCsvDataList
{
	MainText,
	CharaData,
	CommonData,
}

public class AdventureData
{
	#region Class

	// Every cell is a string, an empty cell string.Empty; row 0 is the header.
	public class ClassCsvData
	{
		public string[,] CsvData = new string[0, 0];
	}

	public class ClassText : ClassCsvData
	{
		public int Index_Command = 0;
		public int Index_Name = 1;
		public int Index_Position = 2;
		public int Index_Face = 3;
		public int Index_StandType = 4;
		public int Index_SystemFlg = 5;
		public int Index_TextSpeed = 6;
		public int Index_EventType = 7;
		public int Index_EffectType = 8;
		public int Index_Background = 9;
		public int Index_BGM = 10;
		public int Index_SE = 11;
		public int Index_Voice = 12;
		public int Index_Text = 13;
	}

	// Each position column is the x; its y is the column after it.
	public class ClassCharaData : ClassCsvData
	{
		public int Index_NameList = 0;
		public int Index_NameView = 1;
		public int Index_NameParameter = 2;
		public int Index_PositionLeft = 3;
		public int Index_PositionCentral = 5;
		public int Index_PositionRight = 7;
		public int Index_ReverseLeft = 9;
		public int Index_ReverseCentral = 10;
		public int Index_ReverseRight = 11;
	}

	// Each column holds the word used in the text sheet; the column after it, its parameter.
	public class ClassCommonData : ClassCsvData
	{
		public int Index_SystemFlg = 0;
		public int Index_Face = 2;
		public int Index_StandType = 4;
		public int Index_Background = 6;
	}
	#endregion Class

	private static AdventureData _Instance = null;
	public static AdventureData Instance
	{
		get
		{
			if(null == _Instance)
			{
				_Instance = new AdventureData();
			}
			return _Instance;
		}
	}

	public ClassText C_Text = new ClassText();
	public ClassCharaData C_CharaData = new ClassCharaData();
	public ClassCommonData C_CommonData = new ClassCommonData();

	//----------------------------------------//
	// Text sheet m_Number, with the character and common sheets.
	public void TextCSVData_Load(int m_Number)
	{
		C_Text.CsvData = CsvData_Load("CSV/MainText" + m_Number);
		C_CharaData.CsvData = CsvData_Load("CSV/CharaData");
		C_CommonData.CsvData = CsvData_Load("CSV/CommonData");
	}

	//----------------------------------------//
	public int CsvData_LenGyou(enumCsvDataList m_CsvDataList)
	{
		switch(m_CsvDataList)
		{
		case enumCsvDataList.MainText:
			return C_Text.CsvData.GetLength(0);
		case enumCsvDataList.CharaData:
			return C_CharaData.CsvData.GetLength(0);
		default:
			return C_CommonData.CsvData.GetLength(0);
		}
	}

	//----------------------------------------//
	private string[,] CsvData_Load(string m_Path)
	{
		return MyCSVLoad._CsvLoad(Resources.Load<TextAsset>(m_Path).text);
	}
}
