using Xunit;

namespace FourLetters.Tests
{
	public class StartTests
	{
		[Fact]
		public void FreshBootReachesTheTutorialGameAndShowsItsLetters() => App.Run(() =>
		{
			Game game = new Game();

			string screen = game.Run("wait 2", "show Menu/Game");

			Assert.Contains("CrossLetters/Letter0/Idle/Text: P", screen);
			Assert.Contains("CrossLetters/Letter1/Idle/Text: L", screen);
			Assert.Contains("CrossLetters/Letter2/Idle/Text: Y", screen);
			Assert.Contains("CrossLetters/Letter3/Idle/Text: A", screen);
			Assert.Contains("Hint/Text: 1 possible word", screen);
		});
	}
}
