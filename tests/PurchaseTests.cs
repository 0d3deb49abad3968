/*
 * Tests the in-app purchase that unlocks Zen mode, with the store stubbed to succeed. After
 * buying, the unlock is saved, the buy button is hidden, interstitial ads are refused and Zen runs
 * have their own pause screen. The offer on the score screen goes away once Zen is bought.
 */
using System.Linq;
using EasyMobile;
using UnityEngine;
using Xunit;

// The Zen mode behind the purchase: offered while locked, unlocked only by a paid purchase.
public class PurchaseTests : GameFixture
{
    [Fact]
    public void PaidPurchaseUnlocksZenWhichPlaysWithItsOwnPauseScreen()
    {
        StartInMenu();
        // Makes the stubbed store report success for the next purchase.
        InAppPurchasing.TestPurchasesSucceed = true;
        Click("BuyZenBtn");
        // The purchase plays its own sound and writes the unlock to the save.
        Assert.Contains(Object.FindObjectsOfType<SoundFx>(), fx => fx.enabled && fx.GetComponent<AudioSource>().clip.name == "Purchase");
        Assert.True(SavedData().bZenModeUnlocked);
        Frames(1);
        Assert.False(Shown("BuyZenBtn"));
        // No interstitial ads once Zen is bought.
        App.Singleton.NbGamePlayed = 2;
        // Even with the games-played count set to 2, no interstitial is shown.
        Assert.False(AdManager.Singleton.TryShowInterstitialAd(null, false));

        ClickWhenShown("ZenToggle");
        Click("PlayBtn");
        WaitForMode<GMInfiniteRun>(EGameModeState.Running);
        ClickWhenShown("PauseBtn");
        WaitUntil(() => Shown("ResumeBtn"), 1f, "the pause screen");
        Frames(1);
        Assert.True(Shown("MusicBtn"));
        // The Zen pause screen shows the music button but not the score tab.
        Assert.False(Shown("TabButton_Score"));
    }

    [Fact]
    public void ScoreScreenOffersZenOnlyWhileItIsLocked()
    {
        StartTimedRun();
        EndRunToScoreScreen();
        WaitUntil(() => Shown("BuyZenBtn"), 3f, "the Zen offer");
        InAppPurchasing.TestPurchasesSucceed = true;
        Click("BuyZenBtn");
        Assert.True(SavedData().bZenModeUnlocked);

        GameMode run = Mode;
        Click("RestartBtn");
        // Restart must create a new mode instance that reaches Running.
        WaitUntil(() => Mode != run && Mode.eGameModeState == EGameModeState.Running, 10f, "the next run");
        EndRunToScoreScreen();
        Frames(120);
        // Once Zen is unlocked, the next score screen does not offer it again.
        Assert.False(Shown("BuyZenBtn"));
    }
}
