/*
 * Checks that, with no human in play, the home screen shows the default best score and name and a
 * rotating skin while bots play and capture land behind it.
 */
using System.Linq;
using Xunit;

public class HomeTests
{
	[Fact]
	public void HomeShowsBestScoreNameAndSkinWhileBotsPlay()
	{
		Start.Game();
		string screen = Start.Type("wait 3", "show");

		Assert.Contains("panels: Home", screen);
		Assert.Contains("BestScore: 0.00%", screen);
		Assert.Contains("NameField: Player", screen);
		Assert.NotNull(UIManagerSkin());
		Assert.Equal(GameManager.instance.NbPlayers - 1, ZoneManager.instance.GetNbPlayers());
		Assert.Contains(ZoneManager.instance.Players, p => p.ZonePercent > 1.01f);
	}

	static Rotate UIManagerSkin()
	{
		return UIManager.Instance.references.SkinContainer.GetComponentInChildren<Rotate>();
	}
}
