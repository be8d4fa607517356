/*
 * Plays music and sound effects and stores the music and sound switches in PlayerPrefs. Music uses
 * the AudioSource on this object, and Update ramps its volume each frame from the quiet and loud
 * flags that ChangeMusicIEnumerator sets. Effects go through a second source whose volume is set
 * to full, tap level or zero on every play. The switches are read each time they are needed, and
 * refreshing either one also updates the options panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : GameClass {

    AudioSource mainAudioSource;
    public AudioSource mainSoundAudioSource;

    public AudioClip buttonSound;
    public AudioClip buildSound;
    public AudioClip purchaseSound;
    public AudioClip gemsSound;

    public AudioClip tapSound;

    public AudioClip staffSound;
    public AudioClip swordSound;
    public AudioClip bowSound;

    public AudioClip coinSound;

    /// <summary>
    /// Ramp flags for Update: quiet fades the music down, loud fades it up, and with both false the
    /// volume is left alone.
    /// </summary>
    bool quiet;
    bool loud;

    public void ColletCoinSound(){
        PlaySoundSpecific(mainSoundAudioSource, coinSound);
    }

    public void PlayAttackSound(WeaponType weaponType){
        // None plays the sword sound; weapon types other than these play nothing.
        if (weaponType == WeaponType.None || weaponType == WeaponType.Sword){
            PlaySoundSpecific(mainSoundAudioSource, swordSound);
        }else if (weaponType == WeaponType.Staff){
            PlaySoundSpecific(mainSoundAudioSource, staffSound);
        }else if (weaponType == WeaponType.Bow){
            PlaySoundSpecific(mainSoundAudioSource, bowSound);
        }
    }

    public void PlayBuildSound (){
        PlaySoundSpecific(mainSoundAudioSource, buildSound);
    }

    public void PlayPurchaseSound(){
        PlaySoundSpecific(mainSoundAudioSource, purchaseSound);
    }

    public void PlayButtonSound()
    {
        TapSoundToPlay (mainSoundAudioSource, buttonSound);
    }

    public void PlayGemsSound(){
        PlaySoundSpecific(mainSoundAudioSource, gemsSound);
    }

    public void PlayTapSound(){
        PlaySoundSpecific(mainSoundAudioSource, tapSound);
    }

    void Awake()
    {
        mainAudioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// The change routine runs up to its first wait before RefreshMusic, so the fade-out starts
    /// from 0.6 when music is on, or from 0.
    /// </summary>
    void Start()
    {
        ChangeMusic ();
        RefreshSound();
        RefreshMusic();
    }

    /// <summary>
    /// Drives Update's ramp: half a second of fade-out, then the clip switches, then half a second
    /// of fade-in of the music source.
    /// </summary>
    IEnumerator ChangeMusicIEnumerator ()
    {
        quiet = true;
        loud = false;
        yield return new WaitForSeconds (0.5f);
        // If the location has no clip, the current clip is restarted.
        if (GetLocation ().locationClip != null)
        {
            mainAudioSource.clip = GetLocation().locationClip;
        }
        mainAudioSource.Play();
        quiet = false;
        loud = true;
        yield return new WaitForSeconds(0.5f);
        loud = false;
    }

    public void ChangeMusic ()
    {
        StartCoroutine (ChangeMusicIEnumerator ());
    }

    public void TapSoundToPlay(AudioSource newAudioSource, AudioClip musicToPlay)
    {
        if (musicToPlay == null)
        {
            return;
        }
        
        if (newAudioSource != null && newAudioSource.enabled == true && !AudioListener.pause)
        {
            newAudioSource.PlayOneShot(musicToPlay);
            
            if (IsSoundOn())
            {
                newAudioSource.volume = 0.4f;
            }
            else
            {
                newAudioSource.volume = 0f;
            }
        }
        
    }

    /// <summary>
    /// The volume moves one unit per second. Example: from 0.6, half a second of quiet leaves about
    /// 0.1, then half a second of loud with music on brings it back to about 0.6; with music off
    /// the fade-in does nothing.
    /// </summary>
    void Update (){
        if (quiet){
            if (mainAudioSource.volume > 0){
                mainAudioSource.volume = mainAudioSource.volume - Time.deltaTime;
            }
        }else if (loud){
            if (IsMusicOn() && mainAudioSource.volume < 1){
                mainAudioSource.volume = mainAudioSource.volume + Time.deltaTime;
            }
        }
    }

    public void PlaySoundSpecific(AudioSource newAudioSource, AudioClip musicToPlay)
    {
        if (musicToPlay == null)
        {
            return;
        }

        if (newAudioSource != null && newAudioSource.enabled == true && !AudioListener.pause)
        {
            // The volume is set after PlayOneShot and applies to the whole source, so with sound
            // off the clip plays silent; TapSoundToPlay does the same at 0.4.
            newAudioSource.PlayOneShot(musicToPlay);
            
            if (IsSoundOn())
            {

                newAudioSource.volume = 1f;
            }
            else
            {
                newAudioSource.volume = 0f;
            }
        }
    }

    public void PlaySound(AudioSource newAudioSource, AudioClip[] musicToPlay)
    {
        if (musicToPlay == null)
        {
            return;
        }

        if (musicToPlay.Length <= 0)
        {
            return;
        }

        // Random.Range with ints leaves out the upper bound, so every index in the array can be
        // picked.
        PlaySoundSpecific(newAudioSource, musicToPlay[Random.Range(0, musicToPlay.Length)]);
    }

    /// <summary>
    /// On resume the stored switches are applied again, which also resets the music volume.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            RefreshSound();
            RefreshMusic();
        }
    }

    public void ToggleMusic()
    {
        if (IsMusicOn())
        {
            TurnMusicOff();
        }
        else
        {
            TurnMusicOn();
        }
    }

    public bool IsMusicOn()
    {
        // A key never saved reads 0, so music, and likewise sound, is off until switched on.
        if (PlayerPrefs.GetInt("music") == 1)
        {
            return true;
        }
        return false;
    }

    public void TurnMusicOn()
    {
        PlayerPrefs.SetInt("music", 1);
        RefreshMusic();
    }

    public void TurnMusicOff()
    {
        PlayerPrefs.SetInt("music", 0);
        RefreshMusic();
    }

    public void RefreshMusic()
    {
        if (IsMusicOn())
        {
            // Sets the level at once; a ramp still running in Update carries on from this value.
            mainAudioSource.volume = 0.6f;
        }
        else
        {
            mainAudioSource.volume = 0;
        }
        GetUIManager ().coreUI.optionsUI.UpdatePanel();
    }

    public void ToggleSound()
    {
        if (IsSoundOn())
        {
            TurnSoundOff();
        }
        else
        {
            TurnSoundOn();
        }
    }

    public bool IsSoundOn()
    {
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            return true;
        }
        return false;
    }

    public void TurnSoundOn()
    {
        PlayerPrefs.SetInt("sound", 1);
        RefreshSound();
    }

    public void TurnSoundOff()
    {
        PlayerPrefs.SetInt("sound", 0);
        RefreshSound();
    }

    public void RefreshSound()
    {
        GetUIManager ().coreUI.optionsUI.UpdatePanel ();
    }
}
