/*
 * On first run it stores a random 0 or 1 under "musicLanguage" and reuses it afterwards to choose
 * between two music clips, plays the chosen clip, and destroys any AudioManager object already in
 * the scene.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class FirstAudio : MonoBehaviour {

    public AudioSource audi;
    public AudioClip music;
    public AudioClip musicEn;
    public AudioManager _AudioManager;
    // Use this for initialization
    void Awake () {
        // Integer Random.Range excludes its upper bound, so only 0 or 1 is stored.
        if (!ObscuredPrefs.HasKey("musicLanguage")) {
            ObscuredPrefs.SetInt("musicLanguage", Random.Range(0,2));
        }

        if (ObscuredPrefs.GetInt("musicLanguage") == 0)
        {
            audi.PlayOneShot(music);
        }
        else {
            audi.PlayOneShot(musicEn);
        }
        _AudioManager = FindObjectOfType<AudioManager>();
        if (_AudioManager != null)
            Destroy(_AudioManager.gameObject);

        audi.loop = true;

    }
}
