/*
 * Checks that switching sound and music off silences the game and that the setting holds through a
 * second Play.ToMain. Sound is counted through playCount on AudioManager's sound source after the
 * hero panel opens. The `show` screen dump shows the music source's state and the music button's
 * sprite.
 */
using UnityEngine;
using Xunit;

public class AudioTests
{
    [Fact]
    public void SoundSwitchedOffStaysSilentAfterARestart()
    {
        Play.NewSave();
        Play.ToMain();
        AudioSource sounds = AudioManager.Instance.audioSource;
        Play.Do("call MainControl.ButtonOpenPanelHero");
        int played = sounds.playCount;
        Assert.True(played > 0);

        Play.Do("call TopControl.ButtonAudio");
        Play.Do("call MainControl.ButtonOpenPanelHero");
        Assert.Equal(played, sounds.playCount);
        // Sprite 1 of audioSprite is the one the audio button shows once sound is off.
        Assert.Same(Play.Live<TopControl>().audioSprite[1], Play.Live<TopControl>().btnAudioImage.sprite);

        Assert.Contains("AudioManager/musicSource [playing musicMain]\n", Play.Do("show"));
        Play.Do("call MainControl.ButtonClosePanelHero");
        Play.Do("call TopControl.ButtonOpenPanelSetting");
        Play.Do("call TopControl.ButtonMusic");
        string screen = Play.Do("show");
        Assert.Contains("AudioManager/musicSource\n", screen);
        Assert.Contains("/btnMusicImage [sprite musicSprite1]\n", screen);

        Play.ToMain();
        // The source is fetched again after the reload, so the zero count below is of the source
        // AudioManager holds now.
        sounds = AudioManager.Instance.audioSource;
        Play.Do("call MainControl.ButtonOpenPanelHero");
        Assert.Equal(0, sounds.playCount);
        Assert.False(AudioManager.Instance.isMusic);
        Assert.False(AudioManager.Instance.musicSource.isPlaying);
    }
}
