/*
 * Plays the racing game through a scripted host and checks what each race leaves behind. Each test
 * seeds player prefs and the fake server's state, then calls Race to start a fresh signed-in run
 * and walk the menu into a circuit. It then feeds Do commands: waits, touches and leaves between
 * named objects, keys, tilts and Class.Method button presses. The checks cover scene objects,
 * static restart counters, Time.timeScale, prefs, the text Do returns, and the parties and ghosts
 * the server recorded. Server state carries over when a test calls Race twice, so a second run can
 * see what the first run saved.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityStandardAssets.Vehicles.Car;
using Xunit;
using Text = UnityEngine.UI.Text;

public class RaceTests : GameTest
{
    /// <summary>
    /// Menu press sequences: Solo loads the solo mode and then confirms a circuit, while Online is
    /// a single press. Race uses Solo when no menu is given.
    /// </summary>
    static readonly string[] Solo = { "LoadManager.LoadSolo", "choose_circuit.ClickValid" }, Online = { "LoadManager.PlayOnline" };
    /// <summary>
    /// The in-race restart button; the third press in one race pauses the game on the last-try
    /// offer.
    /// </summary>
    const string Restart = "AndroidCarController.restart";

    /// <summary>
    /// Reads the string shown by the named object's UI Text component.
    /// </summary>
    string T(string name) => host.Find(name).GetComponent<Text>().text;
    Transform Car => host.Find("carcube").transform;
    /// <summary>
    /// Taken straight from the car controller's rigidbody, so it is the physics speed rather than
    /// any displayed value.
    /// </summary>
    Vector3 Velocity => host.Script<CarController>().m_Rigidbody.velocity;

    // A new run of the game signed in with an account, past the tutorial; then the menu entries into a race.
    string Race(string[] menu = null, string id = Id, string pseudo = "Racer")
    {
        // Cleared before each run so a static value from an earlier run in the same test does not
        // carry into this one.
        GoogleID.created = false;
        Environment.SetEnvironmentVariable("PLAYER_ID", id);
        // The fake server answers the login with this id and pseudo, so a second Race with another
        // id acts as a different player.
        server.State.Answer("/login.php", new Dictionary<string, string> { ["id_user"] = id, ["pseudo"] = pseudo });
        // Only set when absent, so a test that stored "true" beforehand still enters the tutorial.
        if (!PlayerPrefs.HasKey("do_tuto")) PlayerPrefs.SetString("do_tuto", "false");
        Start();
        // The first 3 s let the start settle before the menu presses, and the final 0.1 s lets the
        // race scene load. The returned log is searched by tests, for example for "noghost".
        return Do(new[] { "wait 3" }.Concat(menu ?? Solo).Append("wait 0.1").ToArray());
    }

    /// <summary>
    /// Waits the given seconds, touches the finish trigger, then allows 3 s for the end-of-race
    /// screens and server calls.
    /// </summary>
    string Finish(string after) => Do("wait " + after, "touch carcube finish", "wait 3");

    /// <summary>
    /// Three restarts 0.1 s apart, which reaches the paused last-try state.
    /// </summary>
    string ThirdRestart() => Do(Restart, "wait 0.1", Restart, "wait 0.1", Restart, "wait 0.1");

    [Fact]
    public void CarDrivesAndTurnsWithTheArrowsOnlyTheChosenCarShown()
    {
        // Picks the skin before the run; the last assertion checks that only skincar3 of the 14
        // skins is shown.
        PlayerPrefs.SetString("Player_car", "skincar3");
        Race();
        Assert.Null(host.Find("loading_canvas"));
        var z = Car.position.z;
        Do("AndroidCarController.right");
        Assert.True(Shown("aff_fleche_droite"));
        Do("wait 0.5", "AndroidCarController.Exit");
        var yaw = Car.eulerAngles.y;
        Assert.False(Shown("aff_fleche_droite"));
        // After 0.5 s of right arrow, the yaw lands between 30 and 60 degrees and the car has
        // moved more than 20 forward and to positive x.
        Assert.InRange(yaw, 30, 60);
        Assert.True(Car.position.z > z + 20 && Car.position.x > 1);
        Do("wait 0.5");
        // Exit stops the turn: the yaw is unchanged after a further 0.5 s.
        Assert.Equal(yaw, Car.eulerAngles.y);
        Do("AndroidCarController.left", "wait 0.3");
        Assert.True(Shown("aff_fleche_gauche") && Car.eulerAngles.y < yaw - 20);
        Assert.Equal(new[] { "skincar3" }, Enumerable.Range(1, 14).Select(i => "skincar" + i).Where(Shown));
    }

    [Fact]
    public void PadsBoostTeleportAndRestart()
    {
        Race();
        // The pad speed is still 100 at 5.5 s and back to 60 one second later, so the boost ends
        // between 5.5 and 6.5 s.
        Do("touch carcube boostcube", "leave carcube boostcube", "wait 5.5");
        Assert.Equal(100, Velocity.magnitude, 1);
        Do("wait 1");
        Assert.Equal(60, Velocity.magnitude, 1);
        // BoostUnlimited still holds 100 after 7 s, longer than the plain pad lasts.
        Do("touch carcube BoostUnlimited", "leave carcube BoostUnlimited", "wait 7");
        Assert.Equal(100, Velocity.magnitude, 1);
        Do("touch carcube teleporteur", "leave carcube teleporteur");
        Assert.Equal((0, 2000), (Car.position.x, Car.position.y));
        // The downroad trigger logs its collider name and puts the car back at the origin.
        Assert.Contains("downroad_collider", Do("touch carcube downroad", "leave carcube downroad"));
        Assert.Equal(Vector3.zero, Car.position);
        // The ghost car touching a pad shows its own effect, which is gone within 6 s.
        Do("touch ghostCar boostcube", "wait 0.1");
        Assert.True(Shown("boostcubeghost"));
        Do("wait 6");
        Assert.False(Shown("boostcubeghost"));
    }

    [Fact]
    public void TwoFlipsInTheAirShowTheBonusAndCutTheTime()
    {
        Race();
        // The car leaves the road and o is held for 4 s in the air, which pitches it around x.
        Do("leave carcube road", "key o", "wait 4");
        Assert.NotEqual(0, Car.eulerAngles.x);
        var t = timmerGame.time_calcul;
        Do("touch carcube road", "wait 0.2");
        Assert.Equal(" Crazy tricks !  -0.25s", T("text_tricks"));
        // The 0.2 s wait adds about 0.2 and the bonus takes off 0.25, so the timer ends near t -
        // 0.05, inside the checked range.
        Assert.InRange(timmerGame.time_calcul, t - 0.1f, t);
    }

    [Fact]
    public void RestartsZeroTheTimerMoveTheStarsAndTheThirdAsksForTheLastTry()
    {
        Race();
        // The first restart shows 00:00, puts the car back near the start and swaps life_stars1
        // for life_stars2.
        Do("wait 2", Restart, "wait 0.1");
        Assert.Equal("00:00", T("temps_game"));
        Assert.True(Car.position.z < 10);
        Assert.True(Shown("life_stars2") && !Shown("life_stars1"));
        Do(Restart, "wait 0.1");
        Assert.True(Shown("life_stars3"));
        // The third restart logs the pause line and stops time behind the get_last panel.
        Assert.Contains("pauseremoveads0", Do(Restart, "wait 0.1"));
        Assert.True(Shown("get_last"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void WatchedAdGivesTheRestartBackDecliningLoses()
    {
        Race(Online);
        ThirdRestart();
        // A watched ad gives one restart back: both counters drop to 2, time resumes and the timer
        // reads about 1 s after the 1 s wait. No party is saved.
        Assert.Contains("fin ads", Do("GetLastADS.ViewAds", "wait 1"));
        Assert.Equal((2, 2, 1f), (FinishLvl.nb_restart, CarController.nb_restart, Time.timeScale));
        Assert.False(Shown("get_last"));
        Assert.InRange(timmerGame.time_calcul, 0.9f, 1.1f);
        Assert.Empty(server.State.Parties);

        // A fresh run declines the ad instead, which ends the race as Fail and saves a single
        // fail_game party.
        Race(Online);
        ThirdRestart();
        Do("GetLastADS.NoView", "wait 0.1");
        Assert.Equal(("Fail", 1f), (T("yourScore"), Time.timeScale));
        Assert.True(Shown("OKbutton"));
        Assert.Equal("fail", PlayerPrefs.GetString("winorlooseGame"));
        Assert.Equal(("fail_game", "fail"), (server.State.Parties.Single().Kind, server.State.Parties[0].WinLoose));
    }

    [Fact]
    public void PauseStopsTimePlayResumesBackFailsInCompetOnly()
    {
        Race(Online);
        Do("AndroidCarController.PAUSE");
        var t = timmerGame.time_calcul;
        Do("wait 1");
        Assert.True(Shown("menu_pause"));
        // While paused, timeScale is 0 and the timer stays at t through a full second.
        Assert.Equal((0f, t), (Time.timeScale, timmerGame.time_calcul));
        Do("AndroidCarController.playbutton", "wait 1");
        Assert.False(Shown("menu_pause"));
        Assert.True(timmerGame.time_calcul > t + 0.9f);
        // Leaving an online race through back counts as a lost game.
        Assert.Contains("[scene] main", Do("AndroidCarController.backbutton", "wait 0.1"));
        Assert.Equal(("fail_game", "fail"), (server.State.Parties.Single().Kind, server.State.Parties[0].WinLoose));

        // In solo, back returns to the menu without adding a party, so the online failure stays
        // the only one.
        Race();
        Assert.Contains("[scene] main", Do("AndroidCarController.backbutton", "wait 0.1"));
        Assert.Single(server.State.Parties);
    }

    [Fact]
    public void FinishWithNoGhostWinsSavesScoreAndGhostThenPodium()
    {
        // With no ghost stored for the circuit, the start of the race logs "noghost".
        Assert.Contains("noghost", Race());
        var s = Finish("3");
        Assert.Matches(@"^00:03:\d\d$", T("yourScore"));
        Assert.Contains("first_score!okghost", s);
        Assert.True(Shown("NewBestTime") && Shown("OKbutton") && Shown("Tab_score_win_panneau"));
        // A first win on circuit1 sets unlock_lvl to 2 and names the winner "you".
        Assert.Equal(("win", "you", 2), (PlayerPrefs.GetString("winorlooseGame"), PlayerPrefs.GetString("winnerPseudo"), PlayerPrefs.GetInt("unlock_lvl")));
        var p = server.State.Parties.Single();
        Assert.Equal(("save_score_solo", "circuit1", "win", T("yourScore")), (p.Kind, p.Map, p.WinLoose, p.TimeString));
        // The ghost is stored under the circuit and the user id, with the same time string as the
        // shown score.
        Assert.Equal(T("yourScore"), server.State.Ghosts["circuit1"][Id].TimeString);
        Assert.Contains("[scene] podium", Do("FinishLvl.CliCKNext", "wait 0.1"));
    }

    [Fact]
    public void SecondPlayerRacesTheFirstOnesRecordedGhost()
    {
        PlayerPrefs.SetString("Player_car", "skincar5");
        // The car and boost prefs travel with the ghost and show up in the second run's log as
        // pseudo_car_boost_time.
        PlayerPrefs.SetString("BoostEffect", "7");
        Race(pseudo: "Nine");
        Finish("3");
        var g = server.State.Ghosts["circuit1"][Id];
        Assert.InRange(g.Lines.Count, 100, 200);
        // Each recorded line is comma-separated, with dot decimals in the first and fourth fields.
        Assert.Matches(@"^[\d.]+,0,0,[\d.]+,,0,0,0,1$", g.Lines[10]);

        PlayerPrefs.SetString("Player_car", "skincar2");
        // A second player with another id gets the first player's ghost from the server.
        var s = Race(id: "p2", pseudo: "Two");
        Assert.Contains($"Nine_skincar5_7_{g.TimeString}_", s);
        // Finishing after 4 s is slower than the ghost's roughly 3 s, so this run loses and takes
        // position droite.
        Finish("4");
        Assert.Equal(("Nine :", g.TimeString), (T("pseudoAdvers"), T("AdversScore")));
        Assert.Equal(("loose", "Nine", "skincar5", "7", "skincar2"), (PlayerPrefs.GetString("winorlooseGame"),
            PlayerPrefs.GetString("winnerPseudo"), PlayerPrefs.GetString("winner_car"), PlayerPrefs.GetString("winner_boost"), PlayerPrefs.GetString("looser_car")));
        Assert.False(Shown("Tab_score_win_panneau"));
        var p = server.State.Parties.Last();
        Assert.Equal(("p2", "loose", "droite"), (p.IdUser, p.WinLoose, p.Position));
        Assert.Contains("ghostCar at (0, 0, 57.6)", Do("where ghostCar"));
    }

    [Fact]
    public void TutorialPromptsTricksFinishAndPanel()
    {
        PlayerPrefs.SetString("do_tuto", "true");
        Assert.Contains("[scene] Tuto", Race(Online));
        Do("wait 2", "touch carcube befor_jump", "leave carcube befor_jump");
        Assert.True(Shown("dontmove_txt"));
        Do("touch carcube since_jump_flip", "leave carcube since_jump_flip");
        Assert.True(Shown("flip_txt") && !Shown("dontmove_txt"));
        Do("touch carcube move_x", "wait 1");
        Assert.True(Shown("increasepanneau"));
        Assert.Equal(0, Time.timeScale);
        // Closing the panel restores play; the tilts and 5 s then step the prompts forward to
        // barrel_txt.
        Do("TutoStarter.CloseInCreasepanneau", "leave carcube road", "tilt 0 1 0", "wait 0.5", "tilt 0 0 0", "wait 5");
        Assert.True(Shown("barrel_txt") && !Shown("increasepanneau") && !Shown("flip_txt"));
        Do("tilt 1 0 0", "wait 0.2", "tilt 0 0 0");
        Assert.True(Shown("rotate_txt") && !Shown("barrel_txt"));
        Do("tilt 0 1 0", "wait 0.2", "tilt 0 0 0");
        // The initalise step freezes the car as kinematic; 5 s later it is released at velocity
        // (0, 0, 120).
        Assert.True(Shown("initalise_txt") && host.Script<CarController>().m_Rigidbody.isKinematic);
        Do("wait 5");
        Assert.Equal(new Vector3(0, 0, 120), Velocity);
        Assert.False(Shown("initalise_txt") || host.Script<CarController>().m_Rigidbody.isKinematic);
        Do("touch carcube finish");
        Assert.True(Shown("congratulation") && Shown("valider"));
        // Reaching the finish clears do_tuto, so later runs skip the tutorial.
        Assert.Equal("false", PlayerPrefs.GetString("do_tuto"));
        // Within 10 s the tutorial panel appears and holds timeScale at 0 until ExitTuto.
        Do("wait 10");
        Assert.True(Shown("tuto_panel"));
        Assert.Equal(0, Time.timeScale);
        Do("tutoManager.ExitTuto");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("tuto_panel"));
        Assert.Contains("[scene] main", Do("Finish_Tuto.ClickValider", "wait 0.1"));
    }

    [Fact]
    public void FiveTrainingStarsGiveOneCrateOnce()
    {
        string[] training = { "LoadManager.LoadTraining", "wait 0.1" };
        Assert.Contains("[scene] training", Race(training));
        Do("touch carcube Star_training", "wait 1.5");
        Assert.Equal("1/5 Stars collected", T("collect_star"));
        // Four more stars reach 5/5 and grant exactly one crate on the server.
        Do(Enumerable.Repeat("touch carcube Star_training", 4).Append("wait 1.2").ToArray());
        Assert.Equal("5/5 Stars collected", T("collect_star"));
        Assert.True(Shown("Reward_UI"));
        Assert.Equal(1, server.State.CratesOf(Id));
        Do("touch carcube teleporteur");
        Assert.Equal((-1450, 2000), (Car.position.x, Car.position.y));

        // A second training run with all five stars shows no reward, and the crate count stays at
        // 1.
        Race(training);
        Do(Enumerable.Repeat("touch carcube Star_training", 5).Append("wait 1.2").ToArray());
        Assert.False(Shown("Reward_UI"));
        Assert.Equal(1, server.State.CratesOf(Id));
    }

    [Fact]
    public void AdsRemovedGiveBackTheCountWithoutPauseThenTheNextRestartLoses()
    {
        // With ads removed, the third restart skips the ad pause, puts the counter back to 2, and
        // the next restart ends the race as Fail.
        Account().RemoveAds = 1;
        Race(Online);
        Assert.DoesNotContain("pauseremoveads", ThirdRestart());
        Assert.Equal((2, 1f), (FinishLvl.nb_restart, Time.timeScale));
        Assert.False(Shown("get_last"));
        Do(Restart, "wait 0.1");
        Assert.Equal("Fail", T("yourScore"));
        Assert.Equal("fail_game", server.State.Parties.Single().Kind);
    }

    [Fact]
    public void SkippedAdClosesTheLastTryWithFourRestartsAndNoStars()
    {
        Race(Online);
        ThirdRestart();
        // A skipped ad gives nothing back: the counters reach 4, no stars remain, no party is
        // saved and the timer keeps running.
        Advertisement.TestResult = ShowResult.Skipped;
        Assert.DoesNotContain("fin ads", Do("GetLastADS.ViewAds", "wait 1"));
        Assert.Equal((4, 4, 1f), (FinishLvl.nb_restart, CarController.nb_restart, Time.timeScale));
        Assert.False(Shown("get_last") || Shown("life_stars1") || Shown("life_stars2") || Shown("life_stars3"));
        Assert.Empty(server.State.Parties);
        Assert.True(timmerGame.time_calcul > 0.9f);
    }

    [Fact]
    public void FasterThanTheGhostWinsAndIsANewBestSlowerThanOwnBestIsNot()
    {
        // Circuits 1 to 7 each get a rival ghost and an own best, both at 3.5 s, so the online
        // circuit has stored ghosts.
        for (int n = 1; n <= 7; n++)
            server.State.Ghosts["circuit" + n] = new Dictionary<string, Ghost>
            {
                ["p2"] = new Ghost { IdUser = "p2", Pseudo = "Nine", Car = "skincar4", Boost = "2", TimeString = "00:03:50", Time = 3.5f, Position = "droite" },
                [Id] = new Ghost { IdUser = Id, Time = 3.5f, Lines = new() },
            };
        Race(Online);
        // Finishing near 3 s beats both ghosts: it is a new best and a win, and it records the
        // rival's car as looser_car and position gauche.
        Assert.Contains("new_best_time!okghost", Finish("3"));
        Assert.True(Shown("NewBestTime") && Shown("Tab_score_win_panneau") && !Shown("Tab_score_loose_panneau"));
        Assert.Equal(("win", "you", "skincar4"), (PlayerPrefs.GetString("winorlooseGame"), PlayerPrefs.GetString("winnerPseudo"), PlayerPrefs.GetString("looser_car")));
        var p = server.State.Parties.Single();
        Assert.Equal(("save_score", "win", "gauche"), (p.Kind, p.WinLoose, p.Position));

        // Finishing after 4 s is slower than the best just saved, so okghost is logged without the
        // new-best marker.
        var s = Race(Online) + Finish("4");
        Assert.Contains("okghost", s);
        Assert.DoesNotContain("!okghost", s);
        Assert.False(Shown("NewBestTime"));
        Assert.True(Shown("OKbutton"));
    }

    [Fact]
    public void TimerShowsMinutesAndSeconds()
    {
        Race();
        Do("wait 7");
        // Whole seconds are shown as mm:ss. After 70.5 s the fraction is dropped to give 01:10,
        // and 610.5 s gives 10:10.
        Assert.Equal("00:07", T("temps_game"));
        Do("wait 5");
        Assert.Equal("00:12", T("temps_game"));
        Do("wait 58.5");
        Assert.Equal("01:10", T("temps_game"));
        Do("wait 540");
        Assert.Equal("10:10", T("temps_game"));
    }

    [Fact]
    public void CommaDecimalDevice_GhostsReplayAndTheFinishIsRecorded()
    {
        // A culture with a comma decimal separator and a dot group separator; finally restores the
        // invariant culture.
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            Race();
            // The ghost replay reaches the same position as it does under the invariant culture.
            Assert.Contains("ghostCar at (0, 0, 57.6)", Do("wait 3", "where ghostCar"));
            Finish("0.5");
            Assert.Matches(@"^00:03:\d\d$", T("yourScore"));
            var g = server.State.Ghosts["circuit1"][Id];
            Assert.InRange(g.Time, 3, 4);
            // Recorded lines keep dot decimals even under the comma culture.
            Assert.Matches(@"^[\d.]+,0,0,[\d.]+,,0,0,0,1$", g.Lines[10]);
            // Loading circuit4 also places its ghost at the expected position.
            Assert.Contains("ghostCar at (23.95, 0, 143.95)", Do("load circuit4", "wait 1", "where ghostCar"));
        }
        finally { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
    }

    [Fact]
    public void InTheAirKeysTurnTheCarAndEasyTiltOnlyPitches()
    {
        PlayerPrefs.SetString("gameplay_mode", "easy");
        Race();
        // In easy mode, with the car off the road, a pure x tilt leaves every angle at zero.
        Do("key o", "wait 0.5", "release o", "leave carcube road", "tilt 1 0 0", "wait 0.5");
        Assert.Equal(Vector3.zero, Car.eulerAngles);
        Do("tilt 1 1 0", "wait 0.1", "tilt 0 0 0");
        // These are quaternion components: the mixed tilt gives pitch only, with y and z staying
        // 0.
        Assert.True(Car.rotation.x > 0.3f && Car.rotation.y == 0 && Car.rotation.z == 0);
        // The k key still rolls the car around z while it is in the air.
        Do("key k", "wait 0.2");
        Assert.NotEqual(0, Car.rotation.z);
        Assert.Equal(1.2f, host.Find("SpeedEffectRotate").transform.localScale.z);
    }
}
