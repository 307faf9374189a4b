using Xunit;
public class SmokeTests
{
	[Fact]
	public void LevelOneCompletes()
	{
		using (GameRun game = new GameRun())
		{
			game.Wait(3);
			game.Run("click Btn_map1");
			game.Wait(2);
			game.Run("press 212 667", "move 375 667", "move 538 667", "release 538 667");
			game.Wait(1.2f);
			Assert.Contains("1 - 1", game.Run("show LevelCompletedPopup"));
		}
	}
}
