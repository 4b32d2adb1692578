/*
 * Drives the title scene through login and load failures, exit, settings and account actions,
 * checking the dialog lines the screen prints, the live save and the stored save. NewDataDir makes
 * a fresh data folder, optionally with a prefs.json written beforehand, so a game can start from
 * an unreadable or empty save. Stored reads the save as PlayerPrefs holds it under the SaveData
 * key. Tests that need a failed sign-in or load build Game without ToTitle, since the title menu
 * does not come up while the login dialog is open.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The title's jobs: sign-in and data-load failures, exit, settings, data reset,
/// restore, no-ads and sign out, each through the host's scene as a player would.
/// </summary>
public class TitleTests
{
    private static string NewDataDir(string prefs = null)
    {
        // Named like the folders Game makes, with a fresh Guid, so each call gets an empty folder
        // of its own.
        string dir = Path.Combine(Path.GetTempPath(), "wic-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        if (prefs != null)
        {
            // Written before the Game starts, so the host loads this text as the stored save.
            File.WriteAllText(Path.Combine(dir, "prefs.json"), prefs);
        }
        return dir;
    }

    private static Game ToSettings(Game game)
    {
        // Asserts that the settings actually opened, so later clicks act on them.
        game.Do("click SettingButton", "wait 2");
        Assert.Contains("[BgmButton]", game.Screen());
        return game;
    }

    private static string Stored()
    {
        // Reads the save from PlayerPrefs rather than from the file, under the same SaveData key
        // that prefs.json holds.
        return PlayerPrefs.GetString("SaveData");
    }

    [Fact]
    public void RefusedSignInOffersRetryAndNoQuits()
    {
        using (Game game = new Game(null, ("GAME_SIGNIN", "refuse")))
        {
            string login = game.Do("wait 7", "screen");
            Assert.Contains("dialog: login fail text (yes, no)", login);
            Assert.DoesNotContain("[PlayButton]", login);

            // Ok retries sign-in, which is refused again as long as GAME_SIGNIN stays set.
            string again = game.Do("ok", "wait 3", "screen");
            Assert.Contains("signin: refused", again);
            Assert.Contains("dialog: login fail text (yes, no)", again);

            // Once the variable is cleared, the next ok signs in and reaches the title as a user
            // who is not a guest.
            Environment.SetEnvironmentVariable("GAME_SIGNIN", null);
            string title = game.Do("ok", "wait 5", "screen");
            Assert.Contains("[PlayButton]", title);
            Assert.False(WindIsComing.Instance.Data.User.Guest);
        }
        // A second game answers no instead, which prints quit and ends the host.
        using (Game game = new Game(null, ("GAME_SIGNIN", "refuse")))
        {
            game.Do("wait 7");
            Assert.Contains("quit", game.Do("no", "wait 1"));
            Assert.True(game.Host.Ended);
        }
    }

    [Fact]
    public void UnreadableSaveOffersReloadAndNoQuits()
    {
        // The stored SaveData string is not a readable save, so loading fails, and ok retries and
        // fails again while the text stays.
        string garbage = "{\"strings\":{\"SaveData\":\"not a save {{\"}}";
        using (Game game = new Game(NewDataDir(garbage)))
        {
            string login = game.Do("wait 7", "screen");
            Assert.Contains("TitleLoginUI DataLoadFail", login);
            Assert.Contains("dialog: login fail text (yes, no)", login);
            Assert.DoesNotContain("[PlayButton]", login);

            Assert.Contains("dialog: login fail text (yes, no)", game.Do("ok", "wait 1", "screen"));

            // Once the stored text can be read, ok loads it.
            SaveData stored = new GliderData().save;
            // Starts from the save a new GliderData holds, with 5 diamonds, so the title's "Dia:
            // 5" proves this text was the one loaded.
            stored.dia = 5;
            PlayerPrefs.SetString("SaveData", JsonUtility.ToJson(stored));
            string title = game.Do("ok", "wait 5", "screen");
            Assert.Contains("[PlayButton]", title);
            Assert.Contains("Dia: 5", title);
        }
        // A stored save that reads as nothing fails the same way.
        using (Game game = new Game(NewDataDir("{\"strings\":{\"SaveData\":\"null\"}}")))
        {
            // The stored text null yields no save, so it gets the same dialog, and no quits.
            string login = game.Do("wait 7", "screen");
            Assert.Contains("TitleLoginUI DataLoadFail", login);
            Assert.Contains("dialog: login fail text (yes, no)", login);
            Assert.Contains("quit", game.Do("no", "wait 1"));
        }
    }

    [Fact]
    public void EscapeOnTheMenuAsksToExit()
    {
        using (Game game = new Game().ToTitle())
        {
            // Escape opens the exit dialog over the menu. No closes it, and so does a second
            // Escape while it is open; ok on the last one quits and ends the host.
            string dialog = game.Do("key Escape", "wait 0.1", "screen");
            Assert.Contains("dialog: game exit text (yes, no)", dialog);
            Assert.DoesNotContain("[PlayButton]", dialog);

            string menu = game.Do("no", "wait 1", "screen");
            Assert.Contains("[PlayButton]", menu);
            Assert.DoesNotContain("dialog:", menu);
            string dismissed = game.Do("key Escape", "wait 0.1", "key Escape", "wait 1", "screen");
            Assert.Contains("[PlayButton]", dismissed);
            Assert.DoesNotContain("dialog:", dismissed);

            game.Do("key Escape", "wait 0.1");
            Assert.Contains("quit", game.Do("ok", "wait 1"));
            Assert.True(game.Host.Ended);
        }
    }

    [Fact]
    public void SettingsFlipMusicSoundVibrationCreditsAndHelp()
    {
        using (Game game = ToSettings(new Game().ToTitle()))
        {
            // Music off swaps the BgmLabel for BgmOff and clears the bgm flag; a second click
            // swaps them back.
            string off = game.Do("click BgmButton", "wait 0.1", "screen");
            Assert.DoesNotContain("BgmLabel:", off);
            Assert.Contains("BgmOff: off", off);
            Assert.False(game.Save.bgm);

            string on = game.Do("click BgmButton", "wait 0.1", "screen");
            Assert.Matches(@"BgmLabel: ♪ \S", on);
            Assert.DoesNotContain("BgmOff:", on);

            // Sound and vibration are clicked with no wait between them; each flips its own flag
            // and off label.
            string flags = game.Do("click SoundButton", "click VibButton", "screen");
            Assert.Contains("SoundOff: off", flags);
            Assert.Contains("VibOff: off", flags);
            Assert.False(game.Save.sound);
            Assert.False(game.Save.vib);
            Assert.DoesNotContain("SoundOff:", game.Do("click SoundButton", "screen"));
            Assert.True(game.Save.sound);

            Assert.Contains("Credit: credit text", game.Do("click CreditButton", "screen"));
            Assert.DoesNotContain("Credit:", game.Do("click CreditButton", "screen"));

            // The help screen replaces the settings, and a tap brings them back.
            string help = game.Do("click HelpButton", "wait 0.1", "screen");
            Assert.Contains("HelpUI: help text", help);
            Assert.DoesNotContain("[BgmButton]", help);
            Assert.Contains("[BgmButton]", game.Do("tap", "wait 1", "screen"));

            string menu = game.Do("click BackButton", "wait 2", "screen");
            Assert.Contains("[PlayButton]", menu);
            // The vibration change was written to PlayerPrefs, not just kept in memory.
            Assert.Contains("\"vib\":false", Stored());
        }
    }

    [Fact]
    public void MyInfoShowsTheStats()
    {
        using (Game game = new Game().ToTitle())
        {
            DataManager data = WindIsComing.Instance.Data;
            data.SaveDia(30);
            data.SpendDia(12);
            data.BuyGlider(3);
            game.Save.total_dia_piece = 4;
            game.Save.total_distance = 5000;
            game.Save.best_distance = 1234;
            game.Save.total_takeoff = 9;
            game.Save.total_continue = 2;
            game.Save.total_fantastic_combo = 3;
            ToSettings(game);

            string info = game.Do("click MyInfoButton", "screen");
            string user = Social.localUser.userName + " / " + Social.localUser.id;
            // The fields are joined by " / ": version, user name, user id, an empty field, then 2
            // gliders owned (0 and 3), 30 total diamonds, 4 pieces, 12 spent, 5000 total distance,
            // 1234 best, 9 takeoffs, 2 continues and 3 combos.
            Assert.Contains("MyDataInfoLabel: 1.0.1(4) / " + user + " /  / 2 / 30 / 4 / 12 / 5000 / 1234 / 9 / 2 / 3", info);
            Assert.Contains("MyDataNameLabel: version / user name / user id /  / total get glider", info);
            Assert.DoesNotContain("[BgmButton]", info);

            // Back closes the info panel and returns to the settings without a wait.
            string menu = game.Do("click BackButton", "screen");
            Assert.Contains("[BgmButton]", menu);
            Assert.DoesNotContain("MyDataInfoLabel", menu);
        }
    }

    [Fact]
    public void DataResetAsksThenWipesTheSave()
    {
        using (Game game = new Game().ToTitle())
        {
            DataManager data = WindIsComing.Instance.Data;
            data.SaveDia(50);
            data.BuyGlider(3);
            game.Save.glider_idx = 3;
            game.Save.best_distance = 1234;
            game.Save.total_distance = 5000;
            ToSettings(game).Do("click BgmButton");

            // Answering no or pressing Escape leaves the save untouched; ok wipes it.
            Assert.Contains("dialog: data reset text (yes, no)", game.Do("click ResetButton", "wait 0.1", "screen"));
            string kept = game.Do("no", "wait 1", "screen");
            Assert.Contains("[ResetButton]", kept);
            Assert.Equal(50, game.Save.dia);
            Assert.Equal(new[] { 0, 3 }, game.Save.buy_glider);
            game.Do("click ResetButton", "wait 0.1", "key Escape", "wait 1");
            Assert.Equal(50, game.Save.dia);

            // Music had been switched off, and the wipe turns it back on along with every other
            // default, then writes the cleared save.
            string wiped = game.Do("click ResetButton", "wait 0.1", "ok", "wait 1", "screen");
            Assert.Contains("Dia: 0", wiped);
            Assert.Contains("[ResetButton]", wiped);
            Assert.DoesNotContain("BgmOff:", wiped);
            Assert.Contains("BgmLabel: ♪", wiped);
            Assert.Equal(0, game.Save.dia);
            Assert.Equal(new[] { 0 }, game.Save.buy_glider);
            Assert.Equal(0, game.Save.glider_idx);
            Assert.Equal(0, game.Save.best_distance);
            Assert.Equal(0, game.Save.total_distance);
            Assert.Contains("\"dia\":0", Stored());
            Assert.Contains("\"buy_glider\":[0]", Stored());
        }
    }

    [Fact]
    public void RestoreIsHiddenAndFailsOnAndroid()
    {
        using (Game game = ToSettings(new Game().ToTitle()))
        {
            // The settings keep the restore button hidden; its handler still answers on Android.
            Assert.DoesNotContain("[RestoreButton]", game.Screen());
            TitleSettingUI settings = WindIsComing.Instance.Scene.Title.settingUI;
            // Calls the handler with the hidden button's own object, as a click on that button
            // would.
            settings.OnClick(settings.restoreButton.gameObject);

            string dialog = game.Do("wait 0.1", "screen");
            Assert.Contains("dialog: restore fail text (ok)", dialog);
            string back = game.Do("ok", "wait 1", "screen");
            Assert.Contains("[BgmButton]", back);
            Assert.DoesNotContain("dialog:", back);
        }
    }

    [Fact]
    public void NoAdsUnpaidOffersRetryAndNoReturnsToSettings()
    {
        using (Game game = ToSettings(new Game().ToTitle()))
        {
            string fail = game.Do("click NoAdsButton", "wait 0.1", "screen");
            Assert.Contains("dialog: purchase fail text (yes, no)", fail);
            // While the fail dialog is open, another click is refused with an error line.
            Assert.Contains("error: a dialog is open", game.Do("click NoAdsButton"));

            // Ok retries the purchase, which is declined again, so the output holds two declined
            // lines in all.
            string again = game.Do("ok", "wait 0.1", "screen");
            Assert.Contains("declined (unpaid)", again);
            Assert.Contains("dialog: purchase fail text (yes, no)", again);
            Assert.Equal(2, game.Output.Count(line => line.Contains("declined (unpaid)")));

            string back = game.Do("no", "wait 1", "screen");
            Assert.Contains("[NoAdsButton]", back);
            Assert.Contains("[BgmButton]", back);
            Assert.DoesNotContain("dialog:", back);
            Assert.True(game.Save.ads);
        }
    }

    [Fact]
    public void SignOutMakesTheGuestAndSignsInAnew()
    {
        using (Game game = ToSettings(new Game().ToTitle()))
        {
            // Music is switched off first, to show that it survives sign-out. The login screen
            // replaces the settings while the user is a guest, and after 5 s sign-in finishes on
            // the title with bgm still false.
            string login = game.Do("click BgmButton", "click SignOutButton", "screen");
            Assert.Contains("signin: signed out", login);
            Assert.Contains("Ver: Ver 1.0.1(4)", login);
            Assert.DoesNotContain("[BgmButton]", login);
            Assert.True(WindIsComing.Instance.Data.User.Guest);
            Assert.False(WindIsComing.Instance.Social.Authenticated);

            string title = game.Do("wait 5", "screen");
            Assert.Contains("signin: " + Social.localUser.userName, title);
            Assert.Contains("[PlayButton]", title);
            Assert.False(WindIsComing.Instance.Data.User.Guest);
            Assert.True(WindIsComing.Instance.Social.Authenticated);
            Assert.False(game.Save.bgm);
        }
    }
}
