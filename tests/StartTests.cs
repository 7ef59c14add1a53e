/*
 * Home opens on the bike menu, and loading Trace directly shows a 20 kmh start.
 */
using Xunit;

public class StartTests : GameTest {

	[Fact]
	public void HomeShowsTheMenuAndTraceStartsARace() {
		Load("Home");
		Assert.Contains("Canvas Motos", Host.Screen());
		Assert.DoesNotContain("Canvas Traces", Host.Screen());

		Load("Trace");
		Assert.Contains("Text Speed: \"20 kmh\"", Host.Screen());
	}
}
