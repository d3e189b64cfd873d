/*
 * Checks the name and maker name DriverProperty reports for driver 1. The assembly attribute here
 * runs every test class one at a time.
 */
using BradeVel.Drivers.BEC_ADS;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BradeVel.Drivers.BEC_ADS.Tests
{
	public class DriverPropertyTests
	{
		[Fact]
		public void NameAndMakerNameComeFromTheStringTable()
		{
			DriverProperty property = new DriverProperty();
			Assert.Equal("BEC ADS", property.GetPropertyName(1));
			Assert.Equal("Beckhoff", property.GetPropertyMakerName(1));
		}
	}
}
