// Tests of sound: BGM per scene and crane event through AppSound over SoundManager, effects, group modes, fades, mixer volumes.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks AppSound and the SoundManager it drives. Each scene and crane event leaves exactly one
/// source playing under the BGM group, and each effect plays its own source under SE. Group modes
/// scale or silence the BGM volume, fades reach their target over their time, and SetVolumes writes
/// mixer parameters. Playing lists the sources of a group that are playing, and Mixer reads a
/// parameter, giving NaN when it cannot be read.
/// </summary>
public class SoundTests
{
    static AppSound S => AppSound.instance;
    static AudioSource[] Playing(string group) => S.sm.transform.Find(group).GetComponents<AudioSource>().Where(a => a.isPlaying).ToArray();
    static float Mixer(string name) => Scenes.Mixer.GetFloat(name, out var db) ? db : float.NaN;

    [Fact]
    public void ScenesAndCraneEventsPlayOneTrackEachWithFadesAndModes()
    {
        using var game = new Game();
        game.Run("wait 3", "tap SelectDialog(Clone)/OK");
        Assert.Equal(new[] { S.BGM_TITLE }, Playing("BGM"));
        Assert.Equal("Sounds/BGM/catchstart4", S.BGM_TITLE.clip.name);
        Assert.Equal("Sounds/SE/UI/water1", S.SE_WATER1.clip.name);
        game.Run("scene Select", "wait 2");
        Assert.Equal(new[] { S.BGM_SELECT }, Playing("BGM"));
        // The select BGM fades up, reaching 0.4 after two seconds and 0.8 after 4.1.
        Assert.Equal(0.4f, S.BGM_SELECT.volume, 1);
        game.Run("wait 2.1");
        Assert.Equal(0.8f, S.BGM_SELECT.volume, 3);
        S.SilentMode();
        // Silent mode plays at 0.3 of 0.8, that is 0.24, stop mode at 0, and normal mode restores
        // 0.8 while the track keeps playing throughout.
        Assert.Equal(0.24f, S.BGM_SELECT.volume, 3);
        S.StopMode();
        Assert.Equal(0f, S.BGM_SELECT.volume, 3);
        S.NormalMode();
        Assert.Equal(0.8f, S.BGM_SELECT.volume, 3);
        Assert.True(S.BGM_SELECT.isPlaying);
        game.Run("scene Catcher", "wait 4");
        Assert.Equal(new[] { S.BGM_CATCH_WAITING }, Playing("BGM"));
        game.Run("tap Canvas/StartButton", "wait 0.1");
        Assert.Equal(new[] { S.BGM_CATCH_MAIN }, Playing("BGM"));
        Assert.True(S.SE_INSERTCOIN.isPlaying);
        // Two press-and-release pairs start the drop, which switches to the down track, and three
        // seconds later the up track takes over.
        game.Run("press Canvas/MoveButton", "release Canvas/MoveButton", "press Canvas/MoveButton", "release Canvas/MoveButton", "wait 0.1");
        Assert.Equal(new[] { S.BGM_CATCH_DOWN }, Playing("BGM"));
        game.Run("wait 3");
        Assert.Equal(new[] { S.BGM_CATCH_UP }, Playing("BGM"));
        game.Run("scene PrizeList", "wait 0.1");
        Assert.Equal(new[] { S.BGM_GAMEOVER }, Playing("BGM"));
        // Across these scenes 18 sound resources are loaded.
        Assert.Equal(18, Player.LoadedResources.Count(p => p.StartsWith("Sounds/")));
    }

    [Fact]
    public void FadesReachTheirTargetOverTheirTimeAndAFadeOutCanStop()
    {
        using var game = new Game();
        game.Run("wait 3");
        var track = S.BGM_HIGH;
        track.Play();
        S.sm.FadeInVolume(track, 0.6f, 1);
        game.Run("wait 0.5");
        // Halfway through the one-second fade the volume is 0.3, half of the 0.6 target.
        Assert.Equal(0.3f, track.volume, 2);
        game.Run("wait 0.5");
        Assert.Equal(0.6f, track.volume, 3);
        S.sm.FadeOutVolume(track, 0.2f, 1, false);
        game.Run("wait 1");
        Assert.Equal(0.2f, track.volume, 3);
        Assert.True(track.isPlaying);
        // With stop set, the track halts only when the fade ends: it is still playing at half time
        // and stops at 0 after the full 0.5 seconds.
        S.sm.FadeOutVolume(track, 0, 0.5f, true);
        game.Run("wait 0.25");
        Assert.True(track.isPlaying);
        game.Run("wait 0.25");
        Assert.Equal(0f, track.volume, 3);
        Assert.False(track.isPlaying);
    }

    [Fact]
    public void EachEffectPlaysItsOwnSourceAgainWhilePlaying()
    {
        using var game = new Game();
        game.Run("wait 3");
        // SE is stopped first so the playing list holds only the sources started here.
        S.sm.Stop("SE");
        var effects = new (Action play, AudioSource source)[] { (S.PlayDrop, S.SE_DROP), (S.PlayWater1, S.SE_WATER1), (S.PlayPiyo, S.SE_PIYO),
            (S.PlayStart0, S.SE_START0), (S.PlayCatch, S.SE_CATCH), (S.PlayCatched, S.SE_CATCHED), (S.PlayJewel, S.SE_JEWEL),
            (S.PlayJewel2, S.SE_JEWEL2), (S.PlayUpgrade, S.SE_UPGRADE), (S.PlayInsertCoin, S.SE_INSERTCOIN) };
        foreach (var (play, source) in effects)
        {
            play();
            play();
            Assert.True(source.isPlaying);
        }
        // Calling each effect twice still leaves exactly one playing source per effect.
        Assert.Equal(effects.Select(e => e.source).OrderBy(s => s.clip.name), Playing("SE").OrderBy(s => s.clip.name));
    }

    [Fact]
    public void SetVolumesMapsZeroToOneOntoEachMixerParameter()
    {
        using var game = new Game();
        game.Run("wait 3", "tap SelectDialog(Clone)/OK", "tap Canvas/TopBar/Settings");
        var volumes = game.Find("Sonota(Clone)").GetComponent<SetVolumes>();
        game.Find("Sonota(Clone)/Bgm").GetComponent<UnityEngine.UI.Slider>().value = 0.5f;
        Assert.Equal(-20f, Mixer("MasterVolume"), 3);
        // Each setting maps 0 and 1 onto the ends of its own decibel range: master from -50 to 10,
        // BGM from -50 to 0 and effects from -80 to -10.
        foreach (var (set, name, lo, hi) in new (Action<float>, string, float, float)[] { (v => volumes.masterVolume = v, "MasterVolume", -50, 10),
            (v => volumes.bgmVolume = v, "BgmVolume", -50, 0), (v => volumes.effectVolume = v, "EffectVolume", -80, -10) })
        {
            set(0);
            Assert.Equal(lo, Mixer(name), 3);
            set(1);
            Assert.Equal(hi, Mixer(name), 3);
        }
        // Master off writes -80, and master on writes 0, not the level set last.
        volumes.masterOnOff = false;
        Assert.Equal(-80f, Mixer("MasterVolume"), 3);
        volumes.masterOnOff = true;
        Assert.Equal(0f, Mixer("MasterVolume"), 3);
    }
}
