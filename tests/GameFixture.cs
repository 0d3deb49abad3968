using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyMobile;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does, from a save folder of its own, and plays it frame by frame.
public abstract class GameFixture : IDisposable
{
    protected readonly string m_SaveDir;

    protected GameFixture()
    {
        m_SaveDir = Path.Combine(Path.GetTempPath(), "wolf-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(m_SaveDir);
        Environment.SetEnvironmentVariable("WOLF_SAVE_DIR", m_SaveDir);
        // What outlives a scene but not the app: the chosen mode, the store account, the sign-in.
        Game.s_eGameMode = EGameMode.Classic;
        InAppPurchasing.TestPurchasesSucceed = false;
        Social.Active = new SocialPlatform(false);
        UnityEngine.Random.InitState(1234);
    }

    public void Dispose()
    {
        InAppPurchasing.TestPurchasesSucceed = false;
        PlayerLoop.ResetWorld();
        Directory.Delete(m_SaveDir, true);
    }

    protected string PrefsFile
    {
        get { return Path.Combine(m_SaveDir, "PlayerPrefs.json"); }
    }

    // The PlayerPrefs file as a version-1 game or a later one leaves it.
    protected void WritePrefs(Dictionary<string, int> ints, Dictionary<string, string> strings)
    {
        File.WriteAllText(PrefsFile, new JObject { ["Ints"] = JObject.FromObject(ints), ["Strings"] = JObject.FromObject(strings) }.ToString());
    }

    // A returning player's save: tutorial done, the first three goals (the first `unlocked` of them done).
    protected void WriteReturningSave(int bestScore = 0, bool bZenUnlocked = false, int unlocked = 0)
    {
        AppData data = new AppData();
        data.Version = 2;
        data.Tuto.bNeedTuto = false;
        data.Score.BestScore = bestScore;
        data.bZenModeUnlocked = bZenUnlocked;
        data.Achievement.Version = GameAchievementManager.Version;
        for (int i = 0; i < 3; i++)
        {
            data.Achievement.ActiveAchievements.Add(new ActiveAchievementData((EGameAchievement)i, i < unlocked));
        }
        WritePrefs(new Dictionary<string, int>(), new Dictionary<string, string> { { "AppData", JsonUtility.ToJson(data) } });
    }

    // What the save file holds now.
    protected AppData SavedData()
    {
        AppData data = new AppData();
        JsonUtility.FromJsonOverwrite((string)JObject.Parse(File.ReadAllText(PrefsFile))["Strings"]["AppData"], data);
        return data;
    }

    protected void StartInMenu(int bestScore = 0, bool bZenUnlocked = false, int unlocked = 0)
    {
        WriteReturningSave(bestScore, bZenUnlocked, unlocked);
        Commands.Start();
        WaitForMode<GMMenuRun>(EGameModeState.Running);
        WaitUntil(() => Shown("PlayBtn"), 2f, "the menu");
        Frames(1);
    }

    protected void StartTimedRun(int bestScore = 0, int unlocked = 0)
    {
        StartInMenu(bestScore, false, unlocked);
        Click("PlayBtn");
        WaitForMode<GMTimeRun>(EGameModeState.Running);
    }

    // Ends the timed run now and goes on to its score screen.
    protected static void EndRunToScoreScreen()
    {
        ((GMTimeRun)Mode).GameTimeLeft = 0f;
        WaitForMode<GMTimeRun>(EGameModeState.Over, 5f);
        ClickWhenShown("NextBtn", 8f);
        WaitUntil(() => Shown("RestartBtn"), 3f, "the score screen");
    }

    // Runs frames until the condition holds; fails after maxSeconds of game frames.
    protected static void WaitUntil(Func<bool> condition, float maxSeconds, string what)
    {
        for (int i = Mathf.RoundToInt(maxSeconds / Commands.FrameTime); i > 0 && !condition(); i--)
        {
            PlayerLoop.RunFrame(Commands.FrameTime);
        }
        Assert.True(condition(), "timed out waiting for " + what);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            PlayerLoop.RunFrame(Commands.FrameTime);
        }
    }

    protected static GameMode Mode
    {
        get { return GameModeManager.Singleton.CurrentGameMode; }
    }

    protected static ShuttlePlayerController Player
    {
        get { return ShuttlePlayerController.Instance(); }
    }

    protected static void WaitForMode<T>(EGameModeState state, float maxSeconds = 10f) where T : GameMode
    {
        WaitUntil(() => Mode is T && Mode.eGameModeState == state, maxSeconds, typeof(T).Name + " " + state);
    }

    // An active button or toggle of that name is on screen.
    protected static bool Shown(string name)
    {
        return UnityEngine.Object.FindObjectsOfType<Button>().Any(b => b.name == name && b.enabled)
            || UnityEngine.Object.FindObjectsOfType<Toggle>().Any(t => t.name == name && t.enabled);
    }

    protected static void Click(string name)
    {
        StringWriter output = new StringWriter();
        Commands.Click(name, output);
        Assert.Equal(string.Empty, output.ToString());
    }

    // Clicks once the button has been on screen for a frame, as a player's touch lands.
    protected static void ClickWhenShown(string name, float maxSeconds = 3f)
    {
        WaitUntil(() => Shown(name), maxSeconds, name);
        Frames(1);
        Click(name);
    }

    protected static string Screen()
    {
        return string.Join("\n", Commands.ScreenLines());
    }

    protected static void Touch(bool bDown)
    {
        Commands.Run(bDown ? "press" : "release", TextWriter.Null);
    }

    // What the game prints (Debug.Log, Application.OpenURL) while the action runs.
    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}
