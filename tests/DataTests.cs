/*
 * Checks the game's sheet data. Points gives a known equipment price, a base wizard stat and
 * entries of stage 1's timeline. A second test writes a small XML sheet and reads it back through
 * ExcelXML, to show that cell text equal to an attribute name stays text and that the ss:Index of
 * rows and cells places them.
 */
using System.IO;
using Xunit;

public class DataTests
{
	[Fact]
	public void PointsReadsAPriceAWizardStatAndTheStageOneTimeline()
	{
		Assert.Equal(100, Points.GetEquipmentPoint(0, 1, Equipment.Clothe, Property.Price));
		Assert.Equal(100, Points.GetBasePoint(0, Property.HP));
		SecondStarter first = Points.GetSecond(1, 4);
		Assert.Equal(0, first.type1);
		Assert.False(first.champ);
		Assert.Equal(99, Points.GetSecond(1, 27).type1);
		Assert.True(Points.GetSecond(1, 64).champ);
		Assert.Equal(-1, Points.GetSecond(1, 5).type1);
	}

	// A cell whose text names an attribute is read as text; a row after skipped blank rows goes to its ss:Index.
	[Fact]
	public void TheSheetReaderKeepsCellTextAndSkippedRows()
	{
		// The sheet is written under Resources in the test output folder before ExcelXML is given
		// the same name to read.
		File.WriteAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", "SheetTest.xml"), new[] {
			"<Workbook>",
			" <Worksheet ss:Name=\"T\">",
			"  <Table ss:ExpandedColumnCount=\"3\" ss:ExpandedRowCount=\"4\" x:FullColumns=\"1\" x:FullRows=\"1\">",
			"   <Row>",
			"    <Cell><Data ss:Type=\"String\">Index</Data></Cell>",
			"    <Cell><Data ss:Type=\"String\">MergeAcross</Data></Cell>",
			"   </Row>",
			"   <Row ss:Index=\"4\">",
			"    <Cell ss:Index=\"2\"><Data ss:Type=\"Number\">7</Data></Cell>",
			"   </Row>",
			"  </Table>",
			" </Worksheet>",
			"</Workbook>",
		});
		ExcelXML sheet = new ExcelXML("SheetTest");

		Assert.Equal("Index", sheet.GetData("T", 0, 0));
		Assert.Equal("MergeAcross", sheet.GetData("T", 0, 1));
		// Row 0 has only two cells, so the third of the three columns reads as an empty string.
		Assert.Equal(string.Empty, sheet.GetData("T", 0, 2));
		// ss:Index counts from 1 and GetData from 0, so Row ss:Index="4" is row 3 and Cell
		// ss:Index="2" is column 1.
		Assert.Equal("7", sheet.GetData("T", 3, 1));
		// Rows 1 and 2 are skipped by the index and read as empty.
		Assert.Equal(string.Empty, sheet.GetData("T", 1, 1));
	}
}
