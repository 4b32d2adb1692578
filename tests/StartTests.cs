using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game starts from the host's scenes (issue 3) and keeps its save as the rules say (issue 2).
/// </summary>
public class StartTests
{
    [Fact]
    public void StartShowsLoadingThenTheTitleMenu()
    {
        using (Game game = new Game())
        {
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
    public void NewSaveOwnsOnlyGliderZeroAndBuyingAddsAnIndexOnce()
    {
        using (Game game = new Game().ToTitle())
        {
            DataManager data = WindIsComing.Instance.Data;
            Assert.Equal(new[] { 0 }, data.Save.buy_glider);

            data.BuyGlider(5);
            data.BuyGlider(5);
            Assert.Equal(new[] { 0, 5 }, data.Save.buy_glider);
        }
    }

    [Fact]
    public void DiamondsKeepTheirTotals()
    {
        using (Game game = new Game().ToTitle())
        {
            DataManager data = WindIsComing.Instance.Data;
            data.SaveDia(30);
            data.SpendDia(12);
            data.SaveDia(2);

            Assert.Equal(20, data.Save.dia);
            Assert.Equal(32, data.Save.total_dia);
            Assert.Equal(12, data.Save.spend_dia);
        }
    }

    [Fact]
    public void SpeedAndGravityFollowTheEquippedGlider()
    {
        using (Game game = new Game().ToTitle())
        {
            DataManager data = WindIsComing.Instance.Data;
            Assert.Equal(0f, data.GetSpeed());
            Assert.Equal(0f, data.GetGravity());

            data.Save.glider_idx = 34;
            Assert.Equal(3.4f * GameConsts.GliderSpeed, data.GetSpeed(), 4);
            Assert.Equal(3.4f * GameConsts.WeightGravity, data.GetGravity(), 4);
        }
    }

    [Fact]
    public void SaveWrittenAndReadBackKeepsItsValues()
    {
        using (Game game = new Game().ToTitle())
        {
            DataManager data = WindIsComing.Instance.Data;
            data.SaveDia(7);
            data.BuyGlider(3);
            data.Save.glider_idx = 3;
            data.Save.bgm = false;
            data.Save.best_distance = 1234;
            data.Save.UnlockedAchievements.Add("ANDROID_ACHIEVEMENT_TAKEOFF_ID_0");
            data.DataSave();

            data.Save.dia = 0;
            data.Save.buy_glider.Clear();
            data.DataLoad();

            SaveData save = WindIsComing.Instance.Data.Save;
            Assert.Equal(7, save.dia);
            Assert.Equal(new[] { 0, 3 }, save.buy_glider);
            Assert.Equal(3, save.glider_idx);
            Assert.False(save.bgm);
            Assert.Equal(1234, save.best_distance);
            Assert.Contains("ANDROID_ACHIEVEMENT_TAKEOFF_ID_0", save.UnlockedAchievements);
        }
    }
}
