/*
 * Drives the main menu, sign-in, account creation, circuit choice and party loading through typed
 * commands. The tests check the printed scene loads, the GoogleID statics, the saved prefs, the
 * shown objects and the test server's accounts. Most tests sign in a known player with Account
 * before Start; the others begin as a new player, whom the server answers with noAccount. Random
 * circuit and environment draws are checked by repeating loads and comparing the set of results.
 * Premium expiry is checked by dating the premium start some days before today.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Text = UnityEngine.UI.Text;

public class MenuTests : GameTest
{
    /// <summary>
    /// Scene names indexed by env_number; index 0 is empty, since the tests expect environments 1
    /// to 4.
    /// </summary>
    static readonly string[] Envs = { "", "Big_city", "Space", "Ice", "fantasy2" };

    string TextOf(string name) => host.Find(name).GetComponent<Text>().text;
    static string Pref(string key) => PlayerPrefs.GetString(key);
    creatAcountInput Form => host.Script<creatAcountInput>();

    // A new player signed in, with the account panel opened by a menu entry.
    void NewPlayerAtAccountPanel()
    {
        Start();
        Do("wait 3", "LoadManager.PlayOnline");
    }

    [Fact]
    public void KnownPlayerGetsProfileAndBackInMainTheGameplayChoice()
    {
        // Rank 5 and RemoveAds 1 on the server come back in GoogleID as the strings "5" and "1".
        var a = Account();
        a.Rank = 5;
        a.RemoveAds = 1;
        PlayerPrefs.SetString("do_tuto", "false");
        Start();
        // One second is enough for sign-in: the welcome panel shows, and firstco is false because
        // the account exists.
        Do("wait 1");
        Assert.Contains("Signed in as p1", output.ToString());
        Assert.True(Shown("congrat") && GoogleID.isAuthentified && !GoogleID.firstco);
        Assert.Equal(("p1", "Racer", "Racer", "5", "1", 0, 0),
            (GoogleID.IDuser, GoogleID.pseudo, TextOf("affUserName"), GoogleID.rank, GoogleID.remove_ads, GoogleID.nb_party, GoogleID.premium));
        // No prefs were saved, so these are the defaults written during start: the first car,
        // boost 1, level 1 unlocked, normal mode, no training and environment 1.
        Assert.Equal(("skincar1", "1", 1, "normal", "false", "1"), (Pref("Player_car"), Pref("BoostEffect"),
            PlayerPrefs.GetInt("unlock_lvl"), Pref("gameplay_mode"), Pref("do_training"), Pref("env_number")));
        Do("wait 2");
        Assert.False(Shown("congrat") || Shown("loading_anim"));
        // Leaving the garage goes back to main, which then shows the gameplay choice panel.
        Assert.Contains("[scene] main", Do("LoadManager.LoadGarage", "ChooseGarageCanvas.ExitGarage"));
        Assert.True(Shown("panneauGameplay") && !Shown("loading_anim"));
    }

    [Fact]
    public void ValidPseudoCreatesTheAccount()
    {
        NewPlayerAtAccountPanel();
        // "ab" is refused: the message replaces the typed text, the display turns red and no
        // account reaches the server.
        Do("type creatAcountInput.InputPseudo ab", "creatAcountInput.ValidationForm");
        Assert.Equal(("Pseudo invalid !", Color.red), (Form.InputPseudo.text, Form.DisplayPseudo.color));
        Assert.Empty(server.State.Accounts);
        // A valid pseudo creates the account within 2 s, updates GoogleID and closes the panel.
        Do("type creatAcountInput.InputPseudo Racer", "creatAcountInput.ValidationForm", "wait 2");
        Assert.Equal(("Racer", "Racer", false), (server.State.Accounts[Id].Pseudo, GoogleID.pseudo, GoogleID.firstco));
        Assert.False(Shown("create_account"));
    }

    [Fact]
    public void MenuEntriesOpenPanelsAndScenes()
    {
        Account();
        Start();
        // The ranking, shop and solo panels can all be open at once; solo sets mode_jeu.
        Do("wait 3", "LoadManager.LoadRanking", "LoadManager.ShopCanvas", "LoadManager.LoadSolo");
        Assert.True(Shown("canvas_ranking") && Shown("AffShop") && Shown("canvas_space"));
        Assert.Equal("solo", Pref("mode_jeu"));
        // ExitGame only records the quit request with the host, so the commands after it still
        // run.
        Do("LoadManager.ExitGame");
        Assert.True(EngineHost.QuitRequested);
        // Online play sets compet and loads LoadParty; training loads the same scene after setting
        // do_training.
        Assert.Contains("[scene] LoadParty", Do("LoadManager.PlayOnline"));
        Assert.Equal("compet", Pref("mode_jeu"));
        Assert.Contains("[scene] LoadParty", Do("load main", "LoadManager.LoadTraining"));
        Assert.Equal("true", Pref("do_training"));
        Assert.Contains("[scene] garage", Do("load main", "LoadManager.LoadGarage"));
    }

    [Fact]
    public void EasyModeGrowsItsButtonIsStoredAndShownAtStart()
    {
        Start();
        // Choosing easy grows its button to 1.1, shrinks normal to 0.75 and saves the mode.
        var s = Do("wait 3", "GameplayManager.Clickeasy", "where Easy_mode", "where normal");
        Assert.Contains("Easy_mode at (-200, 0, 0) turned (0, 0, 0) size (1.1, 1.1, 1.1)", s);
        Assert.Contains("size (0.75, 0.75, 0.75)", s.Split('\n').Single(l => l.StartsWith("normal at")));
        Assert.Equal("easy", Pref("gameplay_mode"));
        Do("GameplayManager.AffPanneauGameplay", "GameplayManager.ValidNormal");
        Assert.Equal("normal", Pref("gameplay_mode"));
        Assert.False(Shown("panneauGameplay"));
        // After easy is confirmed and main reloads, the easy button starts at 1.1 again, from the
        // saved mode.
        Assert.Contains("size (1.1, 1.1, 1.1)", Do("GameplayManager.Valideasy", "load main", "where Easy_mode"));
    }

    [Fact]
    public void PlanetAndCircuitChoiceLoadsASoloParty()
    {
        Account();
        Start();
        // Ice is env_number 3 (Envs[3]) and opens the circuit panel in place of the planet panel.
        Do("wait 3", "LoadManager.LoadSolo", "choose_planet.choose_ice");
        Assert.Equal("3", Pref("env_number"));
        Assert.True(Shown("canvasLvl") && !Shown("canvas_space"));
        // Going left from circuit 1 wraps to 31, which is above the one unlocked level and above
        // 25, so it shows the lock and the premium panel and no ok button.
        Do("choose_circuit.ClickGauche", "wait 0.1");
        Assert.Equal(("circuit 31", "circuit31"), (TextOf("circuit_number"), Pref("map_name")));
        Assert.True(Shown("premium_panneau") && Shown("Cadena") && !Shown("bouton_ok"));
        Assert.Contains("[scene] LoadParty", Do("choose_circuit.ClickValid"));
    }

    [Fact]
    public void PartyLoadsTutorialThenDrawnRaceThenTrainingThenSoloChoice()
    {
        Account();
        Start();
        // With do_tuto not set to false, the first online party loads the tutorial and draws no
        // map.
        var s = Do("wait 3", "LoadManager.PlayOnline", "wait 0.1");
        Assert.Contains("[scene] Tuto", s);
        Assert.DoesNotContain("randomMap", s);
        Assert.Contains("[scene] main", Do("AndroidCarController.backbutton", "wait 3"));
        s = Do("LoadManager.PlayOnline", "wait 0.1");
        // The drawn number is read from the printed randomMap line, so randomMap12 gives
        // circuit12, which must match map_name.
        var map = "circuit" + Regex.Match(s, @"randomMap(\d+)").Groups[1].Value;
        Assert.Equal(map, Pref("map_name"));
        // A race loads the player first, then the environment named by env_number (3 gives Ice),
        // then the circuit.
        Assert.Contains($"[scene] player_instance\n[scene] {Envs[int.Parse(Pref("env_number"))]}\n[scene] {map}\n", s);
        Assert.Contains("[scene] training", Do("load main", "LoadManager.LoadTraining", "wait 0.1"));
        // A solo party uses the chosen Space planet and circuit 2 (one step right from 1), with no
        // draw.
        s = Do("load main", "LoadManager.LoadSolo", "choose_planet.choose_space", "choose_circuit.ClickDroit",
            "choose_circuit.ClickValid", "wait 0.1");
        Assert.Contains("[scene] player_instance\n[scene] Space\n[scene] circuit2\n", s);
        Assert.DoesNotContain("randomMap", s);
    }

    [Fact]
    public void PseudoRules_BadLengthOrForbiddenCharacterPostsNothing_TenCharactersPosted()
    {
        NewPlayerAtAccountPanel();
        // The refused pseudos: 11 characters, a space, an underscore, !, *, ç with a space, and a
        // slash; each one leaves the message in the input.
        foreach (var bad in new[] { "abcdefghijk", "a b", "ab_c", "bad!", "ab*c", "ça va", "a/b" })
        {
            Do("type creatAcountInput.InputPseudo " + bad, "creatAcountInput.ValidationForm");
            Assert.Equal("Pseudo invalid !", Form.InputPseudo.text);
        }
        Assert.Empty(server.State.Accounts);
        Assert.True(GoogleID.firstco && Shown("create_account"));
        // Exactly 10 characters is accepted and posted.
        Do("type creatAcountInput.InputPseudo abcdefghij", "creatAcountInput.ValidationForm");
        Assert.Equal("abcdefghij", server.State.Accounts[Id].Pseudo);
    }

    [Fact]
    public void CircuitBrowsing_WrapsAroundLocksAboveUnlockedPremiumAbove25AndDifficultyBadge()
    {
        PlayerPrefs.SetInt("unlock_lvl", 5);
        Start();
        Do("wait 3");
        // Sums up the panel: its label, the map pref, the lock, the ok button, the premium panel
        // and the one active difficulty badge.
        string State() => $"{TextOf("circuit_number")} {Pref("map_name")} lock:{Shown("Cadena")} ok:{Shown("bouton_ok")}"
            + $" premium:{Shown("premium_panneau")} badge:{Enumerable.Range(1, 4).Single(i => Shown("difficulty" + i))}";
        // Expected state for circuit n with 5 levels unlocked: locked above 5, badge 1 below 7, 2
        // below 15, 3 below 22 and 4 above; circuit 14 reads lock:True ok:False badge:2.
        string Expected(int n, bool premiumPanel) => $"circuit {n} circuit{n} lock:{n > 5} ok:{n <= 5} premium:{premiumPanel}"
            + $" badge:{(n < 7 ? 1 : n < 15 ? 2 : n < 22 ? 3 : 4)}";
        // Thirty right steps from circuit 1 visit 2 to 31 and then wrap to 1; the premium panel
        // shows only above 25.
        var order = Enumerable.Range(2, 30).Append(1).ToArray();
        Assert.Equal(order.Select(n => Expected(n, n > 25)), order.Select(_ => { Do("choose_circuit.ClickDroit", "wait 0.1"); return State(); }));
        // As a premium player, circuits 31 and 30 no longer show the premium panel, though both
        // stay locked.
        GoogleID.premium = 1;
        Assert.Equal(new[] { Expected(31, false), Expected(30, false) },
            new[] { 31, 30 }.Select(_ => { Do("choose_circuit.ClickGauche", "wait 0.1"); return State(); }));
    }

    [Fact]
    public void PartyDraw_CircuitRangeFollowsPartiesAndPremium_EnvironmentOneToFour_TutorialBeforeTraining()
    {
        Account();
        PlayerPrefs.SetString("do_tuto", "false");
        Start();
        Do("wait 3");
        PlayerPrefs.SetString("mode_jeu", "compet");
        var envs = new System.Collections.Generic.HashSet<string>();
        // Each case is parties, premium and the highest circuit: 7 parties give circuits 1 to 7
        // even with premium, and 8 parties give 1 to 25, or 1 to 31 with premium.
        foreach (var (parties, premium, top) in new[] { (7, 1, 7), (8, 0, 25), (8, 1, 31) })
        {
            // LoadParty reads these statics (set from the server at sign-in): set here for each range.
            GoogleID.nb_party = parties;
            GoogleID.premium = premium;
            // top × 16 draws (496 for top 31) make a missed circuit very unlikely, so the set of
            // drawn numbers must be exactly 1 to top.
            var maps = Enumerable.Range(0, top * 16).Select(_ =>
            {
                Do("load LoadParty");
                envs.Add(Pref("env_number"));
                return int.Parse(Pref("map_name")["circuit".Length..]);
            }).ToArray();
            Assert.Equal(Enumerable.Range(1, top), maps.Distinct().Order());
        }
        // Across all the draws, each environment from 1 to 4 came up, and no other.
        Assert.Equal(new[] { "1", "2", "3", "4" }, envs.Order());
        // With both the tutorial and training pending, the tutorial comes first.
        PlayerPrefs.SetString("do_tuto", "true");
        PlayerPrefs.SetString("do_training", "true");
        var s = Do("load LoadParty", "wait 0.1");
        Assert.Contains("[scene] Tuto", s);
        Assert.DoesNotContain("[scene] training", s);
    }

    [Fact]
    public void ServerAnswers_NoAccountSendsEveryEntryButShopToCreation_ExistingAccountEndsFirstco()
    {
        // Account is not called, so the server has no record and answers sign-in with noAccount.
        Start();
        Assert.Contains("noAccount", Do("wait 1"));
        Assert.True(GoogleID.firstco && Shown("congrat"));
        Assert.Equal("Player", TextOf("affUserName"));
        Do("wait 2");
        foreach (var entry in new[] { "LoadSolo", "LoadGarage", "LoadRanking", "LoadTraining", "ShopCanvas", "PlayOnline" })
        {
            // The panel is hidden before each entry so that the entry must show it again; only the
            // shop opens without an account, and no entry loads a scene.
            host.Find("create_account").SetActive(false);
            Assert.DoesNotContain("[scene]", Do("LoadManager." + entry));
            Assert.Equal(entry != "ShopCanvas", Shown("create_account"));
        }
        Account("Other");
        // The server answers user_deja_existant; the game keeps the typed pseudo and ends firstco,
        // while the server keeps Other.
        Assert.Contains("user_deja_existant", Do("type creatAcountInput.InputPseudo abc", "creatAcountInput.ValidationForm", "wait 2"));
        Assert.Equal(("abc", false, "Other"), (GoogleID.pseudo, GoogleID.firstco, server.State.Accounts[Id].Pseudo));
        Assert.False(Shown("create_account"));
    }

    [Fact]
    public void FailedSignIn_ShowsFail()
    {
        // An empty PLAYER_ID makes sign-in fail, so no account request is sent.
        Environment.SetEnvironmentVariable("PLAYER_ID", "");
        Start();
        var s = Do("wait 1");
        Assert.True(Shown("fail") && !GoogleID.isAuthentified);
        Assert.DoesNotContain("noAccount", s);
        Do("wait 2");
        Assert.False(Shown("loading_anim"));
    }

    [Fact]
    public void NetworkError_AccountCreationLeavesPlayerAsItWasAndLogs()
    {
        NewPlayerAtAccountPanel();
        ServerUnreachable();
        Assert.Contains(" Send Datas Error ", Do("type creatAcountInput.InputPseudo Racer", "creatAcountInput.ValidationForm", "wait 2"));
        // The pseudo and firstco stay as they were, and the panel stays open.
        Assert.Equal(("Player", true), (GoogleID.pseudo, GoogleID.firstco));
        Assert.True(Shown("create_account") && !Shown("loading_anim"));
        Assert.Empty(server.State.Accounts);
    }

    [Fact]
    public void ServerError_SignInShowsFailHidesTheLoadingAndKeepsThePlaceholderPicture()
    {
        // Every request gets HTTP 500, which Web.Send turns into an error message.
        ServerAnswersError();
        Start();
        Assert.Contains(" Send Datas Error ", Do("wait 1"));
        Assert.True(Shown("fail") && !GoogleID.firstco);
        // The profile picture stays pictureprof, and by 3 s the fail panel and the loading
        // animation are hidden.
        Assert.Contains("imagePic: [pictureprof]", Do("wait 2", "screen"));
        Assert.False(Shown("loading_anim") || Shown("fail"));
    }

    /// <summary>
    /// Level 1 ends after 31 days but not after 30; level 2 ends after 7 days but not after 6.
    /// </summary>
    [Theory]
    [InlineData(1, 31, true)]
    [InlineData(1, 30, false)]
    [InlineData(2, 7, true)]
    [InlineData(2, 6, false)]
    public void PremiumMonthOrTrialWeekOver_AsksTheUpdateAndEndsTheTrial(int level, int daysAgo, bool over)
    {
        Account();
        server.State.SetPremium(Id, level, DateTime.Today.AddDays(-daysAgo));
        Start();
        Do("wait 3");
        Assert.Equal(level, GoogleID.premium);
        // GoogleID keeps the level read at sign-in, while an expired premium is set back to 0 on
        // the server and the trial pref becomes desactive.
        Assert.Equal((over ? 0 : level, over), (server.State.Accounts[Id].Premium, Pref("trial") == "desactive"));
    }
}
