using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// These tests share singletons and the console, so the assembly attribute above runs them one at a
/// time.
/// </summary>
public class SheetTests
{
	[Fact]
	public void SheetsLoadEveryCellAsAStringWithTheirRowCounts()
	{
		AdventureData data = AdventureData.Instance;
		data.TextCSVData_Load(0);

		Assert.Equal(9, data.CsvData_LenGyou(enumCsvDataList.MainText));
		Assert.Equal(4, data.CsvData_LenGyou(enumCsvDataList.CharaData));
		Assert.Equal(4, data.CsvData_LenGyou(enumCsvDataList.CommonData));
		Assert.Equal("Scene2", data.C_Text.CsvData[7, data.C_Text.Index_Command]);
		Assert.Equal("屋上は@風が気持ちいいな。#……寒くない?", data.C_Text.CsvData[7, data.C_Text.Index_Text]);
		// The row after the last scene has an empty command cell.
		Assert.Equal(string.Empty, data.C_Text.CsvData[8, data.C_Text.Index_Command]);
		// A short row is padded with empty cells.
		Assert.Equal(string.Empty, data.C_CharaData.CsvData[3, data.C_CharaData.Index_ReverseRight]);
		Assert.Equal("TextEnd", data.C_CommonData.CsvData[1, data.C_CommonData.Index_SystemFlg + 1]);
	}
}
