/*
 * Plays the game's sounds through AudioSources that are created on demand on the surviving
 * SoundManager object, one per SOUND and one per FACTORY_TYPE, and cached in two dictionaries. The
 * static methods reach the instance through Manager and do nothing while it is null. MusicOn is
 * read from PlayerPrefs on every call. Each source takes its mute from it when started, and
 * setting it re-mutes every cached source.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's sounds: one AudioSource per SOUND and per animal building, the list of buildings whose
/// animal sound runs on the map, and the sound setting (MusicOn, kept in PlayerPrefs). Music and
/// ambience loop; the rest play once. While MusicOn is off, sounds still run but muted.
/// </summary>
public class SoundManager : MonoBehaviour
{
    [Serializable]
    public class SoundClip
    {
        public SOUND id;
        public AudioClip clip;
    }

    [Serializable]
    public class AnimalClip
    {
        public FACTORY_TYPE type;
        public AudioClip clip;
    }

    public const string MusicKey = "MusicOn";
    private static readonly SOUND[] loopingSounds = { SOUND.MAP_BG, SOUND.SUPERMARKET_BG, SOUND.BIRD, SOUND.BAKERY_FACTORY };

    public List<SoundClip> clips = new List<SoundClip>();
    public List<AnimalClip> animalClips = new List<AnimalClip>();
    /// <summary>Buildings whose animal sound has been started on the map.</summary>
    public List<FACTORY_TYPE> Factory = new List<FACTORY_TYPE>();

    private readonly Dictionary<SOUND, AudioSource> sources = new Dictionary<SOUND, AudioSource>();
    private readonly Dictionary<FACTORY_TYPE, AudioSource> animalSources = new Dictionary<FACTORY_TYPE, AudioSource>();

    /// <summary>
    /// A SoundManager that finds any other instance destroys its own object and returns before
    /// DontDestroyOnLoad, so the one already kept across scene loads stays.
    /// </summary>
    void Awake()
    {
        SoundManager[] all = FindObjectsOfType<SoundManager>();
        for (int i = 0; i < all.Length; i++)
        {
            if (all[i] != this)
            {
                Destroy(gameObject);
                return;
            }
        }
        DontDestroyOnLoad(gameObject);
    }

    private static SoundManager Manager
    {
        get { return Singleton<SoundManager>.Instance; }
    }

    public static bool MusicOn
    {
        // A missing key reads as 1, so sound is on until the player turns it off.
        get { return PlayerPrefs.GetInt(MusicKey, 1) == 1; }
        set
        {
            PlayerPrefs.SetInt(MusicKey, value ? 1 : 0);
            PlayerPrefs.Save();
            SoundManager m = Manager;
            if (m == null)
            {
                return;
            }
            // Only sources already created are muted here; one created later takes its mute from
            // MusicOn in Play or AnimalSound.
            foreach (AudioSource s in m.sources.Values)
            {
                s.mute = !value;
            }
            foreach (AudioSource s in m.animalSources.Values)
            {
                s.mute = !value;
            }
        }
    }

    public static void Play(SOUND sound)
    {
        SoundManager m = Manager;
        if (m == null)
        {
            return;
        }
        // The first Play of a sound creates its source, so a sound never played has no entry in
        // the dictionaries.
        AudioSource source = m.getSource(sound);
        source.mute = !MusicOn;
        source.Play();
    }

    public static void Stop(SOUND sound)
    {
        SoundManager m = Manager;
        AudioSource source;
        // This only looks up existing sources, so stopping a sound that was never played does
        // nothing.
        if (m != null && m.sources.TryGetValue(sound, out source))
        {
            source.Stop();
        }
    }

    public static bool isplaying(SOUND sound)
    {
        SoundManager m = Manager;
        AudioSource source;
        return m != null && m.sources.TryGetValue(sound, out source) && source.isPlaying;
    }

    /// <summary>Starts the looping sound of an animal building on the map.</summary>
    public static void AnimalSound(FACTORY_TYPE type)
    {
        SoundManager m = Manager;
        if (m == null)
        {
            return;
        }
        AudioSource source = m.getAnimalSource(type);
        // getAnimalSource creates the source without loop; once set here it stays set for later
        // one-shots on the same source.
        source.loop = true;
        source.mute = !MusicOn;
        source.Play();
    }

    /// <summary>Plays the animal's call once, over anything already playing.</summary>
    public static void AnimalSoundOnClick(FACTORY_TYPE type)
    {
        SoundManager m = Manager;
        // Unlike Play, nothing is started while sound is off, rather than started muted.
        if (m == null || !MusicOn)
        {
            return;
        }
        AudioSource source = m.getAnimalSource(type);
        // PlayOneShot layers the call over the looping building sound on the same source without
        // stopping it.
        source.PlayOneShot(source.clip);
    }

    /// <summary>Stops every sound; the animal sounds are started again by the next map load.</summary>
    public static void StopAllSound()
    {
        SoundManager m = Manager;
        if (m == null)
        {
            return;
        }
        // Sources are stopped but kept in the dictionaries and reused by the next Play.
        foreach (AudioSource s in m.sources.Values)
        {
            s.Stop();
        }
        foreach (AudioSource s in m.animalSources.Values)
        {
            s.Stop();
        }
        m.Factory.Clear();
    }

    private AudioSource getSource(SOUND sound)
    {
        AudioSource source;
        // A cached source whose component was destroyed compares equal to null in Unity and is
        // replaced by a new one.
        if (!sources.TryGetValue(sound, out source) || source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            // With duplicate ids in clips, Find takes the first entry; with none, the source gets
            // no clip.
            SoundClip entry = clips.Find(c => c.id == sound);
            source.clip = entry == null ? null : entry.clip;
            // Looping is decided once from loopingSounds, when the source is created.
            source.loop = Array.IndexOf(loopingSounds, sound) >= 0;
            sources[sound] = source;
        }
        return source;
    }

    private AudioSource getAnimalSource(FACTORY_TYPE type)
    {
        AudioSource source;
        if (!animalSources.TryGetValue(type, out source) || source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
            source.playOnAwake = false;
            AnimalClip entry = animalClips.Find(c => c.type == type);
            source.clip = entry == null ? null : entry.clip;
            animalSources[type] = source;
        }
        return source;
    }
}
