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
}
