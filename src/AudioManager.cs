/*
 * Central audio player that any component reaches through the static inst. It plays one-shot
 * effects and clicks on the action source, controls looping siren and text sources, and spawns
 * temporary positional sounds. It also runs a game-music playlist that advances whenever neither
 * music source is playing, saving the track index in PlayerPrefs. Menu and game music swap by
 * pausing one source and fading the other in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several instances exist, the last one to wake wins.
    /// </summary>
    public static AudioManager inst;

    [Header("Sources")]
    public AudioSource source;
    public AudioSource action;
    public AudioSource music, menuMus, text, policeSiren;
    [Space(5)]
    [Header("Clips")]
    public AudioClip[] policeRadio;
    public AudioClip[] musicClips;
    public AudioClip menu;
    public AudioClip[] clicks;
    public AudioClip leafs;

    private int curMusic;

    void Awake()
    {
        inst = this;
        // The saved index is the last track started, so the first Update moves on to the track
        // after it.
        curMusic = PlayerPrefs.GetInt("Mus", 0);
    }

    public void SirenSound(bool on)
    {
        if(on)
        {
            if(!policeSiren.isPlaying)
            {
                policeSiren.Play();
            }
        }
        else
        {
            if(policeSiren.isPlaying)
            {
                policeSiren.Stop();
            }
        }
    }

    public void ActionSound(AudioClip clip, float volume = 1)
    {
        action.PlayOneShot(clip, volume);
    }

    public void PoliceTalk(int num)
    {
        action.PlayOneShot(policeRadio[num]);
    }

    public void Click()
    {
        action.PlayOneShot(clicks[0]);
    }
    
    public void WeaponClick()
    {
        action.PlayOneShot(clicks[1]);
    }

    public void TextAudio(bool play)
    {
        if(play)
        {
            text.Play();
        }
        else
        {
            text.Stop();
        }
    }

    /// <summary>
    /// Copies the source template to the position and destroys the copy after the clip's length.
    /// The clip is also written onto the template itself.
    /// </summary>
    public void InstSource(AudioClip clip, Vector3 position)
    {
        source.clip = clip;
        Object.Destroy(Instantiate(source, position, Quaternion.identity).gameObject, clip.length);
    }

    void Update()
    {
        // Runs only when both the game and menu music are silent, which also covers the very first
        // frame. For example, with a saved index of 2 and three clips, it wraps to 0 and plays the
        // first clip.
        if(!menuMus.isPlaying && !music.isPlaying)
        {
            curMusic++;
            if(curMusic >= musicClips.Length)
            {
                curMusic = 0;
            }
            
            music.clip = musicClips[curMusic];
            music.Play();
            PlayerPrefs.SetInt("Mus", curMusic);
        }
    }

    /// <summary>
    /// Pausing game music keeps its position, so ExitMenu's UnPause resumes the same track.
    /// </summary>
    public void PlayMenuMusic()
    {
        music.Pause();
        StartCoroutine(SmoothVolumeStart(menuMus));
    } 

    public void ExitMenu()
    {
        menuMus.Pause();
        StartCoroutine(SmoothVolumeStart(music));
    }

    /// <summary>
    /// Fades in per frame rather than per second. Volume rises by 0.02 each frame until it passes
    /// 0.9, about 46 frames, and is then set to 1.
    /// </summary>
    IEnumerator SmoothVolumeStart(AudioSource source, AudioClip clip = null)
    {
        if(clip != null)
        {
            source.clip = clip;
        }

        source.volume = 0;
        source.UnPause();
        if (!source.isPlaying)
        {
            source.Play();
        }

        while(source.volume <= 0.9f)
        {
            source.volume += 0.02f;
            yield return null;
        }

        source.volume = 1;
    }
}
