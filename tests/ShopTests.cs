/*
 * Opens the shop from the title and works its glider carousel, purchase buttons and ads button,
 * checking the printed screen, the live save and what was written to disk. Slot cuts the screen
 * text at each [SlotButton] so an assertion sees only one slot's price label and buttons. Stored
 * reads prefs.json from the game's data folder, showing that the save was written and not just
 * changed in memory. Shown names the glider model the scene displays. Most tests click a slot's
 * SlotButton before its other buttons, because a button on an unselected slot only selects it.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The shop and its purchases, from the title menu's ShopButton.
/// </summary>
public class ShopTests
{
    /// <summary>Opens the shop from the title menu and returns its screen.</summary>
    private static string OpenShop(Game game)
    {
        return game.Do("click ShopButton", "wait 2", "screen");
    }

    /// <summary>What slot idx shows beside its name on the screen: its price and its buttons.</summary>
    private static string Slot(string screen, int idx)
    {
        // Part idx holds the labels printed for slot idx before its own slot button. Cutting at
        // the first GliderName keeps only the price and buttons, so part 1 becomes "DiaPrice:
        // 200\n[DiaButton]". A part without GliderName makes IndexOf return -1, and Substring then
        // throws.
        string part = screen.Split("[SlotButton]")[idx];
        part = part.Substring(0, part.IndexOf("GliderName:"));
        if (idx == 0)
        {
            // The first part also holds the menu's labels and the shop's own AdsButton.
            part = Regex.Replace(part, @"^(?s).*Dia: \d+\n(\[AdsButton\]\n)?", "");
        }
        return part.Trim();
    }

    /// <summary>The save as it was written to the data folder.</summary>
    private static string Stored(Game game)
    {
        // The save is kept as an escaped string inside prefs.json; unescaping turns \" back into
        // quotes so the tests can search for plain "key":value text.
        return Regex.Unescape(File.ReadAllText(Path.Combine(game.DataDir, "prefs.json")));
    }

    private static string Shown()
    {
        // The model the scene displays, which follows the selected slot in the shop and the
        // equipped glider outside it.
        return WindIsComing.Instance.Scene.Glider.gliderModelBase.name;
    }

    [Fact]
    public void CarouselSelectsASlotAndShowsItsGliderStatsAndButton()
    {
        using (Game game = new Game().ToTitle())
        {
            string shop = OpenShop(game);
            // Slots 0 to 34. Glider 0 starts owned and equipped, so its slot shows only
            // PlayButton, and the stats shown are glider 0's.
            Assert.Equal(35, Regex.Matches(shop, @"\[SlotButton\]").Count);
            Assert.Contains("GliderSpeed: speed 20m/s", shop);
            Assert.Contains("GliderWeight: weight 7.5g", shop);
            Assert.Equal("[PlayButton]", Slot(shop, 0));
            Assert.Equal("DiaPrice: 200\n[DiaButton]", Slot(shop, 1));
            Assert.Equal("AdsPrice: 2\n[AdsButton]", Slot(shop, 8));
            Assert.Equal("[StarButton]", Slot(shop, 25));
            Assert.Equal("[ShareButton]", Slot(shop, 26));
            Assert.Equal("[NoAdsButton]", Slot(shop, 27));
            Assert.Equal("AdsPrice: 20\n[AdsButton]", Slot(shop, 34));

            // Glider 5 is not owned, so its stats show as ??? but its model is still displayed and
            // shopSelectIdx moves to 5.
            shop = game.Do("click GliderSlot_05/SlotButton", "wait 1", "screen");
            Assert.Contains("GliderSpeed: speed ???m/s", shop);
            Assert.Contains("GliderWeight: weight ???g", shop);
            Assert.Equal("Glider_05", Shown());
            Assert.Equal(5, WindIsComing.Instance.Data.Glider.shopSelectIdx);

            shop = game.Do("click GliderSlot_00/SlotButton", "wait 1", "screen");
            Assert.Contains("GliderSpeed: speed 20m/s", shop);
            Assert.Equal("Glider_00", Shown());
        }
    }

    [Fact]
    public void ButtonOfASlotNotSelectedOnlySelectsIt()
    {
        using (Game game = new Game().ToTitle())
        {
            game.Save.dia = 1000;
            OpenShop(game);

            // Both clicks land on slots that are not selected: the first selects 1 and the second
            // moves the selection to 25. So nothing is bought, no link opens and all 1000 diamonds
            // stay.
            string shop = game.Do("click GliderSlot_01/DiaButton", "wait 1", "click GliderSlot_25/StarButton", "wait 1", "screen");
            Assert.DoesNotContain("open url", shop);
            Assert.Equal(25, WindIsComing.Instance.Data.Glider.shopSelectIdx);
            Assert.Equal(1000, game.Save.dia);
            Assert.Equal(new[] { 0 }, game.Save.buy_glider);
            Assert.Equal("Glider_25", Shown());
        }
    }

    [Fact]
    public void DiaButtonBuysTheGliderOnlyWithEnoughDiamonds()
    {
        using (Game game = new Game().ToTitle())
        {
            // 199 is one short of the 200 price, so the click changes nothing. At exactly 200 the
            // purchase leaves 0 diamonds and 200 spent, then equips glider 1, whose speed label
            // reads 20.1 against glider 0's 20.
            game.Save.dia = 199;
            OpenShop(game);
            string shop = game.Do("click GliderSlot_01/SlotButton", "wait 1", "click GliderSlot_01/DiaButton", "wait 3", "screen");
            Assert.Equal("DiaPrice: 200\n[DiaButton]", Slot(shop, 1));
            Assert.Equal(199, game.Save.dia);
            Assert.Equal(new[] { 0 }, game.Save.buy_glider);

            game.Save.dia = 200;
            shop = game.Do("click GliderSlot_01/DiaButton", "wait 3", "screen");
            Assert.Equal("[PlayButton]", Slot(shop, 1));
            // Glider 0 is still owned but no longer equipped, so its slot offers UnSelectButton.
            Assert.Equal("[UnSelectButton]", Slot(shop, 0));
            Assert.Contains("Dia: 0", shop);
            Assert.Contains("GliderSpeed: speed 20.1m/s", shop);
            Assert.Equal(0, game.Save.dia);
            Assert.Equal(200, game.Save.spend_dia);
            Assert.Equal(new[] { 0, 1 }, game.Save.buy_glider);
            Assert.Equal(1, game.Save.glider_idx);
            // Checks the file as well as memory, showing that the purchase was written out.
            Assert.Contains("\"glider_idx\":1,", Stored(game));
            Assert.Contains("\"buy_glider\":[0,1]", Stored(game));
        }
    }

    [Fact]
    public void AdsButtonCountsVideosDownToTheUnlockCappedAtThePrice()
    {
        // Each glider video here reports reward 3 against a shown price of 2. After the first,
        // ad_glider13 is 3 and the slot still shows its AdsButton. After the second it is 5, and
        // glider 13 is bought and equipped.
        using (Game game = new Game(null, ("GAME_AD_REWARD", "3")).ToTitle())
        {
            OpenShop(game);
            string shop = game.Do("click GliderSlot_13/SlotButton", "wait 1", "click GliderSlot_13/AdsButton", "wait 1", "screen");
            // Glider videos use reward unit ID_1, while the shop's own AdsButton uses ID_0.
            Assert.Contains("rewarded video ANDROID_REWARD_VIDEO_AD_UNIT_ID_1 reward 3", shop);
            Assert.Equal("AdsPrice: 2\n[AdsButton]", Slot(shop, 13));
            Assert.Equal(3, game.Save.ad_glider13);
            Assert.DoesNotContain(13, game.Save.buy_glider);

            shop = game.Do("click GliderSlot_13/AdsButton", "wait 3", "screen");
            Assert.Equal("[PlayButton]", Slot(shop, 13));
            Assert.Equal(5, game.Save.ad_glider13);
            Assert.Equal(2, game.Save.total_ads);
            Assert.Equal(new[] { 0, 13 }, game.Save.buy_glider);
            Assert.Equal(13, game.Save.glider_idx);
        }
    }

    [Fact]
    public void StarAndShareButtonsOpenTheLinkAndUnlockTheirGliders()
    {
        using (Game game = new Game().ToTitle())
        {
            OpenShop(game);
            // The star button opens the store page, and the share button prints a share line with
            // the same link. Each one unlocks and equips its glider, so slot 25 drops back to
            // UnSelectButton once 26 is equipped.
            string shop = game.Do("click GliderSlot_25/SlotButton", "wait 1", "click GliderSlot_25/StarButton", "wait 3", "screen");
            Assert.Contains("open url: https://play.google.com/store/apps/details?id=alrador.windiscoming", shop);
            Assert.Equal("[PlayButton]", Slot(shop, 25));
            Assert.Contains("GliderWeight: weight 10g", shop);
            Assert.Equal(25, game.Save.glider_idx);

            shop = game.Do("click GliderSlot_26/SlotButton", "wait 1", "click GliderSlot_26/ShareButton", "wait 3", "screen");
            Assert.Contains("share: https://play.google.com/store/apps/details?id=alrador.windiscoming", shop);
            Assert.Equal("[PlayButton]", Slot(shop, 26));
            Assert.Equal("[UnSelectButton]", Slot(shop, 25));
            Assert.Equal(new[] { 0, 25, 26 }, game.Save.buy_glider);
            Assert.Contains("\"buy_glider\":[0,25,26]", Stored(game));
        }
    }

    [Fact]
    public void UnpaidNoAdsPurchaseShowsTheFailDialogAndReturnsToTheShop()
    {
        using (Game game = new Game().ToTitle())
        {
            OpenShop(game);
            // No paid answer is set, so the store declines the no-ads product as unpaid. Answering
            // no to the fail dialog returns to the shop with nothing bought and ads still on.
            string shop = game.Do("click GliderSlot_27/SlotButton", "wait 1", "click GliderSlot_27/NoAdsButton", "wait 1", "screen");
            Assert.Contains("store: purchase alrador.windiscoming_00 declined (unpaid)", shop);
            Assert.Contains("dialog: purchase fail text (yes, no)", shop);

            shop = game.Do("no", "wait 2", "screen");
            Assert.DoesNotContain("dialog:", shop);
            Assert.Contains("[BackButton]", shop);
            Assert.Equal("[NoAdsButton]", Slot(shop, 27));
            Assert.True(game.Save.ads);
            Assert.Equal(new[] { 0 }, game.Save.buy_glider);
            Assert.DoesNotContain("AppInfo:", shop);
        }
    }

    [Fact]
    public void PaidOrDuplicateNoAdsPurchaseRemovesAdsAndUnlocksGlider27()
    {
        // Runs the same checks twice, each with a fresh Game: once with the next purchase paid and
        // once answered as a duplicate. Both end with ads removed and glider 27 owned; only the
        // dialog text differs.
        foreach ((System.Action answer, string dialog) in new (System.Action, string)[] { (StandInStore.PayNextPurchase, "success"), (StandInStore.DuplicateNextPurchase, "already") })
        {
            using (Game game = new Game().ToTitle())
            {
                OpenShop(game);
                // The answer is set after the shop opens and before the click that starts the
                // purchase.
                answer();
                string shop = game.Do("click GliderSlot_27/SlotButton", "wait 1", "click GliderSlot_27/NoAdsButton", "wait 1", "screen");
                Assert.Contains("ads: banner ANDROID_BANNER_AD_UNIT_ID removed", shop);
                Assert.Contains("dialog: purchase " + dialog + " text (ok)", shop);
                Assert.False(game.Save.ads);
                // Besides the banner, no interstitial is left ready once ads are removed.
                Assert.False(WindIsComing.Instance.Ads.ReadyInterstitialAd());
                Assert.Contains("AppInfo: no ads text", shop);

                // Closing the ok dialog equips glider 27, and the stored save then shows ads off
                // and 27 owned.
                shop = game.Do("ok", "wait 3", "screen");
                Assert.Equal("[PlayButton]", Slot(shop, 27));
                Assert.Equal("[UnSelectButton]", Slot(shop, 0));
                Assert.Equal(27, game.Save.glider_idx);
                Assert.True(game.Save.noads_glider27);
                Assert.Contains("\"ads\":false", Stored(game));
                Assert.Contains("\"buy_glider\":[0,27]", Stored(game));
            }
        }
    }

    [Fact]
    public void UnSelectEquipsPlayLeavesAndBackReturnsWithTheEquippedGlider()
    {
        using (Game game = new Game().ToTitle())
        {
            // BuyGlider marks 3 as owned without equipping it, so its slot offers UnSelectButton.
            WindIsComing.Instance.Data.BuyGlider(3);
            string shop = OpenShop(game);
            Assert.Equal("[UnSelectButton]", Slot(shop, 3));

            shop = game.Do("click GliderSlot_03/SlotButton", "wait 1", "click GliderSlot_03/UnSelectButton", "wait 1", "screen");
            Assert.Equal("[PlayButton]", Slot(shop, 3));
            Assert.Equal("[UnSelectButton]", Slot(shop, 0));
            Assert.Equal(3, game.Save.glider_idx);
            Assert.Contains("\"glider_idx\":3,", Stored(game));

            // Selecting unowned glider 5 and then going back returns to the title with the
            // equipped Glider_03 shown, not the selected one.
            string title = game.Do("click GliderSlot_05/SlotButton", "wait 1", "click BackButton", "wait 2", "screen");
            Assert.Contains("[ShopButton]", title);
            Assert.DoesNotContain("[SlotButton]", title);
            Assert.Equal("Glider_03", Shown());

            OpenShop(game);
            // The PlayButton of the equipped slot also leaves the shop for the title, and so does
            // Escape below.
            title = game.Do("click GliderSlot_03/PlayButton", "wait 2", "screen");
            Assert.Contains("[ShopButton]", title);
            Assert.DoesNotContain("[SlotButton]", title);

            OpenShop(game);
            title = game.Do("key Escape", "wait 2", "screen");
            Assert.Contains("[ShopButton]", title);
            Assert.DoesNotContain("[BackButton]", title);
        }
    }

    [Fact]
    public void ShopAdsButtonPaysItsDiamondsThroughTheGiftEffect()
    {
        using (Game game = new Game(null, ("GAME_AD_REWARD", "3")).ToTitle())
        {
            OpenShop(game);
            // The reward comes in two steps. At 0.5 s the video line is printed but Dia is still
            // 0; three seconds later the 3 diamonds have been added to dia, total_dia and
            // total_ads and written to prefs.json.
            string shop = game.Do("click ShopUI/Ads/AdsButton", "wait 0.5", "screen");
            Assert.Contains("rewarded video ANDROID_REWARD_VIDEO_AD_UNIT_ID_0 reward 3", shop);
            Assert.Contains("Dia: 0", shop);
            Assert.Equal(0, game.Save.dia);

            shop = game.Do("wait 3", "screen");
            Assert.Contains("Dia: 3", shop);
            Assert.Contains("[BackButton]", shop);
            Assert.DoesNotContain("Dia: 3\n[AdsButton]", shop);
            Assert.Equal(3, game.Save.dia);
            Assert.Equal(3, game.Save.total_dia);
            Assert.Equal(1, game.Save.total_ads);
            Assert.Contains("\"dia\":3,", Stored(game));
        }
    }

    [Fact]
    public void VideoThatCannotLoadShowsTheAdFailDialogAndTheShopAgain()
    {
        // GAME_ADS set to nofill makes the video fail to load. The ok dialog returns to the shop
        // with its AdsButton and still 0 diamonds.
        using (Game game = new Game(null, ("GAME_ADS", "nofill")).ToTitle())
        {
            OpenShop(game);
            string shop = game.Do("click ShopUI/Ads/AdsButton", "wait 1", "screen");
            Assert.Contains("dialog: ads fail text (ok)", shop);

            shop = game.Do("ok", "wait 2", "screen");
            Assert.DoesNotContain("dialog:", shop);
            Assert.Contains("Dia: 0\n[AdsButton]", shop);
            Assert.Contains("[BackButton]", shop);
            Assert.Equal(0, game.Save.dia);
        }
    }
}
