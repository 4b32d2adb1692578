/*
 * Plays whole games through Game.Do to check that progress, achievements, leaderboard scores and
 * ads follow the player's actions and survive a restart. Each test opens a Game at the title and
 * plays with clicks, taps and waits. It then reads the printed output and the live save through
 * game.Save, while Social.Achievements, Social.Scores and StandInAds.Shown record what reached
 * those services. Tests that cross a restart keep the first game's DataDir and pass it to a second
 * Game, so the second run loads only what the first one stored. NextGust and ToGameOver poll the
 * screen in short waits rather than waiting a fixed time, and ToGameOver throws if no game over
 * ever shows.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Saved progress, achievements, leaderboards and ads across runs.
/// </summary>
public class ProgressTests
{
    /// <summary>
    /// Achievement and ad-unit ids as they appear in the output and in the save. Banner and Inter
    /// carry the ad kind as a prefix, because StandInAds.Shown and the "ads:" lines list them that
    /// way.
    /// </summary>
    private const string TakeOff0   = "ANDROID_ACHIEVEMENT_TAKEOFF_ID_0";
    private const string TakeOff1   = "ANDROID_ACHIEVEMENT_TAKEOFF_ID_1";
    private const string Distance0  = "ANDROID_ACHIEVEMENT_DISTANCE_ID_0";
    private const string Glider0    = "ANDROID_ACHIEVEMENT_GLIDER_ID_0";
    private const string Combo0     = "ANDROID_ACHIEVEMENT_COMBO_ID_0";
    private const string Banner     = "banner ANDROID_BANNER_AD_UNIT_ID";
    private const string Inter      = "interstitial ANDROID_INTERSTITIAL_AD_UNIT_ID";

    [Fact]
    public void ProgressIsAsItWasAfterQuittingAndStartingAgain()
    {
        string dir, dia, stats;
        int equipped;
        // A GAME_AD_REWARD of 450 makes the single shop video pay enough diamonds for the two
        // 200-diamond gliders bought below, which is where the 400 spent in the stats comes from.
        using (Game game = new Game(null, ("GAME_AD_REWARD", "450")).ToTitle())
        {
            dir = game.DataDir;
            // One takeoff by tapping after Play, so total_takeoff becomes 1 and TakeOff0 unlocks.
            game.Do("click PlayButton", "wait 1", "tap");
            ToGameOver(game);
            game.Do("click HomeButton", "wait 3", "click ShopButton", "wait 2", "click ShopUI/Ads/AdsButton", "wait 3");
            // Buys gliders 1 and 2 with diamonds, 25 by rating and 26 by sharing. With glider 0
            // owned from the start that makes five, the count that Glider0 and the stats check
            // expect.
            foreach (string slot in new[] { "01/DiaButton", "02/DiaButton", "25/StarButton", "26/ShareButton" })
            {
                // The first two characters pick the slot, so for "25/StarButton" the loop clicks
                // GliderSlot_25/SlotButton and then GliderSlot_25/StarButton. The slot is selected
                // first because a button on an unselected slot only selects it, as ShopTests
                // checks.
                game.Do("click GliderSlot_" + slot.Substring(0, 2) + "/SlotButton", "wait 1", "click GliderSlot_" + slot, "wait 4");
            }
            // Keeps the exact diamond line of the title so that the second run can look for the
            // same text.
            dia = Regex.Match(game.Do("click BackButton", "wait 2", "screen"), @"Dia: \d+").Value;
            // Music and vibration are switched off before the stats are read, so the second run
            // can check that both settings persisted. MyInfo keeps only the text after the
            // MyDataInfoLabel.
            stats = MyInfo(game.Do("click SettingButton", "wait 1", "click BgmButton", "click VibButton", "click MyInfoButton", "screen"));
            game.Do("click BackButton", "click BackButton", "wait 2");
            Assert.Contains("achievement: " + Glider0, string.Join("\n", game.Output));
            // Five gliders, 400 diamonds spent, one takeoff, and its distance as the best.
            Assert.Matches(@" / 5 / \d+ / \d+ / 400 / ([1-9]\d*) / \1 / 1 / ", stats);
            // The last purchase equips its glider, so this index is non-zero and must come back
            // unchanged after the restart.
            equipped = game.Save.glider_idx;
            Assert.NotEqual(0, equipped);
        }

        // The same folder is used with no env pairs; the Game constructor clears GAME_AD_REWARD
        // and the others, so only stored state carries over.
        using (Game game = new Game(dir).ToTitle())
        {
            string title = game.Screen();
            Assert.Contains(dia, title);
            // With music off the title shows no ♪ label, unlike a fresh start where BgmLabel holds
            // it.
            Assert.DoesNotContain("♪", title);
            Assert.Equal(new[] { 0, 1, 2, 25, 26 }, game.Save.buy_glider.OrderBy(i => i));
            Assert.Equal(equipped, game.Save.glider_idx);
            // The unlocked list comes back from the save, but the test expects nothing to be
            // reported again in this run for achievements the save already marks as unlocked.
            Assert.Equal(new[] { TakeOff0, Glider0 }, game.Save.UnlockedAchievements);
            Assert.Empty(Social.Achievements);

            string settings = game.Do("click SettingButton", "wait 1", "screen");
            Assert.Contains("BgmOff: off", settings);
            Assert.Contains("VibOff: off", settings);
            // Sound was never touched, so its off label must be absent.
            Assert.DoesNotContain("SoundOff", settings);
            Assert.Equal(stats, MyInfo(game.Do("click MyInfoButton", "screen")));
        }
    }

    [Fact]
    public void AchievementsAreReportedOnceAndOfferTheGift()
    {
        using (Game game = new Game().ToTitle())
        {
            game.Do("click PlayButton", "wait 1", "tap");
            // Two taps, each 1.2 s after a gust shows its speed, then a third tap 0.96 s after the
            // next gust. The effect line expects this to make PERFECT_COMBO with the GAME_SEED
            // that Game fixes.
            for (int i = 0; i < 2; i++)
            {
                NextGust(game);
                game.Do("wait 1.2", "tap");
            }
            NextGust(game);
            Assert.Contains("effect: PERFECT_COMBO", game.Do("wait 0.96", "tap", "wait 0.1", "screen"));

            string over = ToGameOver(game);
            // A game over that unlocked new achievements offers the gift button.
            Assert.Contains("[GiftButton]", over);
            Assert.Equal(new[] { TakeOff0, Combo0 }, Social.Achievements);
            Assert.Equal(new[] { TakeOff0, Combo0 }, game.Save.UnlockedAchievements);
            Assert.Equal(1, game.Output.Count(l => l == "achievement: " + TakeOff0));

            // The replay reaches a second game over that unlocks nothing new, so there is no gift
            // and no repeated report, while total_takeoff still counts up to 2.
            game.Do("click ReplayButton", "wait 1");
            Assert.DoesNotContain("[GiftButton]", ToGameOver(game));
            Assert.Equal(2, game.Save.total_takeoff);
            Assert.Equal(1, game.Output.Count(l => l == "achievement: " + TakeOff0));
            Assert.Equal(1, game.Output.Count(l => l == "achievement: " + Combo0));
        }
    }

    [Fact]
    public void EachKindReportsTheTiersItsOwnTotalReached()
    {
        using (Game game = new Game().ToTitle())
        {
            game.Save.help = false;
            // The takeoff made by Play brings total_takeoff from 49 to 50, which reaches TakeOff1
            // at once. The distance tier is reported only at game over, after the flight has added
            // to 9995.
            game.Save.total_takeoff = 49;
            game.Save.total_distance = 9995;
            // TakeOff0 is already marked unlocked, so it is not reported; the save list keeps it
            // first, followed by the new ones in the order they were reached.
            game.Save.UnlockedAchievements.Add(TakeOff0);

            game.Do("click PlayButton", "wait 1");
            Assert.Equal(new[] { TakeOff1 }, Social.Achievements);
            ToGameOver(game);
            Assert.Equal(new[] { TakeOff1, Distance0 }, Social.Achievements);
            Assert.Equal(new[] { TakeOff0, TakeOff1, Distance0 }, game.Save.UnlockedAchievements);
        }
    }

    [Fact]
    public void AfterSignInEveryTierReachedIsReportedAndNothingBefore()
    {
        string dir;
        using (Game game = new Game().ToTitle())
        {
            dir = game.DataDir;
            // Totals past several tiers, including five owned gliders with glider 0. Opening and
            // closing the settings involves no takeoff or game over, and the test expects no
            // report from it.
            game.Save.total_takeoff = 60;
            game.Save.total_distance = 20000;
            game.Save.total_fantastic_combo = 1;
            game.Save.buy_glider.AddRange(new[] { 1, 2, 3, 4 });
            game.Do("click SettingButton", "wait 1", "click BackButton", "wait 2");
            Assert.Empty(Social.Achievements);
        }

        // A refused sign-in keeps the login dialog up; no achievement line and no "refused (not"
        // line may appear while signed out.
        using (Game game = new Game(dir, ("GAME_SIGNIN", "refuse")))
        {
            Assert.Contains("dialog", game.Do("wait 7", "screen"));
            Assert.Empty(Social.Achievements);
            Assert.DoesNotContain(game.Output, l => l.StartsWith("achievement:") || l.Contains("refused (not"));

            // Clearing GAME_SIGNIN before ok lets the retry sign in. Every tier the stored totals
            // reach is then reported in this order and saved, and gift_achievement is set.
            Environment.SetEnvironmentVariable("GAME_SIGNIN", null);
            game.Do("ok", "wait 7");
            Assert.Contains("[PlayButton]", game.Screen());
            string[] reached = { Distance0, TakeOff0, TakeOff1, Glider0, Combo0 };
            Assert.Equal(reached, Social.Achievements);
            Assert.Equal(reached, game.Save.UnlockedAchievements);
            Assert.True(game.Save.gift_achievement);
        }
    }

    [Fact]
    public void SignedOutPlayerReportsAndPostsNothing()
    {
        using (Game game = new Game().ToTitle())
        {
            // No player path reaches play signed out (a refused sign-in stays on the login screen),
            // so the test signs out behind the game's back to check its guards.
            game.Save.help = false;
            GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
            WindIsComing.Instance.Social.Authenticated = false;

            game.Do("click PlayButton", "wait 1");
            string over = ToGameOver(game);
            Assert.DoesNotContain("[LeaderboardButton]", over);
            Assert.DoesNotContain("[GiftButton]", over);
            Assert.Empty(Social.Achievements);
            Assert.Empty(Social.Scores);
            Assert.Empty(game.Save.UnlockedAchievements);
            Assert.DoesNotContain(game.Output, l => l.StartsWith("signin: achievement") || l.StartsWith("signin: score"));
        }
    }

    [Fact]
    public void GameOverPostsTheThreeBoardsAndLeaderboardButtonShowsThem()
    {
        using (Game game = new Game().ToTitle())
        {
            game.Do("click PlayButton", "wait 1", "tap");
            ToGameOver(game);
            // After one takeoff the three boards hold the best distance, 1 and 0.
            long best = game.Save.best_distance;
            Assert.True(best > 0);
            Assert.Equal(best, Social.Scores["ANDROID_LEADERBOARD_ID_0"]);
            Assert.Equal(1, Social.Scores["ANDROID_LEADERBOARD_ID_1"]);
            Assert.Equal(0, Social.Scores["ANDROID_LEADERBOARD_ID_2"]);

            // The button prints one leaderboard line per board, showing the score that was posted.
            string shown = game.Do("click LeaderboardButton", "wait 0.5");
            Assert.Contains("leaderboard: ANDROID_LEADERBOARD_ID_0 " + best, shown);
            Assert.Contains("leaderboard: ANDROID_LEADERBOARD_ID_1 1", shown);
            Assert.Contains("leaderboard: ANDROID_LEADERBOARD_ID_2 0", shown);
        }
    }

    [Fact]
    public void AdsShowWhileOnAndNoneAfterTheNoAdsPurchasePaid()
    {
        string dir;
        using (Game game = new Game().ToTitle())
        {
            dir = game.DataDir;
            // With ads on, reaching the title has already shown the banner and an interstitial, in
            // that order.
            Assert.Equal(new[] { Banner, Inter }, StandInAds.Shown);

            // Sets the next purchase to be paid before the click, so the no-ads purchase from the
            // settings succeeds and its ok dialog can be closed.
            StandInStore.PayNextPurchase();
            game.Do("click SettingButton", "wait 1", "click NoAdsButton", "wait 1", "ok", "wait 3");
            Assert.False(game.Save.ads);
            Assert.Contains("ads: " + Banner + " removed", string.Join("\n", game.Output));
            string settings = game.Screen();
            Assert.Contains("[BgmButton]", settings);
            Assert.DoesNotContain("[NoAdsButton]", settings);
            // Bought from the settings, glider 27 is owned but not equipped.
            Assert.Contains(27, game.Save.buy_glider);
            Assert.Equal(0, game.Save.glider_idx);
        }

        using (Game game = new Game(dir).ToTitle())
        {
            Assert.False(game.Save.ads);
            // After the restart the stored ads flag is false, so no banner or interstitial line is
            // printed at the title.
            Assert.DoesNotContain(game.Output, l => l.StartsWith("ads: banner") || l.StartsWith("ads: interstitial"));

            // The third takeoff's game over has no interstitial either.
            game.Save.total_takeoff = 2;
            game.Do("click PlayButton", "wait 1", "tap");
            ToGameOver(game);
            // Confirms this flight really was the third takeoff before checking that
            // StandInAds.Shown stayed empty.
            Assert.Equal(3, game.Save.total_takeoff);
            Assert.Empty(StandInAds.Shown);
        }
    }

    /// <summary>Waits for the next gust to show its speed.</summary>
    private static void NextGust(Game game)
    {
        // While a gust is announced, the label shows a speed in m/s. The first loop waits up to
        // five 0.02 s steps for a label still on screen to go, so the same gust is not taken for
        // the next one. The second loop waits up to 300 steps, or 6 s, for the new one. Neither
        // loop fails when its limit runs out.
        Regex gust = new Regex(@"WindLabel: [\d.]+m/s");
        for (int i = 0; i < 5 && gust.IsMatch(game.Screen()); i++)
        {
            game.Do("wait 0.02");
        }
        for (int i = 0; i < 300 && !gust.IsMatch(game.Screen()); i++)
        {
            game.Do("wait 0.02");
        }
    }

    private static string MyInfo(string screen)
    {
        // When no label matches, Groups[1].Value is an empty string, so a missing label compares
        // as empty rather than throwing.
        return Regex.Match(screen, "MyDataInfoLabel: (.*)").Groups[1].Value;
    }

    /// <summary>Flies on, tapping now and then, until the game-over screen shows.</summary>
    private static string ToGameOver(Game game)
    {
        // Up to 60 rounds of a 2 s wait and a tap, about 120 s of game time, checking for
        // ReplayButton before each round. On a match it returns the screen one second later.
        for (int i = 0; i < 60; i++)
        {
            string screen = game.Screen();
            if (screen.Contains("[ReplayButton]"))
            {
                return game.Do("wait 1", "screen");
            }
            game.Do("wait 2", "tap");
        }
        throw new Exception("no game over");
    }
}
