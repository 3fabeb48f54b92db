/*
 * Drives the garage, shop and crate screens through typed commands, then checks what is shown,
 * what was printed, the saved prefs and the test server's item and crate records. Garage signs in
 * a known player, starts the host and opens the garage. The helpers read the scene by object name,
 * so each assertion depends on which named objects are active. Server records and prefs are mostly
 * set before Start, so the run begins with them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest
{
    string Txt(string name) => host.Find(name).GetComponent<Text>().text;
    /// <summary>
    /// Gives the first k from 1 to 4 whose prefix+k object is active, so an active rarete2 gives 2;
    /// First throws when none is active, which fails the test.
    /// </summary>
    int Rarity(string prefix) => Enumerable.Range(1, 4).First(k => Shown(prefix + k));
    /// <summary>
    /// Exactly one of the three label objects must be active; Single throws on none or on more than
    /// one.
    /// </summary>
    string Label(string prefix) => new[] { "rare", "legendaire", "epique" }.Single(n => Shown(prefix + n));
    /// <summary>
    /// Lists the active reward cards among 24 boost and 14 car cards; an empty array means no card
    /// is on screen.
    /// </summary>
    string[] Cards() => Enumerable.Range(1, 24).Select(k => "card_boost" + k)
        .Concat(Enumerable.Range(1, 14).Select(k => "card_car" + k)).Where(Shown).ToArray();

    void Items(string type, params string[] ids) => server.State.ItemsOf(Id, type).AddRange(ids);

    /// <summary>
    /// Waits out the first 3 seconds of the run before opening the garage, then gives it half a
    /// second to load.
    /// </summary>
    void Garage()
    {
        Account();
        Start();
        Do("wait 3", "LoadManager.LoadGarage", "wait 0.5");
    }

    // The first main asks the items before sign-in (no id yet): the player's come when main loads again.
    string BackToMain() => Do("wait 3", "LoadManager.LoadGarage", "wait 0.5", "ExitScript.ClickExit", "wait 1");

    [Fact]
    public void BrowseUnlockSelectCarsSwitchTabsAndExit()
    {
        Garage();
        // Each right step waits 1.1 s; the first step shows car 2, priced 2.49€, rare and still
        // locked.
        var log = Do("garageScript.right", "wait 1.1");
        Assert.True(Txt("prix_car") == "2.49€" && Shown("rare") && Shown("unlock_car"));
        // 0.2 s after the unlock, the server lists car 2 as owned and its unlock button is gone.
        log += Do("garageScript.unlock", "wait 0.2");
        Assert.True(server.State.ItemsOf(Id, "car").Contains("2") && !Shown("unlock_car"));
        // Car 3 is locked behind the like-us panel and has no price button.
        log += Do("garageScript.right", "wait 1.1");
        Assert.True(Shown("likeuslock") && !Shown("unlock_car"));
        // Car 3 is selected as skincar3, and going left shows car 2 without its unlock button
        // because it is owned now.
        log += Do("garageScript.SelectPref", "garageScript.left", "wait 1.1");
        Assert.True(PlayerPrefs.GetString("Player_car") == "skincar3" && Txt("prix_car") == "2.49€" && !Shown("unlock_car"));
        Assert.True(log.Contains("unlock2") && log.Contains("like_us") && log.Contains("selectskincar3"));
        // The boost tab hides the car tab, and the crate tab hides both the boost tab and the
        // garage support panel.
        Do("ChooseGarageCanvas.chooseBoost");
        Assert.True(Shown("chooseboost") && Shown("BoostTurbo") && !Shown("choosecar"));
        Do("ChooseGarageCanvas.chooseCoffre");
        Assert.True(Shown("choosecoffre1") && Shown("choosecoffre2") && !Shown("chooseboost") && !Shown("supportgarage"));
        Assert.Contains("[scene] main", Do("ExitScript.ClickExit"));
    }

    [Fact]
    public void BrowseUnlockAndSelectBoosts()
    {
        Garage();
        // From boost 1, four plus steps and one minus step land on boost 4 (BoostEffect5 hidden),
        // priced 1.99€, rare and locked.
        var log = Do("SelectBoost.ClickPlus", "SelectBoost.ClickPlus", "SelectBoost.ClickPlus", "SelectBoost.ClickPlus", "SelectBoost.ClickMoins");
        Assert.True(Shown("BoostEffect4") && !Shown("BoostEffect5") && Txt("prix_boost") == "1.99€" && Shown("boost_rare") && Shown("unlock_boost"));
        log += Do("SelectBoost.ClickUnlock", "wait 0.2", "SelectBoost.ClickSelect");
        Assert.True(server.State.ItemsOf(Id, "boost").Contains("4") && !Shown("unlock_boost"));
        Assert.True(PlayerPrefs.GetString("BoostEffect") == "4" && log.Contains("unlock4") && log.Contains("select4"));
    }

    [Fact]
    public void CrateCountBuyAndOpenShowsTheUnlockedCardFor7s()
    {
        // The server holds one crate for the player before the run, and the garage shows it as
        // HaveCrate.nb_crate.
        server.State.Crates[Id] = 1;
        Garage();
        Assert.Equal(1, HaveCrate.nb_crate);
        // Buying adds a crate both on the server and in the game's count, so 1 becomes 2.
        Assert.Contains("purchassement !!!", Do("CaiseOpenning.clickBuy", "wait 0.2"));
        Assert.True(server.State.CratesOf(Id) == 2 && HaveCrate.nb_crate == 2);
        // Opening spends a crate (2 becomes 1) and shows exactly one reward card.
        Do("CaiseOpenning.ClickOpen", "wait 0.5");
        var card = Assert.Single(Cards());
        var type = card.StartsWith("card_car") ? "car" : "boost";
        // The item comes from the card name: card_car5 loses card_ to give car5, then car to give
        // 5, which must be among the player's car items.
        Assert.Contains(card["card_".Length..].Replace(type, ""), server.State.ItemsOf(Id, type));
        Assert.True(Shown("CARD_main") && server.State.CratesOf(Id) == 1 && HaveCrate.nb_crate == 1);
        // At 6.5 s after opening the card is still shown; at 7.5 s the card and CARD_main are
        // hidden and the choice canvas is back.
        Do("wait 6");
        Assert.True(Shown(card));
        Do("wait 1");
        Assert.True(!Shown(card) && !Shown("CARD_main") && Shown("choose_canvas"));
    }

    [Fact]
    public void ItemsListComesFromTheServer()
    {
        Account();
        Items("car", "2", "5");
        Items("boost", "4");
        Start();
        // The item lists arrive as JSON with cars before boosts, in the server's stored order, and
        // are kept in getDataItemListe.
        Assert.Contains("{\"AllCar\":[\"2\",\"5\"],\"AllBoost\":[\"4\"],", BackToMain());
        Assert.Equal(new[] { "2", "5" }, getDataItemListe.itemListeCar.Cast<string>());
        Assert.Equal(new[] { "4" }, getDataItemListe.itemListeBoost.Cast<string>());
    }

    [Fact]
    public void ShopGivesCratesAndPremium()
    {
        Account();
        Start();
        // Within 0.1 s the server holds five crates and a success message shows over the shop.
        Do("wait 3", "LoadManager.ShopCanvas", "ShopPurchase.BuyFiveCrate", "wait 0.1");
        Assert.True(Shown("succes_message") && Shown("AffShop") && server.State.CratesOf(Id) == 5);
        // 3.6 s after the purchase, both the message and the shop are closed.
        Do("wait 3.5");
        Assert.True(!Shown("succes_message") && !Shown("AffShop"));
        // Ten more crates give 5 + 10 = 15, and the shop closes on its own again.
        Do("LoadManager.ShopCanvas", "ShopPurchase.BuyTenCrate", "wait 3.6");
        Assert.True(server.State.CratesOf(Id) == 15 && !Shown("AffShop"));
        Do("LoadManager.ShopCanvas", "ShopPurchase.AffPremium", "wait 0.2");
        Assert.True(Shown("canvasLvl") && Shown("Premium"));
        Do("ShopPurchase.ExitShop");
        Assert.False(Shown("AffShop"));
    }

    [Fact]
    public void NewPlayerGetsTheBundleAndProfilePicture()
    {
        Start();
        // The profile image is the pictureprof sprite until the bundle is in; after 3 s it shows
        // an 8x8 texture made from the download.
        Assert.Contains("imagePic: [pictureprof]", Do("screen"));
        Assert.Contains("imagePic: [8x8]", Do("wait 3", "screen"));
        Assert.NotNull(host.Find("AllScene(Clone)"));
    }

    [Fact]
    public void TryingALevelLoadsThePlayerBesideIt()
    {
        Start();
        // Loading try_level also loads player_instance, so the car (carcube) is there with the
        // level's objects.
        var log = Do("load try_level");
        Assert.True(log.Contains("[scene] try_level") && log.Contains("[scene] player_instance"));
        Assert.True(Shown("TryLvl") && Shown("finish") && Shown("carcube"));
    }

    [Fact]
    public void PriceAndRarityTablesOfCarsAndBoosts()
    {
        Garage();
        // Describes the current car as its price and rarity, then u plus the label when locked and
        // L when the like-us lock shows; car 2 reads 2.49€2urare.
        string Car() => Txt("prix_car") + Rarity("rarete") + (Shown("unlock_car") ? "u" + Label("") : "") + (Shown("likeuslock") ? "L" : "");
        string Boost() => Txt("prix_boost") + Rarity("boost_rarete") + (Shown("unlock_boost") ? "u" + Label("boost_") : "");
        // Thirteen right steps walk cars 2 to 14 in the order of the expected table.
        var cars = Enumerable.Range(2, 13).Select(_ => { Do("garageScript.right", "wait 1.1"); return Car(); });
        Assert.Equal("2.49€2urare 0€1L 0€1 3.49€3ulegendaire 2.49€2urare 3.49€3ulegendaire 4.99€4uepique 3.49€3ulegendaire"
            + " 4.99€4uepique 3.49€3ulegendaire 2.49€2urare 4.99€4uepique 4.99€4uepique", string.Join(" ", cars));
        var boosts = Enumerable.Range(2, 23).Select(_ => { Do("SelectBoost.ClickPlus"); return Boost(); });
        // B repeats one token n times, so the table reads boosts 2 and 3 free, 4–7 rare at 1.99€,
        // 8–15 legendaire at 2.99€, 16 epique, 17 legendaire and 18–24 epique at 3.99€: 23 tokens.
        string B(string p, int r, string l, int n) => string.Join(" ", Enumerable.Repeat(p + r + "u" + l, n));
        Assert.Equal(string.Join(" ", "0€1 0€1", B("1.99€", 2, "rare", 4), B("2.99€", 3, "legendaire", 8), B("3.99€", 4, "epique", 1),
            B("2.99€", 3, "legendaire", 1), B("3.99€", 4, "epique", 7)), string.Join(" ", boosts));
    }

    [Fact]
    public void OwnedItemsOnTheServerAndTheLikeUsPrefLiftTheLocks()
    {
        Account();
        // The server lists car 2 and boost 4 among the owned items, and the like-us pref is saved
        // before the run.
        Items("car", "6", "2");
        Items("boost", "9", "4");
        PlayerPrefs.SetString("Like_us_car", "1");
        Start();
        BackToMain();
        // Once back from main with the items loaded, car 2 has no unlock button and car 3 no
        // like-us lock.
        Do("LoadManager.LoadGarage", "wait 0.5", "garageScript.right", "wait 1.1");
        Assert.True(Txt("prix_car") == "2.49€" && !Shown("unlock_car"));
        Do("garageScript.right", "wait 1.1");
        Assert.False(Shown("likeuslock"));
        Do("SelectBoost.ClickPlus", "SelectBoost.ClickPlus", "SelectBoost.ClickPlus");
        Assert.True(Txt("prix_boost") == "1.99€" && !Shown("unlock_boost"));
    }

    [Fact]
    public void OpeningWithNoCrateOrAStaleCountGivesNoCard()
    {
        Garage();
        server.State.Crates[Id] = 1; // the game counted 0: it must not ask
        // With a count of 0, opening shows nothing and leaves the server's crate untouched.
        Do("CaiseOpenning.ClickOpen", "wait 1");
        Assert.True(Cards().Length == 0 && !Shown("CARD_main") && server.State.CratesOf(Id) == 1);
        // Leaving and coming back reads the count again, which gives the server's 1.
        Do("ExitScript.ClickExit", "wait 1", "LoadManager.LoadGarage", "wait 0.5");
        Assert.Equal(1, HaveCrate.nb_crate);
        server.State.Crates[Id] = 0; // the game counts 1: the server answers nocrate
        // The server answers nocrate: nothing is given, the count stays 1 and the garage choice is
        // back.
        Assert.Contains("nocrate", Do("CaiseOpenning.ClickOpen", "wait 1"));
        Assert.True(Cards().Length == 0 && !Shown("CARD_main") && HaveCrate.nb_crate == 1 && Shown("choose_canvas"));
        Assert.Empty(server.State.ItemsOf(Id, "car").Concat(server.State.ItemsOf(Id, "boost")));
        server.State.Crates[Id] = 1;
        Do("CaiseOpenning.ClickOpen", "wait 0.5");
        Assert.Single(Cards());
    }

    [Fact]
    public void NetworkErrorOpeningACrateGivesTheGarageBack()
    {
        server.State.Crates[Id] = 1;
        Garage();
        // Web.Send reads GAME_SERVER on every request, so from here on the open fails to connect.
        ServerUnreachable();
        Assert.Contains(" Send Datas Error ", Do("CaiseOpenning.ClickOpen", "wait 6"));
        Assert.True(Cards().Length == 0 && Shown("choose_canvas"));
    }

    [Fact]
    public void ItemsListIsOneWhenThePlayerHasNone()
    {
        Account();
        Start();
        BackToMain();
        // A player with no items gets a list holding only "1" for both cars and boosts.
        Assert.True(getDataItemListe.itemListeCar.Cast<string>().SequenceEqual(new[] { "1" })
            && getDataItemListe.itemListeBoost.Cast<string>().SequenceEqual(new[] { "1" }));
    }
}
