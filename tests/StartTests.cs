/*
 * Checks that a fresh Game passes from the loading screen to the title menu, and that DataManager
 * keeps ownership, diamond totals and the equipped glider's speed and gravity as the save rules
 * require.
 */
using Xunit;

/// <summary>
/// The game starts from the host's scenes and keeps its save as the rules say.
/// </summary>
public class StartTests
{
    [Fact]
    public void StartShowsLoadingThenTheTitleMenu()
    {
        using (Game game = new Game())
        {
            // At 0.3 s the loading label with its percentage is still up; after 6 more seconds the
            // title shows with music on and 0 diamonds.
            Assert.Matches(@"Loading: LOADING \d+%", game.Do("wait 0.3", "screen"));

            string title = game.Do("wait 6", "screen");
            Assert.Matches(@"BgmLabel: ♪ \S", title);
            Assert.Contains("Dia: 0", title);
            Assert.Contains("[PlayButton]", title);
            Assert.Contains("[SettingButton]", title);
            Assert.Contains("[ShopButton]", title);
            Assert.DoesNotContain("LOADING", title);
        }
    }

    [Fact]
    public void SaveRulesOwnershipDiamondTotalsAndTheEquippedGlidersSpeed()
    {
        using (Game game = new Game().ToTitle())
        {
            DataManager data = WindIsComing.Instance.Data;
            Assert.Equal(new[] { 0 }, data.Save.buy_glider);

            data.BuyGlider(5);
            // Buying the same glider twice keeps a single entry.
            data.BuyGlider(5);
            Assert.Equal(new[] { 0, 5 }, data.Save.buy_glider);

            // Worked through: dia is 30 − 12 + 2 = 20, and total_dia is 30 + 2 = 32. Only SpendDia
            // adds to spend_dia.
            data.SaveDia(30);
            data.SpendDia(12);
            data.SaveDia(2);
            Assert.Equal(20, data.Save.dia);
            Assert.Equal(32, data.Save.total_dia);
            Assert.Equal(12, data.Save.spend_dia);

            // Speed and gravity follow the equipped glider, as GliderSlot equips it.
            Assert.Equal(0f, data.GetSpeed());
            Assert.Equal(0f, data.GetGravity());
            data.Save.glider_idx = 5;
            // Glider 5 gives 0.6 times the base constants, compared to four decimal places because
            // the float product may round.
            Assert.Equal(0.6f * GameConsts.GliderSpeed, data.GetSpeed(), 4);
            Assert.Equal(0.6f * GameConsts.WeightGravity, data.GetGravity(), 4);
        }
    }
}
