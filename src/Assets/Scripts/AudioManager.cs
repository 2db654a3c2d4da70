/*
 * Holds the shared audio state: flags for sound and music, a looping playlist, and the sprites
 * that show each flag. Awake publishes the first instance as the static reference other scripts
 * call, and Start picks a random first track and starts a self-restarting coroutine that walks the
 * playlist. The toggles flip a flag, refresh the matching button sprite and ask SaveLoadManager to
 * save, while Update and OnGUI re-apply the flags every frame so changes show up without further
 * calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{

    [Header("Sound")]
    public AudioSource uiClickSound;
    public AudioClip uiCheckSound;

    [Header("Music")]
    public AudioSource musicSource;
    public List<AudioClip> soundTracks;


    [Header("Sound UI")]
    public Image soundImage;
    public Sprite SoundOnSprite;
    public Sprite SoundOffSprite;
    public Sprite soundEnabledSprite;
    public Sprite soundDisabledSprite;
    public GameObject SoundButton;
    public GameObject MusicButton;

    [Header("Music UI")]
    public Image musicImage;
    public Sprite musicEnabledSprite;
    public Sprite musicDisabledSprite;

    public static AudioManager instance;
    [HideInInspector] public bool soundOn;
    [HideInInspector] public bool musicOn;
    [HideInInspector] public bool checkpointSoundPlayed;

    private int currentSoundTrack;

    private void Awake()
    {
        // The first instance wins; a later AudioManager's Awake leaves the static reference
        // unchanged.
        if (instance == null)
        {
            instance = this;
        }


    }

    private void Start()
    {
        // Seeding with the current second (0 to 59) makes the first track depend only on the
        // second the scene starts; the int Range excludes soundTracks.Count, so the index is valid
        // only when the list has at least one track.
        UnityEngine.Random.InitState(System.DateTime.Now.Second);
        currentSoundTrack = UnityEngine.Random.Range(0, soundTracks.Count);
        StartCoroutine(PlayMusic());
       

    }

  
    private void Update()
    {
        // Muting instead of stopping keeps isPlaying true, so the playlist coroutine keeps
        // advancing while music is off.
        musicSource.mute = !musicOn;
    }

    private void OnGUI()
    {
        soundImage.sprite = soundOn ? soundEnabledSprite : soundDisabledSprite;
        musicImage.sprite = musicOn ? musicEnabledSprite : musicDisabledSprite;
    }

    public void CheckAudio()
    {
        CheckMusic();
        CheckSound();

    }

    void CheckMusic()
    {
        MusicButton.GetComponent<Image>().sprite = !musicOn ? SoundOffSprite : SoundOnSprite;
    }

    void CheckSound()
    {
        SoundButton.GetComponent<Image>().sprite = !soundOn ? SoundOffSprite : SoundOnSprite;
    }


    //UI
    public void ToggleSound()
    {
        // The click plays before the flag flips, so turning sound off still clicks and turning it
        // on is silent.
        PlayAudioClip(uiClickSound);
        soundOn = !soundOn;
        CheckSound();
        SaveLoadManager.instance.Save();
    }

    public void ToggleMusic()
    {
        PlayAudioClip(uiClickSound);
        musicOn = !musicOn;
        CheckMusic();
        SaveLoadManager.instance.Save();
    }

    public void PlayAudioClip(AudioSource source)
    {
        if (soundOn == true)
        {
            source.Play();
        }
    }

    public void PlayCheckpoint(AudioSource source)
    {
        if (soundOn == true)
        {
            source.PlayOneShot(uiCheckSound);
            // Set only when sound is on; nothing in this class clears it again.
            checkpointSoundPlayed = true;
        }
    }

    IEnumerator PlayMusic()
    {
        musicSource.clip = soundTracks[currentSoundTrack];
        musicSource.Play();
        // The index advances and wraps before waiting: with 3 tracks and index 2, track 2 plays
        // and the index wraps to 0 for the next call.
        currentSoundTrack += 1;

        if (currentSoundTrack >= soundTracks.Count)
        {
            currentSoundTrack = 0;
        }
        yield return new WaitUntil(() => !musicSource.isPlaying);
        // Each finished track starts a fresh coroutine rather than looping inside this one.
        StartCoroutine(PlayMusic());
    }


}
