/*
 * Plays the started game through GameFixture's helpers, with one test per feature a player meets:
 * first launch and tutorial, menu, timed and endless runs, pause, goals, music and ambience,
 * sign-in, sharing, ads, two-player hosting and the legacy GUI. Each test drives input with Touch,
 * Click and Commands, advances time in fixed frames, and asserts on what Screen prints, on live
 * objects found by type or name, and on the save read back through SavedData. Every test starts
 * from the fixture's new, empty save folder. State a test needs from an earlier launch is either
 * written by the test itself or carried over by Commands.Quit followed by Commands.Start.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalvaNix.EnchantedForest;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test per job the game offers, played through the started game.
public class JobTests : GameFixture
{
    // Plays well: holds on the way down, lets go on the way up.
    static void PlayWellUntil(System.Func<bool> done, float maxSeconds)
    {
        // The frame budget is maxSeconds times 60, so 75 s gives 4500 frames. The loop stops early
        // as soon as done holds.
        for (int i = Mathf.RoundToInt(maxSeconds * 60f); i > 0 && !done(); i--)
        {
            // Holds the screen only while the wolf is on the ground on a downward slope
            // (SlopeDirection.y below zero). In the air or on the way up it releases, as the
            // tutorial hints say.
            Touch(Player.Pawn.bOnGround && Player.Pawn.SlopeDirection.y < 0f);
            PlayerLoop.RunFrame(Commands.FrameTime);
        }
        // Releases before asserting, so that a held touch does not carry into what the test does
        // next.
        Touch(false);
        Assert.True(done(), "played well for " + maxSeconds + " s");
    }

    [Fact]
    public void Job01_FirstLaunchGoesToTheTutorialAReturningPlayerToTheMenu()
    {
        // No save has been written yet, so this is a first launch. It is expected to reach GMTuto
        // in build index 4 and to count one app start.
        Commands.Start();
        WaitForMode<GMTuto>(EGameModeState.Waiting);
        Assert.Equal(4, Scenes.Current);
        Assert.Equal(1, App.Singleton.Data.Game.NbAppStart);
        // The new data version is saved at once.
        Assert.Equal(2, SavedData().Version);

        // Overwrites the first launch's file with a returning player's save holding best score 42,
        // then starts again. This time the game is expected to reach the menu scene (index 1) with
        // that score loaded.
        WriteReturningSave(42);
        Commands.Start();
        WaitForMode<GMMenuRun>(EGameModeState.Waiting);
        Assert.Equal(1, Scenes.Current);
        Assert.Equal(42, App.Singleton.Data.Score.BestScore);
    }

    [Fact]
    public void Job02_TutorialHintsSlowTimeMarkItDoneAndLeadToTheTimedRun()
    {
        Commands.Start();
        WaitForMode<GMTuto>(EGameModeState.Running);
        TextMeshProUGUI hint = GameObject.Find("Hint").GetComponent<TextMeshProUGUI>();
        Canvas hintCanvas = hint.GetComponentInParent<Canvas>();
        Assert.StartsWith("Welcome", hint.text);
        Dictionary<string, float> timeScaleByHint = new Dictionary<string, float>();
        List<string> hints = new List<string>();
        // Caps the loop at 90 s worth of frames (5400) and ends it early once the scene is no
        // longer index 4.
        for (int i = 0; i < 60 * 90 && Scenes.Current == 4; i++)
        {
            // The player does what the hint says, and holds on once past the finish.
            Touch(hintCanvas.enabled && (hint.text.StartsWith("Hold") || hint.text.StartsWith("Welcome")) || hints.Contains("Well done!"));
            PlayerLoop.RunFrame(Commands.FrameTime);
            // The Unity-object truth test makes the loop skip the canvas once it has been
            // destroyed, for example after the scene has changed inside the loop.
            if (hintCanvas && hintCanvas.enabled)
            {
                // Later frames overwrite earlier ones, so each hint's entry holds the time scale
                // from the last frame that hint was shown.
                timeScaleByHint[hint.text] = Time.timeScale;
                // Appends a hint only when it differs from the previous one, so hints records the
                // order in which they appeared, with no repeats in a row.
                if (hints.Count == 0 || hints[hints.Count - 1] != hint.text)
                {
                    hints.Add(hint.text);
                }
            }
        }
        Touch(false);
        // Expects time slowed to 0.2 for the hold hint and to 0.01 for the release hint, and back
        // to normal for the closing "ready" hint.
        Assert.Equal(0.2f, timeScaleByHint["Hold the screen on the way down to speed up"]);
        Assert.Equal(0.01f, timeScaleByHint["Release on the way up to fly!"]);
        Assert.Equal(1f, timeScaleByHint["You are ready to run with the pack!"]);
        // Past the finish the closing hints follow each other once, whatever the wolf does.
        string[] closing = { "WellDone", "GoodLanding", "Fever", "TimeOut", "Congrats" };
        // Compares the translated closing terms with every hint from "Well done!" to the end. Any
        // extra or repeated hint after it makes the sequences differ.
        Assert.Equal(closing.Select(t => I2.Loc.LocalizationManager.GetTermTranslation("Tutorial/" + t)), hints.Skip(hints.IndexOf("Well done!")));
        Assert.False(SavedData().Tuto.bNeedTuto);
        WaitForMode<GMTimeRun>(EGameModeState.Waiting);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void Job03_MenuRunsTheWolfShowsBestScoreSettingsResetAndTutorial()
    {
        // Starts the menu with best score 321. The wolf must move more than 3 units in 60 frames
        // behind the menu.
        StartInMenu(321);
        float x = Player.GetTransform().position.x;
        Frames(60);
        Assert.True(Player.GetTransform().position.x > x + 3f, "the wolf runs behind the menu");
        string screen = Screen();
        Assert.Contains("text BestScore: 321", screen);
        // These goals are the first three from the returning save, none of them done, since
        // unlocked defaults to 0.
        Assert.Contains("text Goals: Reach territory 2 / Do 7 [UI_Up] / Collect 20 stars", screen);
        Assert.Contains("text RankText: Go online to see your rank in the pack.", screen);
        Assert.True(Shown("SignInBtn") && Shown("LeaderboardBtn") && Shown("BuyZenBtn"));

        Click("SettingsBtn");
        WaitUntil(() => Shown("MusicBtn") && !Shown("PlayBtn"), 2f, "the settings");
        Frames(1);
        Assert.True(Shown("AmbienceBtn") && Shown("EffectsBtn"));
        Assert.Contains("text ResetBtn: Reset progress", Screen());
        // Reset takes two clicks a second apart. The first click only changes the label. The
        // second resets progress, after which the save holds a best score of 0.
        Click("ResetBtn");
        Assert.Contains("text ResetBtn: Press again to reset", Screen());
        Commands.Wait(1f);
        Click("ResetBtn");
        Assert.Contains("text ResetBtn: Progress reset", Screen());
        Assert.Equal(0, SavedData().Score.BestScore);

        // Closes the settings with the same button, then uses the tutorial button, which leads
        // back to GMTuto.
        Click("SettingsBtn");
        ClickWhenShown("TutorialBtn");
        WaitForMode<GMTuto>(EGameModeState.Waiting);
    }

    [Fact]
    public void Job04_TimedRunPlayedWellEndsOnTheGroundWithScoreSavedReportedRestartAndMenu()
    {
        StartInMenu();
        // Signs in before playing, so the rank text later comes from loaded scores rather than the
        // "Go online" prompt.
        Click("SignInBtn");
        Click("PlayBtn");
        WaitForMode<GMTimeRun>(EGameModeState.Running);
        GMTimeRun run = (GMTimeRun)Mode;
        // Precision 1 compares to one decimal place, so the frames already run before this check
        // still round to 60.
        Assert.Equal(60f, run.GameTimeLeft, 1);
        Assert.Contains("Can you reach territory 10?", Screen());

        // The 75 s budget leaves room beyond the 60 s timer. The asserts that follow check the run
        // ended with time out and the wolf on the ground.
        PlayWellUntil(() => Mode.eGameModeState == EGameModeState.Over, 75f);
        Assert.True(run.GameTimeLeft <= 0f);
        Assert.True(Player.Pawn.bOnGround);
        Assert.True(Player.Pawn.NbLevels >= 2, "a further territory, reached through the background change");
        Assert.True(Player.Pawn.NbCoinPicked > 0);
        int score = ScoreManager.Singleton.LastScore();
        Assert.True(score > 0);
        // This is the save's first score, so it becomes the best and is written to the save file.
        Assert.Equal(score, SavedData().Score.BestScore);

        // The level-up screen comes before the score screen. It shows the level and the multiplier
        // read live from GameAchievementManager.
        WaitUntil(() => Shown("NextBtn"), 8f, "the level-up screen");
        GameAchievementManager goals = GameAchievementManager.Instance();
        Assert.Contains("Level " + goals.GetLevel() + " / Score multiplier x" + goals.GetScoreMultiplier(), Screen());
        Click("NextBtn");
        WaitUntil(() => Shown("RestartBtn"), 3f, "the score screen");
        Assert.Contains("text ScoreText: Territory " + Player.Pawn.NbLevels + " / [UI_Star] " + score + " points / New best score!", Screen());

        Click("RestartBtn");
        // Mode != run tells the restarted GMTimeRun apart from the one just finished.
        WaitUntil(() => Mode is GMTimeRun && Mode != run && Mode.eGameModeState == EGameModeState.Running, 10f, "the new run");
        ClickWhenShown("PauseBtn");
        ClickWhenShown("MenuBtn");
        // Captures the console while returning to the menu. The check below requires exactly one
        // line reporting that scores are loading for the rank.
        string log = Printed(() =>
        {
            WaitForMode<GMMenuRun>(EGameModeState.Running);
            WaitUntil(() => Screen().Contains("text RankText: Today: top 100% of the pack with " + score + " points."), 2f, "the rank");
        });
        Assert.Single(log.Split('\n'), l => l.Contains("RankFinder: loading scores"));
        Assert.Contains("text BestScore: " + score, Screen());
    }

    [Fact]
    public void Job05_ZenIsLockedUnpaidAndRunsEndlesslyOnceBought()
    {
        // The fixture leaves TestPurchasesSucceed false, so buying Zen prints a failure and
        // unlocks nothing.
        StartInMenu();
        Assert.Contains("Purchase failed: ZenMode", Printed(() => Click("BuyZenBtn")));
        Frames(2);
        Assert.False(Shown("ZenToggle"));
        Assert.False(App.Singleton.Data.bZenModeUnlocked);

        // Starting again with Zen unlocked in the save hides the buy button. Turning on the toggle
        // then sends Play to the endless run in scene 3.
        StartInMenu(0, true);
        Assert.False(Shown("BuyZenBtn"));
        Click("ZenToggle");
        Click("PlayBtn");
        WaitForMode<GMInfiniteRun>(EGameModeState.Running);
        Assert.Equal(3, Scenes.Current);
        Assert.Contains("Enjoy the ride", Screen());
        float x = Player.GetTransform().position.x;
        // After 5 s the endless run is still running and the wolf has moved more than 20 units.
        Commands.Wait(5f);
        Assert.Equal(EGameModeState.Running, Mode.eGameModeState);
        Assert.True(Player.GetTransform().position.x > x + 20f);
    }

    [Fact]
    public void Job06_PauseShowsTabsFreezesTheRunAndResumes()
    {
        StartTimedRun();
        Frames(60);
        ClickWhenShown("PauseBtn");
        WaitUntil(() => Shown("ResumeBtn"), 1f, "the pause screen");
        Frames(1);
        Assert.True(Game.Instance().bGamePaused);
        GMTimeRun run = (GMTimeRun)Mode;
        float timeLeft = run.GameTimeLeft;
        Vector3 position = Player.GetTransform().position;
        // The pause screen opens on the goals, showing three empty stars and level 1.
        Assert.Contains("Reach territory 2 / Do 7 [UI_Up] / Collect 20 stars / [UI_StarEmpty] [UI_StarEmpty] [UI_StarEmpty] / Level 1", Screen());

        // The Help tab shows its first hint and no longer shows the goal stars.
        Click("TabButton_Help");
        Assert.Contains("text Help1: Hold the screen on the way down to speed up", Screen());
        Assert.DoesNotContain("[UI_StarEmpty]", Screen());
        Click("TabButton_Settings");
        Assert.True(Shown("MusicBtn"));
        // While paused on the settings tab, 60 frames must change neither the time left nor the
        // wolf's position, with no tolerance on either.
        Frames(60);
        Assert.Equal(timeLeft, run.GameTimeLeft);
        Assert.Equal(position, Player.GetTransform().position);

        // After resuming, 30 frames must lower the time left and move the wolf.
        Click("ResumeBtn");
        Frames(30);
        Assert.False(Game.Instance().bGamePaused);
        Assert.True(run.GameTimeLeft < timeLeft);
        Assert.NotEqual(position, Player.GetTransform().position);
        Assert.True(Shown("PauseBtn"));
    }

    [Fact]
    public void Job07_GoalsUnlockLevelUpRaiseTheMultiplierAndAreSaved()
    {
        // Starts a timed run with two of the three goals already done. The multiplier is asserted
        // to be 10 before the third goal is met.
        StartTimedRun(0, 2);
        Assert.Equal(10f, ScoreManager.Singleton.ScoreMultiplier);
        List<ActiveAchievementData> goals = GameAchievementManager.Instance().ActiveAchievements;
        // Waits up to 62 s for the third goal, collecting 20 stars, which is then shown framed by
        // tildes.
        WaitUntil(() => goals[2].bUnlocked, 62f, "20 stars");
        Assert.Contains("~ Collect 20 stars ~", Screen());
        WaitForMode<GMTimeRun>(EGameModeState.Over, 62f);

        WaitUntil(() => Screen().Contains("text NewLevel: Level up!"), 5f, "the level-up");
        WaitUntil(() => Shown("NextBtn"), 6f, "the new goals");
        // After levelling up, the next three goals and level 2 with multiplier 12 are shown.
        Assert.Contains("Reach territory 3 / Touch the clouds [UI_Cloud] / Stay 5s in [UI_Fever] mode", Screen());
        Assert.Contains("Level 2 / Score multiplier x12", Screen());
        Assert.Equal(12f, GameAchievementManager.Instance().GetScoreMultiplier());
        // After Quit, the save lists the three new goals in this order.
        Commands.Quit();
        Assert.Equal(
            new[] { EGameAchievement.ReachT3, EGameAchievement.TouchTheClouds, EGameAchievement.Fever5s },
            SavedData().Achievement.ActiveAchievements.Select(a => a.Achievement));
    }

    [Fact]
    public void Job08_MusicPlaysAndItsToggleStopsItAcrossLaunches()
    {
        StartInMenu();
        GameMusic music = GameMusic.Instance();
        // The music may play on either of two sources, so both are checked.
        WaitUntil(() => music.m_Source1.isPlaying || music.m_Source2.isPlaying, 1f, "the music");
        Click("SettingsBtn");
        ClickWhenShown("MusicBtn");
        Frames(60);
        Assert.False(music.m_Source1.isPlaying || music.m_Source2.isPlaying);
        Assert.Contains("button MusicBtn (Music_Off)", Screen());

        // Quitting and starting again checks that the off setting is saved and obeyed on the next
        // launch: no source plays and the button still shows Music_Off.
        Commands.Quit();
        Assert.False(SavedData().Audio.bMusicOn);
        Commands.Start();
        WaitForMode<GMMenuRun>(EGameModeState.Running);
        music = GameMusic.Instance();
        Assert.False(music.m_Source1.isPlaying || music.m_Source2.isPlaying);
        ClickWhenShown("SettingsBtn");
        WaitUntil(() => Screen().Contains("button MusicBtn (Music_Off)"), 2f, "the music button off");
    }

    [Fact]
    public void Job09_SignInReportsGoalsShowsTheBoardAndSignsInAgainNextLaunch()
    {
        StartInMenu();
        // Signing in prints the authentication and a Reveal for the first goal, and hides the
        // sign-in button two frames later.
        string log = Printed(() => Click("SignInBtn"));
        Assert.Contains("[Social] user authenticated", log);
        Assert.Contains("[Achievement] Reveal ReachT2", log);
        Frames(2);
        Assert.False(Shown("SignInBtn"));
        Assert.Contains("[Leaderboard] YOUR_LEADERBOARD_ID", Printed(() => Click("LeaderboardBtn")));

        Commands.Quit();
        Assert.True(SavedData().bShouldSignInSocial);
        // Replaces the social platform with a new signed-out one. Being authenticated after Start
        // then has to come from the game signing in again, as bShouldSignInSocial in the save
        // asks.
        Social.Active = new UnityEngine.SocialPlatforms.SocialPlatform(false);
        Commands.Start();
        WaitForMode<GMMenuRun>(EGameModeState.Running);
        Assert.True(Social.localUser.authenticated);
        Assert.False(Shown("SignInBtn"));
        Assert.DoesNotContain("Go online", Screen());
    }

    [Fact]
    public void Job10_ScoreScreenSharesOnTwitterAndAsksForARatingFromTerritory4()
    {
        StartTimedRun();
        // Played well, the wolf reaches territory 4 within the 60 s.
        PlayWellUntil(() => Player.Pawn.NbLevels == 4, 60f);
        EndRunToScoreScreen();
        // The expected URL is built from the last score, with spaces as "+" and "#" as "%23".
        // Printed captures the OpenURL line the click produces.
        string tweet = "[OpenURL] http://twitter.com/intent/tweet?text=I+reached+territory+4+with+" + ScoreManager.Singleton.LastScore() + "+points.+%23elvato&lang=en";
        Assert.Contains(tweet, Printed(() => Click("TwitterBtn")));
        Assert.Contains("[OpenURL] http://play.google.com/store/apps/details?id=", Printed(() => Click("RateBtn")));
        // Clicking rate clears the flag that asks the player for a rating.
        Assert.False(App.Singleton.Data.bShouldAskRateUs);
    }

    [Fact]
    public void Job11_AIWolvesBirdsDustAndParallaxLayers()
    {
        StartTimedRun();
        bool bBird = false;
        // Keeps bBird true once any bird has been seen enabled, since a bird may be enabled only
        // for a while. The wait ends when a bird has been seen and an AI wolf exists.
        WaitUntil(() =>
        {
            bBird |= Object.FindObjectsOfType<Bird>().Any(b => b.enabled);
            return bBird && Object.FindObjectOfType<ShuttleAIController>() != null;
        }, 30f, "a bird and an AI wolf");
        ShuttleAIController ai = Object.FindObjectOfType<ShuttleAIController>();
        Slope near = Game.Instance().m_BackgroundSlope;
        // The AI wolf is expected to run on the background slope, not on the player's.
        Assert.Same(near, ai.Pawn.Slope);
        float aiX = ai.GetTransform().position.x;
        float nearX = near.transform.position.x;
        float wolfX = Player.GetTransform().position.x;
        Frames(60);
        // The AI wolf runs 7 units a second along its slope, which moves with the parallax.
        Assert.InRange(ai.GetTransform().position.x - aiX - (near.transform.position.x - nearX), 6.5f, 7.5f);
        Assert.True(Mathf.Abs(ai.Pawn.Height) < 0.5f, "the AI wolf keeps to its slope");
        // The near layer follows the wolf at 0.4 (its update may see the wolf's move a frame late).
        float parallax = 0.4f * (Player.GetTransform().position.x - wolfX);
        // Allows 0.2 units either side of the expected parallax shift of 0.4 times the player's
        // move.
        Assert.InRange(near.transform.position.x - nearX, parallax - 0.2f, parallax + 0.2f);
        Dust dust = Object.FindObjectOfType<Dust>();
        // Parked one unit past the right edge, as the camera was when it updated (the frame before).
        float maxX = GameCamera.Singleton.BoundScreenMaxX;
        Frames(1);
        Assert.Equal(maxX + 1f, dust.transform.position.x, 3);
        Assert.True(dust.GetComponent<ParticleSystem>().isPlaying);
        // The sky's quads are dark at their top corners and light at their bottom ones.
        Mesh sky = Object.FindObjectOfType<BackgroundChunk_Texture>().GetComponent<MeshFilter>().sharedMesh;
        // Each vertex at y 0 must have red 1, and every other vertex red 0.
        Assert.All(Enumerable.Range(0, sky.vertices.Length), i => Assert.Equal(sky.vertices[i].y == 0f ? 1f : 0f, sky.colors[i].r));
    }

    [Fact]
    public void Job12_FallingIntoTheDeadZoneRestartsTheRun()
    {
        StartTimedRun();
        GameMode run = Mode;
        // Drops the wolf to y -200, into the dead zone. The run must then restart as a new
        // GMTimeRun in scene 2 with a full 60 s.
        Player.GetTransform().position = new Vector3(Player.GetTransform().position.x, -200f, 0f);
        WaitUntil(() => Mode is GMTimeRun && Mode != run, 3f, "the restarted run");
        Assert.Equal(2, Scenes.Current);
        WaitForMode<GMTimeRun>(EGameModeState.Running);
        Assert.Equal(60f, ((GMTimeRun)Mode).GameTimeLeft, 1);
    }

    [Fact]
    public void Job13_AdsGiveMoreTimeAndComeAfterEveryThirdGame()
    {
        StartTimedRun();
        Frames(120);
        GMTimeRun run = (GMTimeRun)Mode;
        Assert.False(Shown("WatchAdBtn"));
        // Sets NbGamePlayed directly to probe the interstitial rule: no ad at 1 or 5, an ad at 2.
        App.Singleton.NbGamePlayed = 1;
        Assert.False(AdManager.Singleton.TryShowInterstitialAd(null, false));
        App.Singleton.NbGamePlayed = 2;
        Assert.True(AdManager.Singleton.TryShowInterstitialAd(null, false));
        App.Singleton.NbGamePlayed = 5;
        Assert.False(AdManager.Singleton.TryShowInterstitialAd(null, false));

        // After the rewarded ad the time left is exactly 60 again, the game is unpaused and
        // WatchAd is no longer busy.
        Assert.Contains("[Ad] shown rewardedVideo", Printed(() => WatchAd.Singleton.RequestWatchAd()));
        Assert.Equal(60f, run.GameTimeLeft);
        Assert.False(Game.Instance().bGamePaused);
        Assert.False(WatchAd.Singleton.bBusy);
    }

    [Fact]
    public void Job14_TwoPlayerSetupHostsOnlyWhenAllowed()
    {
        StartInMenu();
        MasterGame master = MasterGame.Instance();
        // With multiplayer not allowed, 11 s in the menu leave the game without a server.
        Commands.Wait(11f);
        Assert.False(Network.isServer);

        // Once multiplayer is allowed and the network started, the game must be hosting within
        // 10.5 s. The host list for "W0.1" then holds exactly this one host, with one connected
        // player.
        master.m_bAllowMultiplayer = true;
        master.StartNetwork();
        Commands.Wait(10.5f);
        Assert.True(Network.isServer);
        MasterServer.RequestHostList("W0.1");
        HostData host = Assert.Single(MasterServer.PollHostList());
        Assert.Equal(1, host.connectedPlayers);
        Assert.Contains("label: Connected as server", Screen());
    }

    [Fact]
    public void Job15_LegacyGuiButtonsAndTheHelpOverlayFollowTheTouch()
    {
        StartInMenu();
        GUIText title = GameObject.Find("LegacyTitle").GetComponent<GUIText>();
        GUITexture next = GameObject.Find("LegacyNextBtn").GetComponent<GUITexture>();
        GUIMenu more = GameObject.Find("LegacyMoreMenu").GetComponent<GUIMenu>();
        int size = title.fontSize;
        Assert.Equal(40, size);
        Assert.DoesNotContain("LegacyBackBtn", Screen());
        // Pressing the legacy title grows its font by 6, to 46, and releasing restores 40.
        Commands.Run("press LegacyTitle", TextWriter.Null);
        Frames(1);
        Assert.Equal(size + 6, title.fontSize);
        Commands.Run("release", TextWriter.Null);
        Frames(1);
        Assert.Equal(size, title.fontSize);

        // A pressed legacy button dims to alpha 0.25. Releasing it restores full alpha and starts
        // the switch to the "more" menu with a sound.
        Commands.Run("press LegacyNextBtn", TextWriter.Null);
        Frames(1);
        Assert.Equal(0.25f, next.color.a);
        Commands.Run("release", TextWriter.Null);
        Frames(1);
        Assert.Equal(1f, next.color.a);
        Assert.True(more.bChanging);
        Assert.Same(more, Object.FindObjectOfType<GUIMajorMenu>().ActiveMenu);
        Assert.Contains(Object.FindObjectsOfType<AudioEffect>(), e => e.m_AudioSource.isPlaying);
        // The switch finishes within a second. It shows the back button and hides the first menu's
        // title and next button; the back button then reverses the switch.
        Commands.Wait(1f);
        Assert.False(more.bChanging);
        Assert.Contains("legacy LegacyBackBtn", Screen());
        Assert.DoesNotContain("LegacyNextBtn", Screen());
        Assert.DoesNotContain("LegacyTitle", Screen());
        Click("LegacyBackBtn");
        Commands.Wait(1f);
        Assert.Contains("legacy LegacyNextBtn", Screen());
        Assert.DoesNotContain("LegacyBackBtn", Screen());

        // The help overlay holds the wolf while the help button is touched.
        Click("PlayBtn");
        WaitForMode<GMTimeRun>(EGameModeState.Running);
        // Holding the help button opens the overlay. Two waits of 0.3 s each must raise the page's
        // alpha, while the tutorial is active and the wolf is immobilized.
        Commands.Run("press LegacyHelpBtn", TextWriter.Null);
        Frames(2);
        GUITexture page = Object.FindObjectOfType<Tuto>().m_TuToPage.m_GUITutoTexture;
        float alpha = page.color.a;
        Commands.Wait(0.3f);
        Assert.True(page.color.a > alpha, "the page fades in over half a second");
        alpha = page.color.a;
        Commands.Wait(0.3f);
        Assert.True(page.color.a > alpha, "the page fades in over half a second");
        Assert.True(Tuto.IsTutoActive());
        Assert.True(Player.Pawn.bImmobilized);
        Assert.Contains("legacy HelpPage (HelpPage1)", Commands.ScreenLines());
        // Releasing the touch closes the overlay, frees the wolf and removes the Tuto object.
        Commands.Run("release", TextWriter.Null);
        Frames(2);
        Assert.False(Tuto.IsTutoActive());
        Assert.False(Player.Pawn.bImmobilized);
        Assert.Null(Object.FindObjectOfType<Tuto>());
    }

    [Fact]
    public void Job16_ForestAmbiencePlaysOnTheSamplerVoicesAndFollowsItsToggle()
    {
        StartInMenu();
        Sampler sampler = Object.FindObjectOfType<Sampler>();
        // Exactly one sampler voice plays, the Forest clip, at a volume above zero.
        AudioSource voice = Assert.Single(sampler.GetComponents<AudioSource>(), s => s.isPlaying);
        Assert.Equal("Forest", voice.clip.name);
        Assert.True(voice.volume > 0f);

        Click("SettingsBtn");
        ClickWhenShown("AmbienceBtn");
        // The first ambience click deactivates the forest object and stops the voice. The second
        // click makes it play again within two frames.
        Assert.False(GameMusic.Instance().m_ForestGameObject.activeInHierarchy);
        Assert.False(voice.isPlaying);
        ClickWhenShown("AmbienceBtn");
        Frames(2);
        Assert.True(voice.isPlaying);
    }

    [Fact]
    public void Job17_ScoreScreenShowsTheScreenshotTakenAtGameOver()
    {
        StartTimedRun();
        EndRunToScoreScreen();
        Image shot = GameObject.Find("Screenshot").GetComponent<Image>();
        WaitUntil(() => shot.sprite != null, 1f, "the screenshot");
        // The captured image is blank, so only its size, equal to the screen's, is checked.
        Assert.Equal(UnityEngine.Screen.width, shot.sprite.texture.width);
        Assert.Equal(UnityEngine.Screen.height, shot.sprite.texture.height);
    }
}
