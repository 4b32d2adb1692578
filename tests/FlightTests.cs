/*
 * Drives whole runs of the game through a Game host, which takes text commands such as click, tap,
 * wait, key, ok and screen through Do, and checks the text screen, the save data and the host's
 * Output lines. Label picks a named field out of the screen text. Start, Gust, TapAt, ToContinue
 * and ToGameOver chain into a run: Start leaves the menu, Gust waits until a gust shows its speed,
 * TapAt times a tap against that gust, and ToContinue flies on untapped until the continue screen.
 * Each test makes its own Game in a using block. Glider is read through the WindIsComing
 * singleton, so it always refers to the glider of the scene loaded at that moment.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The flight: play, takeoff, gusts, tutorial, diamonds, pause, landing, continue and
/// game over, through the host's scene and commands.
/// </summary>
public class FlightTests
{
    // Starts a run from the title menu; with help off no help screen comes first.
    static Game Start(bool help = false, params (string, string)[] env)
    {
        Game game = new Game(null, env).ToTitle();
        // Set after ToTitle and before the click, so the run that the click starts reads it.
        game.Save.help = help;
        game.Do("click PlayButton");
        if (help)
        {
            // The half-second wait lets the help screen come up, and the tap dismisses it before
            // the flight starts.
            game.Do("wait 0.5", "tap");
        }
        return game;
    }

    static string Label(string screen, string name)
    {
        // Multiline lets ^ and $ match at each line, so a line "Score: 120" with name "Score"
        // gives "120", and no such line gives null. The name goes into the pattern unescaped, so
        // it must hold no regex characters.
        Match m = Regex.Match(screen, "^" + name + ": (.*)$", RegexOptions.Multiline);
        return m.Success ? m.Groups[1].Value : null;
    }

    static long Score(Game game)
    {
        // With no Score line on screen Label gives null and long.Parse throws, failing the test.
        return long.Parse(Label(game.Screen(), "Score"));
    }

    // Waits frame by frame for the next gust to show its speed; returns that speed.
    static float Gust(Game game)
    {
        // 600 steps of 0.02 s give the gust up to 12 seconds to appear before the test fails.
        for (int i = 0; i < 600; i++)
        {
            // A missing label becomes an empty string, so the match below just fails. "32.5m/s"
            // gives 32.5, while an altitude-style text such as "20m ↑" does not match.
            string wind = Label(game.Do("wait 0.02", "screen"), "WindLabel") ?? "";
            Match m = Regex.Match(wind, @"^(\d+\.?\d*)m/s$");
            if (m.Success)
            {
                // The invariant culture reads the decimal point the same way in every locale.
                return float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            }
        }
        Assert.Fail("no gust came");
        return 0f;
    }

    // A gust starts one second (its speed in metres) away: taps when its gap is about `gap`
    // metres (negative: past the glider), and returns the screen once the climb's label counted up.
    static string TapAt(Game game, float speed, float gap)
    {
        // Counts the 0.02 s frames the gust needs to cover gap metres. With speed 30 and gap 3:
        // round(3 / 0.6) = 5, so the wait is (49 - 5) * 0.02 = 0.88 s. With speed 25 and gap -1:
        // round(-1 / 0.5) = -2, so the wait is 1.02 s, past the glider. The 49 instead of 50
        // allows for the frame Gust already waited.
        int before = (int)System.Math.Round(gap / (speed * 0.02f));
        return game.Do(Wait((49 - before) * 0.02f), "tap", "wait 0.8", "screen");
    }

    static string Wait(float seconds)
    {
        // Keeps a dot in the number whatever the machine's locale: 0.88f gives "wait 0.88".
        return "wait " + seconds.ToString(CultureInfo.InvariantCulture);
    }

    // Flies without a tap until the continue screen can be used.
    static void ToContinue(Game game)
    {
        // Polls once a game second, up to 60 times. After that, 0.3 s more must pass with
        // CloseButton on screen, so the test fails here if the continue screen never came.
        for (int i = 0; i < 60 && !game.Screen().Contains("[ContinueButton]"); i++)
        {
            game.Do("wait 1");
        }
        game.Do("wait 0.3");
        Assert.Contains("[CloseButton]", game.Screen());
    }

    static void ToGameOver(Game game)
    {
        ToContinue(game);
        // Closing the continue screen leads to game over, which must show ReplayButton within half
        // a second.
        game.Do("click CloseButton", "wait 0.5");
        Assert.Contains("[ReplayButton]", game.Screen());
    }

    static string Since(Game game, int from)
    {
        // Joins only the Output lines added since index from, so a test can check what one stretch
        // of play printed. from may equal Output.Count, which gives an empty string.
        return string.Join("\n", game.Output.GetRange(from, game.Output.Count - from));
    }

    /// <summary>
    /// Evaluated anew on each use, so after a replay or a continue it gives the current scene's
    /// glider.
    /// </summary>
    static GliderBase Glider => WindIsComing.Instance.Scene.Glider.glider;

    [Fact]
    public void PlayShowsHelpThenTakesOffFliesAndCountsMetres()
    {
        using (Game game = new Game().ToTitle())
        {
            // A fresh save has help on, so the first click shows the help screen and the pause
            // button stays hidden behind it.
            string help = game.Do("click PlayButton", "wait 0.5", "screen");
            Assert.Contains("HelpUI: help text", help);
            Assert.DoesNotContain("[PauseButton]", help);

            // The tap dismisses help and starts the takeoff. One second in, the altitude label
            // shows metres and an up arrow, but no wind speed yet.
            string climb = game.Do("tap", "wait 1", "screen");
            Assert.DoesNotContain("HelpUI:", climb);
            Assert.Contains("[PauseButton]", climb);
            Assert.Matches(@"^\d+m ↑ $", Label(climb, "AltitudeLabel"));
            Assert.Equal(GameConsts.FLY_STATE.TAKEOFF, Glider.flyState);

            game.Do("wait 1.5");
            Assert.Equal(GameConsts.GAME_STATE.PLAY, WindIsComing.Instance.gameState);
            string fly = game.Do("wait 0.5", "screen");
            // Once in PLAY, the label adds a two-digit height and 20m/s.
            Assert.Matches(@"^\d\dm ↑  20m/s$", Label(fly, "AltitudeLabel"));
            long first = long.Parse(Label(fly, "Score"));
            long later = long.Parse(Label(game.Do("wait 0.5", "screen"), "Score"));
            Assert.True(later > first);

            // The markers sit every 100 m ahead, numbered by the whole run.
            GameUI ui = WindIsComing.Instance.Scene.Game;
            Assert.Equal("100m\n▼", ui.distancesLabel[0].text);
            // Jumping the glider to z = 290 shows that the markers follow it: the first marker
            // then reads 300m and the second 200m. The screen prints the label's newline as " / ".
            Glider.transform.position = new Vector3(0f, 40f, 290f);
            string markers = game.Do("wait 0.5", "screen");
            Assert.Contains("DistanceLabel_0: 300m / ▼", markers);
            Assert.Equal("200m\n▼", ui.distancesLabel[1].text);
        }
    }

    [Fact]
    public void PerfectTapsComboAndAnUntappedGustMisses()
    {
        using (Game game = Start())
        {
            float speed = Gust(game);
            // Gust speeds in these runs fall between 25 and 40 m/s.
            Assert.InRange(speed, 25f, 40f);

            // A tap with the gust right at the glider is PERFECT: a 20 m climb and a combo of 1.
            string perfect = TapAt(game, speed, 0f);
            Assert.Equal("20m ↑", Label(perfect, "WindLabel"));
            Assert.Contains("effect: PERFECT", perfect);
            Assert.Equal(1, WindIsComing.Instance.Data.Glider.combo);

            // A second perfect tap, half a metre out, shows PERFECTx2.
            string twice = TapAt(game, Gust(game), 0.5f);
            Assert.Equal("20m ↑", Label(twice, "WindLabel"));
            Assert.Contains("effect: PERFECTx2", twice);

            float y = Glider.transform.position.y;
            // The third perfect tap, one metre past the glider, is PERFECT_COMBO: it climbs 30 m
            // and unlocks the combo achievement.
            string combo = TapAt(game, Gust(game), -1f);
            Assert.Equal("30m ↑", Label(combo, "WindLabel"));
            Assert.Contains("effect: PERFECT_COMBO", combo);
            Assert.Contains("achievement: ANDROID_ACHIEVEMENT_COMBO_ID_0", Since(game, 0));

            speed = Gust(game);
            Assert.True(Glider.transform.position.y > y + 10f);
            // With no tap, waiting 1.8 s plus the time the gust needs to cover Wind_MissDistance
            // carries it past the glider. That is a miss: 10 m down and the combo back to 0.
            string miss = game.Do(Wait(1.8f + GameConsts.Wind_MissDistance / speed), "screen");
            Assert.Equal("10m ↓", Label(miss, "WindLabel"));
            Assert.Contains("effect: MISS", miss);
            Assert.Equal(0, WindIsComing.Instance.Data.Glider.combo);

            // Only two of the three perfect taps count as perfects; the combo tap is counted on
            // its own.
            Assert.Equal(2, game.Save.total_perfect);
            Assert.Equal(1, game.Save.total_fantastic_combo);
            Assert.Equal(1, game.Save.total_miss);
        }
    }

    [Fact]
    public void TapGradesGoByTheGapEitherSideOfTheGlider()
    {
        using (Game game = Start())
        {
            (float gap, string text, string effect)[] grades =
            {
                (3f, "15m ↑", "EXCELLENT"),
                (-5f, "10m ↑", "GREAT"),
                (7f, "5m ↑", "GOOD"),
                (9f, "2m ↑", "NICE"),
            };
            // Each grade is a tap against a fresh gust. A positive gap taps before the gust
            // reaches the glider, a negative one after it. Five metres past still grades GREAT,
            // above the GOOD of seven metres before.
            foreach ((float gap, string text, string effect) in grades)
            {
                string screen = TapAt(game, Gust(game), gap);
                Assert.Equal(text, Label(screen, "WindLabel"));
                Assert.Contains("effect: " + effect, screen);
            }

            // Far too early is a miss, and a miss drops the glider.
            Gust(game);
            float y = Glider.transform.position.y;
            // 0.1 s after the gust shows, it is still most of a second away, so the tap is far too
            // early.
            string early = game.Do("wait 0.1", "tap", "wait 0.8", "screen");
            Assert.Equal("10m ↓", Label(early, "WindLabel"));
            Assert.True(Glider.transform.position.y < y - 7f);

            SaveData save = game.Save;
            // One count for each grade tapped, the early tap counted as a miss, and no perfect.
            Assert.Equal(new long[] { 1, 1, 1, 1, 1, 0 }, new[] { save.total_excellent, save.total_great, save.total_good, save.total_nice, save.total_miss, save.total_perfect });
        }
    }

    [Fact]
    public void HelpStopsTheFirstTwoGustsForAPerfectTap()
    {
        using (Game game = Start(help: true))
        {
            Gust(game);
            // With help on, the oncoming gust is tinted #FF5050.
            Assert.Contains("WindSprite: #FF5050", game.Screen());
            // A tap while the gust still comes does nothing: it stops for the tutorial first.
            game.Do("wait 0.2", "tap", "wait 1");
            // timeScale 0 freezes the run: the gust turns #FFD600 with the tap hint, the score
            // stays the same over a further second, and no miss is counted.
            Assert.Equal(0f, Time.timeScale);
            string hint = game.Screen();
            Assert.Contains("Text: tap text", hint);
            Assert.Contains("WindSprite: #FFD600", hint);
            long frozen = Score(game);
            game.Do("wait 1");
            Assert.Equal(frozen, Score(game));
            Assert.Equal(0, game.Save.total_miss);

            // The tap during the stop is graded PERFECT and brings time back to 1. Help stays on
            // after this first stop.
            string first = game.Do("tap", "wait 1", "screen");
            Assert.Contains("effect: PERFECT", first);
            Assert.Equal(1f, Time.timeScale);
            Assert.DoesNotContain("Text: tap text", first);
            Assert.True(game.Save.help);

            Gust(game);
            // The second gust also stops time, 1.5 s after it shows. Its tap gives PERFECTx2 and
            // turns help off in the save.
            game.Do("wait 1.5");
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("effect: PERFECTx2", game.Do("tap", "wait 1", "screen"));
            Assert.False(game.Save.help);

            // The third gust runs past untapped.
            Assert.Contains("effect: MISS", game.Do(Wait(1.5f + GameConsts.Wind_MissDistance / Gust(game)), "screen"));
            // With help off, time keeps running through the miss.
            Assert.Equal(1f, Time.timeScale);
        }
    }

    [Fact]
    public void DiamondsAreCollectedAndTenPiecesMakeOne()
    {
        using (Game game = new Game().ToTitle())
        {
            game.Save.help = false;
            // With nine pieces saved, the next piece completes a diamond.
            game.Save.dia_piece = 9;
            game.Do("click PlayButton", "wait 4");
            Transform items = WindIsComing.Instance.Scene.Item.dia.transform;
            Assert.True(items.childCount > 0);
            Assert.True(items.GetChild(0).position.z > Glider.transform.position.z);
            Assert.Equal(0, game.Save.total_dia_piece);

            // One put right in the glider's way.
            Vector3 at = Glider.transform.position;
            // Placing the first item 2 m ahead on the glider's line makes it hit within 0.5 s. The
            // piece count wraps from 9 to 0 and adds one diamond.
            items.GetChild(0).position = new Vector3(at.x, at.y, at.z + 2f);
            game.Do("wait 0.5");
            Assert.Equal(1, game.Save.total_dia_piece);
            Assert.Equal(0, game.Save.dia_piece);
            Assert.Equal(1, game.Save.dia);
            Assert.Contains("Dia: 1", game.Screen());

            // The next piece shows on the meter.
            items.GetChild(0).position = Glider.transform.position + new Vector3(0f, 0f, 2f);
            // After the wrap, one piece fills 10% of the meter.
            Assert.Contains("SmallDia: 10%", game.Do("wait 0.5", "screen"));
        }
    }

    [Fact]
    public void Every500MetresPaysADiamondAndPast1000TheWorldMovesBack()
    {
        using (Game game = Start())
        {
            game.Do("wait 3");
            // z = 490 puts the glider just short of 500 m, so within a second the 500 m bonus pays
            // one diamond.
            Glider.transform.position = new Vector3(0f, 45f, 490f);
            string bonus = game.Do("wait 1", "screen");
            Assert.Contains("GetDiaLabel: 500m + 1", bonus);
            Assert.Equal(1, game.Save.dia);

            // z = 995 crosses 1000 m. The world moves back, counted once in positionResetCount,
            // leaving z between 0 and 40. The score still shows the full distance, and the first
            // marker reads 1,100m.
            Glider.transform.position = new Vector3(0f, 45f, 995f);
            string reset = game.Do("wait 1", "screen");
            GliderData run = WindIsComing.Instance.Data.Glider;
            Assert.Equal(1, run.positionResetCount);
            Assert.InRange(Glider.transform.position.z, 0f, 40f);
            Assert.InRange(long.Parse(Label(reset, "Score")), 1000, 1040);
            Assert.Contains("GetDiaLabel: 1000m + 1", reset);
            Assert.Equal(2, game.Save.dia);
            Assert.Equal("1,100m\n▼", WindIsComing.Instance.Scene.Game.distancesLabel[0].text);

            // Landing then counts the whole run.
            ToContinue(game);
            // The saved best is the whole run: 1000 for each reset plus the current distance.
            Assert.Equal(run.positionResetCount * 1000 + run.distance, game.Save.best_distance);
            Assert.True(game.Save.best_distance > 1000);
        }
    }

    [Fact]
    public void PauseStopsTimeAndResumesOrGoesHome()
    {
        using (Game game = Start())
        {
            Gust(game);
            // PauseButton toggles. The first click pauses with timeScale 0 and shows HomeButton;
            // the second click resumes.
            game.Do("click PauseButton", "wait 0.5");
            string paused = game.Screen();
            Assert.Contains("[HomeButton]", paused);
            Assert.Equal(0f, Time.timeScale);
            long score = Score(game);
            game.Do("wait 1");
            Assert.Equal(score, Score(game));

            game.Do("click PauseButton", "wait 0.5");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(GameConsts.GAME_STATE.PLAY, WindIsComing.Instance.gameState);
            Assert.DoesNotContain("[HomeButton]", game.Screen());
            // The half second of play after resuming adds between 6 and 12 to the score.
            Assert.InRange(Score(game), score + 6, score + 12);

            // Escape pauses the run as well.
            game.Do("key Escape", "wait 0.5");
            Assert.Contains("[HomeButton]", game.Screen());
            game.Do("click HomeButton", "wait 1");
            string title = game.Screen();
            Assert.Contains("[PlayButton]", title);
            // Home leaves the run: the title has no score, and time runs again.
            Assert.DoesNotContain("Score:", title);
            Assert.Equal(1f, Time.timeScale);
            // The next run's climb shows no readout of the gust left behind.
            Assert.DoesNotContain("WindLabel:", game.Do("click PlayButton", "wait 1", "screen"));
        }
    }

    [Fact]
    public void LandingSavesTheRecordAndTheDistance()
    {
        using (Game game = Start())
        {
            // Flying with no tap, the glider lands in ARRIVE. A first landing is a record, so best
            // and total both equal its score.
            ToContinue(game);
            Assert.Equal(GameConsts.FLY_STATE.ARRIVE, Glider.flyState);
            string screen = game.Screen();
            long first = long.Parse(Label(screen, "Score"));
            Assert.Equal("NEW RECORD", Label(screen, "Bestscore"));
            Assert.Equal(first, game.Save.best_distance);
            Assert.Equal(first, game.Save.total_distance);

            // Replaying shows the stored best in the Bestscore label.
            game.Do("click CloseButton", "wait 0.5", "click ReplayButton", "wait 0.5");
            Assert.Equal("best " + first, Label(game.Screen(), "Bestscore"));
            ToContinue(game);
            long second = Score(game);
            // total_distance sums both runs, while best_distance keeps the larger one. The label
            // reads NEW RECORD only if the second run beat the first.
            Assert.Equal(first + second, game.Save.total_distance);
            Assert.Equal(System.Math.Max(first, second), game.Save.best_distance);
            Assert.Equal(second > first ? "NEW RECORD" : "best " + first, Label(game.Screen(), "Bestscore"));
        }
    }

    [Fact]
    public void ContinueTakesOffAgainOnceThenGameOver()
    {
        using (Game game = Start())
        {
            ToContinue(game);
            // Continue plays a rewarded video, takes off again and counts one continue, both for
            // the run and in the save.
            game.Do("click ContinueButton", "wait 1");
            string again = game.Screen();
            Assert.Contains("rewarded video ANDROID_REWARD_VIDEO_AD_UNIT_ID_2 reward 1", string.Join("\n", game.Output));
            Assert.Contains("[PauseButton]", again);
            Assert.Equal(GameConsts.FLY_STATE.TAKEOFF, Glider.flyState);
            Assert.Equal(1, WindIsComing.Instance.Data.Glider.continueCount);
            Assert.Equal(1, game.Save.total_continue);

            // After the one continue, the next landing goes straight to game over with no
            // ContinueButton, and two takeoffs are saved.
            for (int i = 0; i < 60 && !game.Screen().Contains("[ReplayButton]"); i++)
            {
                game.Do("wait 1");
            }
            string over = game.Screen();
            Assert.DoesNotContain("[ContinueButton]", over);
            Assert.Contains("[ReplayButton]", over);
            Assert.Equal(2, game.Save.total_takeoff);
        }
    }

    [Fact]
    public void ContinueCountdownEndsInGameOverAndGoesOnWhenNoAdFills()
    {
        using (Game game = Start(false, ("GAME_ADS", "nofill")))
        {
            ToContinue(game);
            // With GAME_ADS set to nofill, the ad fails. A dialog shows, and after ok the
            // countdown goes on to game over, with no continue used.
            game.Do("click ContinueButton", "wait 0.1");
            Assert.Contains("dialog: ads fail text (ok)", game.Screen());
            game.Do("ok", "wait 1");
            Assert.Contains("Foreground: 23%", game.Screen());
            game.Do("wait 3");
            Assert.Contains("[ContinueButton]", game.Screen());
            game.Do("wait 1.5");
            Assert.Contains("[ReplayButton]", game.Screen());
            Assert.Equal(0, WindIsComing.Instance.Data.Glider.continueCount);
        }

        // At 25 frames a second the countdown still lasts five seconds.
        using (Game game = Start())
        {
            ToContinue(game);
            // At 0.04 s a frame, the foreground reads 90% after 3.6 s, and one more second reaches
            // game over.
            Engine.FrameTime = 0.04f;
            game.Do("wait 3.6");
            Assert.Contains("Foreground: 90%", game.Screen());
            game.Do("wait 1");
            Assert.Contains("[ReplayButton]", game.Screen());
        }
    }

    [Fact]
    public void GameOverButtons()
    {
        using (Game game = Start(false, ("GAME_AD_REWARD", "3")))
        {
            // GAME_AD_REWARD set to 3 makes the ad button pay 3 diamonds, from 20 to 23 below.
            ToGameOver(game);

            // The first takeoff's achievement offers the gift.
            game.Do("click GiftButton", "wait 1.5");
            // The gift pays 20 diamonds, shown first by the label and then in the save and on the
            // meter.
            Assert.Contains("GetDiaLabel: + 20", game.Screen());
            game.Do("wait 2");
            Assert.Equal(20, game.Save.dia);
            Assert.Contains("Dia: 20", game.Screen());

            game.Do("click AdsButton", "wait 3");
            string paid = game.Screen();
            Assert.Equal(23, game.Save.dia);
            // Once used, the ad button and the gift button are gone.
            Assert.DoesNotContain("[AdsButton]", paid);
            Assert.DoesNotContain("[GiftButton]", paid);

            // The star button opens the store page, and the share button shares the same link.
            Assert.Contains("open url: https://play.google.com/store/apps/details?id=", game.Do("click StarButton"));
            Assert.Contains("share: https://play.google.com/store/apps/details?id=", game.Do("click ShareButton"));

            game.Do("click ReplayButton", "wait 0.5");
            // Replay starts over in TAKEOFF with a score of 0 and the continue count reset.
            Assert.Equal("0", Label(game.Screen(), "Score"));
            Assert.Equal(GameConsts.GAME_STATE.TAKEOFF, WindIsComing.Instance.gameState);
            Assert.Equal(0, WindIsComing.Instance.Data.Glider.continueCount);

            ToGameOver(game);
            // The gift has been taken, so the second game over offers none.
            Assert.DoesNotContain("[GiftButton]", game.Screen());
            game.Do("click HomeButton", "wait 1");
            Assert.Contains("[PlayButton]", game.Screen());
        }
    }

    [Fact]
    public void GiftEveryTenthTakeoffAndInterstitialEveryThirdWhileAdsAreOn()
    {
        using (Game game = new Game().ToTitle())
        {
            game.Save.help = false;
            // Eight takeoffs are saved and the first takeoff achievement is already unlocked, so
            // this run is the ninth.
            game.Save.total_takeoff = 8;
            game.Save.UnlockedAchievements.Add("ANDROID_ACHIEVEMENT_TAKEOFF_ID_0");
            int from = game.Output.Count;
            game.Do("click PlayButton");
            ToGameOver(game);
            // The ninth takeoff brings an interstitial and no gift. The tenth offers the gift, and
            // the save's gift flag stays false while it waits.
            Assert.Contains("interstitial ANDROID_INTERSTITIAL_AD_UNIT_ID shown", Since(game, from));
            Assert.DoesNotContain("[GiftButton]", game.Screen());

            game.Do("click ReplayButton", "wait 0.5");
            ToGameOver(game);
            Assert.Contains("[GiftButton]", game.Screen());
            Assert.False(game.Save.gift);
        }
    }
}
