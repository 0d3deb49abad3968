/*
 * Tests for GameMusic, which plays tracks on two audio sources and crossfades between them. The
 * tests step frames and read each source's isPlaying, volume and clip to check the crossfade to
 * the next track, the automatic follow-on when a track ends, the fade-out on pause and the restart
 * on resume. They also flip the settings toggles for sound effects and ambience and check what
 * plays afterwards, and that the ambience setting survives a relaunch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// GameMusic: the crossfade, the next track, the fade on pause and the audio toggles.
public class MusicTests : GameFixture
{
    /// <summary>
    /// Returns the one source that is playing, or null if neither is; SingleOrDefault throws if
    /// both are, so it is only called outside a crossfade.
    /// </summary>
    static AudioSource Playing(GameMusic music)
    {
        return new[] { music.m_Source1, music.m_Source2 }.SingleOrDefault(s => s.isPlaying);
    }

    [Fact]
    public void NextTrackCrossfadesInAndFollowsWhenATrackEnds()
    {
        StartInMenu();
        GameMusic music = GameMusic.Instance();
        // Waits long enough for the first track to stand at its full volume of 0.8.
        Frames(90);
        AudioSource old = Playing(music);
        Assert.Equal(0.8f, old.volume);
        music.PlayNextMusic();
        AudioSource next = old == music.m_Source1 ? music.m_Source2 : music.m_Source1;
        Assert.True(next.isPlaying);
        Assert.NotEqual(old.clip, next.clip);
        Assert.Equal(0f, next.volume);
        Frames(30);
        Assert.True(old.isPlaying);
        Assert.InRange(next.volume, 0.1f, 0.7f);
        // Halfway through the fade both sources play and their volumes sum to 0.8, for example 0.4
        // and 0.4.
        Assert.Equal(0.8f, old.volume + next.volume, 3);
        Frames(60);
        Assert.False(old.isPlaying);
        Assert.Equal(0.8f, next.volume);

        // Jumping to 0.05 s before the end makes the track finish within 10 frames, so the old
        // source takes over with a different clip at full volume.
        next.time = next.clip.length - 0.05f;
        Frames(10);
        Assert.Same(old, Playing(music));
        Assert.NotEqual(next.clip, old.clip);
        Assert.Equal(0.8f, old.volume);
    }

    [Fact]
    public void PauseFadesTheMusicOutAndResumePlaysAgain()
    {
        StartTimedRun();
        GameMusic music = GameMusic.Instance();
        Frames(90);
        AudioSource playing = Playing(music);
        ClickWhenShown("PauseBtn");
        Frames(30);
        Assert.True(playing.isPlaying);
        // Thirty frames into the pause the music is still playing but partly faded.
        Assert.InRange(playing.volume, 0.05f, 0.75f);
        Frames(60);
        Assert.Null(Playing(music));
        Frames(120);
        Assert.Null(Playing(music));
        ClickWhenShown("ResumeBtn");
        Frames(2);
        // After Resume a source plays again within two frames.
        Assert.NotNull(Playing(music));

        // Resumed before the fade-out ends: the next track takes over at full volume.
        playing = Playing(music);
        Frames(90);
        ClickWhenShown("PauseBtn");
        ClickWhenShown("ResumeBtn");
        Frames(120);
        Assert.NotSame(playing, Playing(music));
        // A different source ends up playing, at the full 0.8.
        Assert.Equal(0.8f, Playing(music).volume);
    }

    [Fact]
    public void EffectsToggleSilencesEffects()
    {
        StartInMenu();
        ClickWhenShown("SettingsBtn");
        ClickWhenShown("EffectsBtn");
        // The toggle's label switches to its Effects_Off state.
        Assert.Contains("button EffectsBtn (Effects_Off)", Screen());
        Frames(90);
        SoundFxManager.Singleton.PlayButtonFx();
        GameMusic.Instance().PlayAudioEffect(GameMusic.Instance().m_AudioOnUpAsButton[0]);
        Assert.DoesNotContain(Object.FindObjectsOfType<SoundFx>(), fx => fx.enabled);
        // Neither the SoundFx path nor the AudioEffect path produces a playing effect while
        // effects are off.
        Assert.Empty(Object.FindObjectsOfType<AudioEffect>());

        Click("EffectsBtn");
        // With effects back on, the toggle's own click yields an enabled SoundFx, and the setting
        // is stored in the app data.
        Assert.Contains(Object.FindObjectsOfType<SoundFx>(), fx => fx.enabled);
        Assert.True(App.Singleton.Data.Audio.bEffectOn);

        // A star picked in silence still sparkles before it goes back to its pool.
        Click("EffectsBtn");
        Click("SettingsBtn");
        ClickWhenShown("PlayBtn");
        WaitForMode<GMTimeRun>(EGameModeState.Running);
        // Takes the enabled star with the largest x and moves the player onto it.
        Spawner_Coin star = Object.FindObjectsOfType<Spawner_Coin>().Where(c => c.enabled).OrderBy(c => c.transform.position.x).Last();
        Player.transform.position = star.transform.position;
        WaitUntil(() => star.bPickedUp, 1f, "the star picked");
        Frames(2);
        Assert.True(star.m_ParticleSystemOnPickedUp.isPlaying);
        Assert.True(star.enabled);
        WaitUntil(() => !star.enabled, 1f, "the star back in its pool");
    }

    [Fact]
    public void AmbienceToggleOffLastsAcrossLaunches()
    {
        StartInMenu();
        ClickWhenShown("SettingsBtn");
        ClickWhenShown("AmbienceBtn");
        Assert.False(GameMusic.Instance().m_ForestGameObject.activeInHierarchy);
        // Quit and Start relaunch the game to check that the ambience-off setting was kept.
        Commands.Quit();
        Commands.Start();
        WaitForMode<GMMenuRun>(EGameModeState.Waiting);
        Assert.False(GameMusic.Instance().bPlayAmbient);
        Assert.False(GameMusic.Instance().m_ForestGameObject.activeInHierarchy);
    }
}
