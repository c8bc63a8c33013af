using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Sound and music for every scene: lasts across scenes (the title screen's FirstAudio destroys it),
/// plays sounds only while sound is on and music only while music is on, and keeps both choices in prefs.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    public bool isAudio;
    public bool isMusic;

    public AudioSource audioSource;
    public AudioSource musicSource;

    public AudioClip musicMain;
    public AudioClip musicGamePlay;

    public AudioClip audioButton;
    public AudioClip audioFail;
    public AudioClip audioWow;
    public AudioClip audioSell;
    public AudioClip audioUse;
    public AudioClip audioUpgrateItem;
    public AudioClip audioLevelUp;
    public AudioClip audioLevelUpMain;
    public AudioClip audioRuneBreak;
    public AudioClip audioStar1;
    public AudioClip audioStar2;
    public AudioClip audioStar3;
    public AudioClip audioWin;
    public AudioClip audioLose;
    public AudioClip audioWorng;
    public AudioClip audioCoin;
    public AudioClip audioDiamond;
    public AudioClip audioItem;
    public AudioClip audioHit;
    public AudioClip audioEnemyOut;
    // Indexed by the callers' argument: hit type, enemy sound 0..2, hero 0..4, enemy Index - 1.
    public AudioClip[] audioBeHit;
    public AudioClip[] audioOther;
    public AudioClip[] audioPlayer;
    public AudioClip[] audioEnemyDie;
    // Hero attack sounds, found by the name a Spine "soundEvent" carries.
    public AudioClip[] audioPlayerAttack;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // Both are on until the player turns them off.
        isAudio = ObscuredPrefs.GetInt("isAudio", 1) == 1;
        isMusic = ObscuredPrefs.GetInt("isMusic", 1) == 1;
    }

    public void SetAudio()
    {
        isAudio = !isAudio;
        ObscuredPrefs.SetInt("isAudio", isAudio ? 1 : 0);
    }

    /// <summary>
    /// Toggles music; turned on, it resumes the track of the scene: 1 = main menu, 2 = gameplay.
    /// </summary>
    public void SetMusic(int scene)
    {
        isMusic = !isMusic;
        ObscuredPrefs.SetInt("isMusic", isMusic ? 1 : 0);
        if (isMusic)
        {
            PlayMusic(scene == 2 ? musicGamePlay : musicMain);
        }
        else
        {
            musicSource.Stop();
        }
    }

    public void PlayMusicMain() { PlayMusic(musicMain); }
    public void PlayMusicGamePlay() { PlayMusic(musicGamePlay); }

    public void PlayAudioButton() { Play(audioButton); }
    public void PlayAudioFail() { Play(audioFail); }
    public void PlayAudioWow() { Play(audioWow); }
    public void PlayAudioSell() { Play(audioSell); }
    public void PlayAudioUse() { Play(audioUse); }
    public void PlayAudioUpgrateItem() { Play(audioUpgrateItem); }
    public void PlayAudioLevelUp() { Play(audioLevelUp); }
    public void PlayAudioLevelUpMain() { Play(audioLevelUpMain); }
    public void PlayAudioRuneBreak() { Play(audioRuneBreak); }
    public void PlayAudioStar1() { Play(audioStar1); }
    public void PlayAudioStar2() { Play(audioStar2); }
    public void PlayAudioStar3() { Play(audioStar3); }
    public void PlayAudioWin() { Play(audioWin); }
    public void PlayAudioLose() { Play(audioLose); }
    public void PlayAudioWorng() { Play(audioWorng); }
    public void PlayAudioCoin() { Play(audioCoin); }
    public void PlayAudioDiamond() { Play(audioDiamond); }
    public void PlayAudioItem() { Play(audioItem); }
    public void PlayAudioHit() { Play(audioHit); }
    public void PlayAudioEnemyOut() { Play(audioEnemyOut); }
    public void PlayAudioBeHit(int type) { Play(audioBeHit[type]); }
    public void PlayAudioOther(int id) { Play(audioOther[id]); }
    public void PlayAudioPlayer(int hero) { Play(audioPlayer[hero]); }
    public void PlayEnemyAudioDie(int enemy) { Play(audioEnemyDie[enemy]); }

    /// <summary>
    /// The Spine event names the clip itself, so the hero (PlayerControl.Index, 1-based) is not needed to find it.
    /// </summary>
    public void PlayPlayerAudio(int hero, string sound)
    {
        Play(System.Array.Find(audioPlayerAttack, c => c.name == sound));
    }

    void Play(AudioClip clip)
    {
        if (isAudio && clip != null)
        {
            audioSource.PlayOneShot(clip);
        }
    }

    void PlayMusic(AudioClip clip)
    {
        musicSource.clip = clip;
        musicSource.loop = true;
        if (isMusic)
        {
            musicSource.Play();
        }
    }
}
