/*
 * Keeps one audio manager alive across scene loads, applies the mute flag and volumes saved in
 * PlayerPrefs to a music source and a sound-effect source, then starts the music clip. Game code
 * calls the methods on Instance to play effects by fixed index into listAudioClip. WinGame and
 * LoseGame fade the music out over about a second and pause it, and ResumeMusic fades it back up
 * to the saved volume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Set by the first AudioController to run Start; until then Instance returns null.
    /// </summary>
    private static AudioController instance;

	public static AudioController Instance
	{
		get
		{
            return instance;
        }
    }


    public AudioSource music;
    public AudioSource sound;
    public AudioClip[] listAudioClip;
    int mute;
    bool isMute;
    float volumeMusic;
    float volumeSound;
    void Start() {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // A copy that starts after the first one destroys its own GameObject.
            if(instance != this)
                Destroy(this.gameObject);
        }
        
        // A value of 1 means muted and anything else unmuted; a missing key defaults to 0.
        mute = PlayerPrefs.GetInt("Mute", 0);
        if (mute == 1)
        {
            isMute = true;
        }
        else
        {
            isMute = false;
        }
        music.mute = isMute;
        sound.mute = isMute;
        SetVolume();

        MusicPlay();
    }

    /// <summary>
    /// Also refreshes volumeMusic, which ResumeMusicCo uses as its fade target, so call it after
    /// the saved volumes change.
    /// </summary>
    public void SetVolume()
    {
        volumeMusic = PlayerPrefs.GetFloat("VolumeMusic", 1.0f);
        volumeSound = PlayerPrefs.GetFloat("VolumeSound", 1.0f);
        music.volume = volumeMusic;
        sound.volume = volumeSound;

    }


    /// <summary>
    /// Only the sound source is muted here; music keeps the mute state set in Start.
    /// </summary>
    public void Mute(bool isMuteSet)
    {
        sound.mute = isMuteSet;
        if (isMuteSet)
        {
            mute = 1;
        }
        else
        {
            mute = 0;
        }
        PlayerPrefs.SetInt("Mute", mute);
    }
    public void MusicPlay() {
        // Index 8 holds the music, so listAudioClip needs at least nine clips.
        music.clip = listAudioClip[8];
        music.Play();
    }

    public void ButtonClick() {
        if(sound.isPlaying){
            sound.Stop();
        }
        sound.PlayOneShot(listAudioClip[0]);
    }
    public void Star1() {
        sound.PlayOneShot(listAudioClip[1]);
    }
    public void Star2() {
        sound.PlayOneShot(listAudioClip[2]);
    }
    public void Star3() {
        sound.PlayOneShot(listAudioClip[3]);
    }
    public void CoinPickup() {
        sound.PlayOneShot(listAudioClip[4]);
    }
    public void WinGame() {
        // The fade runs on the music source only, so the win effect plays at full sound volume.
        StartCoroutine(PauseMusicCo());
        sound.PlayOneShot(listAudioClip[5]);
    }
    public void LoseGame() {
         StartCoroutine(PauseMusicCo());
        sound.PlayOneShot(listAudioClip[6]);
    }
    public void PlayerDie() {
        sound.PlayOneShot(listAudioClip[7]);
    }

    public void ResumeMusic() {
        // No fade-in when the music volume is set to 0; a player who never saved one has 1.
        if(PlayerPrefs.GetFloat("VolumeMusic", 1.0f) > 0f)
            StartCoroutine(ResumeMusicCo());
    }
    IEnumerator ResumeMusicCo() {
        music.Play();
        // 100 steps of 0.01 raise volume up to the saved music volume over roughly one second.
        for (int i = 0; i < 100; i++)
        {
            // The fade starts from whatever volume the fade-out left, and Mathf.Min caps it at
            // volumeMusic; a target of 0.6 from 0 is reached after 60 steps, and the remaining
            // steps hold it there.
            music.volume = Mathf.Min(music.volume + 0.01f, volumeMusic);
            yield return new WaitForSeconds(0.01f);
        }
    }
    IEnumerator PauseMusicCo() {
        for (int i = 0; i < 100; i++)
        {
            // Each step lowers the volume by 0.01, so 100 steps take a volume of 1.0 down to 0
            // before the pause.
            music.volume -= 0.01f;
            yield return new WaitForSeconds(0.01f);
        }
        music.Pause();
    }
}
