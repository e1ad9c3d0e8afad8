using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Audio;
using System;
using alsanor.spiritbubbles;
using alsanor.spiritbubbles.foundation;

/// <summary>
/// Persistent audio service: pools music and SFX sources as inactive children, crossfades looping
/// music and keeps per-group on/off state in PlayerPrefs.
/// </summary>
public class AudioEngine : MonoBehaviour, IAudioEngine, IBaseEngine {

   // Public fields
   public AudioMixer mixer;

   // Private fields

   private const int MUSIC_POOL_SIZE = 3;

   // HashSets of children AudioSources 
   private HashSet<AudioSource> _musicAudioSources = new HashSet<AudioSource>();
   private HashSet<AudioSource> _sfxAudioSources = new HashSet<AudioSource>();
   private Dictionary<string, AudioGroupState> _audioGroupStates = new Dictionary<string, AudioGroupState>();

   [SerializeField]
   private List<SoundsCollection> soundsCollections = new List<SoundsCollection>();

   private const float NORMAL_DB_OUTPUT = 0f;
   private const float MUTE_DB_OUTPUT = -80f;
   private const string SFX_AS_BASE_NAME = "SFXAudioSource";
   private const string MUSIC_AS_BASE_NAME = "MusicAudioSource";
   private const string LEVEL_PERSISTENCE_KEY = "AUDIO_LEVEL_PERSISTENCE_";

   // AudioSource Settings
   public float crossFadeDuration = 1f;
   public int initialSfxPoolSize = MUSIC_POOL_SIZE;

   // AudioMixer Groups
   public AudioMixerGroup masterGroup;
   public AudioMixerGroup musicGroup;
   public AudioMixerGroup sfxGroup;
   public AudioMixerGroup voiceGroup;

   private static AudioEngine _instance = null;

   // System
   private class AudioGroupState {
      public string name;
      public bool volumeOn;
      public Coroutine volumeFadeRoutine;
   }

   public static AudioEngine Instance {
      get {
         // Unity's bool conversion treats a destroyed instance as missing, so it is looked up
         // again.
         if (!_instance) {
            _instance = FindObjectOfType<AudioEngine>();
         }
         return _instance;
      }
   }

   void OnEnable() {
      // Clearing the override returns Master to the snapshot value after OnDisable forced it to
      // -80 dB.
      mixer.ClearFloat(AudioGroup.Master.ToString());
   }

   void OnDisable() {
      mixer.SetFloat(AudioGroup.Master.ToString(), MUTE_DB_OUTPUT);
      foreach (var sfxAS in _sfxAudioSources) {
         ResetAudioSourceAndStop(sfxAS);
      }
      foreach (var musicAS in _musicAudioSources) {
         ResetAudioSourceAndStop(musicAS);
      }
   }

   void Awake() {
      // Pooled sources are children of this object, so they survive scene loads with it.
      DontDestroyOnLoad(gameObject);

      // Group states must exist before LoadAudioLevels, because ToggleGroupVolume reads them and
      // would get null otherwise.
      Init();
   }

   private void Init() {
      CreateAudioGroupStates();
      CreateInitialMusicAudioSources(MUSIC_POOL_SIZE);
      CreateInitialSfxAudioSources(initialSfxPoolSize);
      LoadAudioLevels();
   }

   /// <summary>
   /// Creates the music audio sources that we'll use for crossfading. 
   /// </summary>
   private AudioSource CreateAndAddMusicAudioSource() {
      return CreateAndAddAudioSource(MUSIC_AS_BASE_NAME, _musicAudioSources);
   }

   private void CreateInitialMusicAudioSources(int amount) {
      for (int i = 0; i < amount; ++i) {
         CreateAndAddMusicAudioSource();
      }
   }

   /// <summary>
   /// Creates a sfx audio source that we'll use for playing sfx.
   /// </summary>
   private AudioSource CreateAndAddSfxAudioSource() {
      return CreateAndAddAudioSource(SFX_AS_BASE_NAME, _sfxAudioSources);
   }

   private void CreateInitialSfxAudioSources(int amount) {
      for (int i = 0; i < amount; ++i) {
         CreateAndAddSfxAudioSource();
      }
   }

   /// <summary>
   /// Helper for creating and adding audio sources. The given base name is used to name the gameobject that will have this audio source.
   /// The audio source is automatically added to the containing hashset.
   /// </summary>
   /// <returns>The created audio source.</returns>
   /// <param name="baseName">Base name.</param>
   /// <param name="audioSourceSet">Audio source set.</param>
   private AudioSource CreateAndAddAudioSource(string baseName, HashSet<AudioSource> audioSourceSet) {
      var audioSourceGameObjectName = baseName;
      var audioSourceGameObject = new GameObject(audioSourceGameObjectName);
      // Parented so the sources share this object's lifetime across scenes.
      audioSourceGameObject.transform.SetParent(transform);

      AudioSource audioSource = audioSourceGameObject.AddComponent<AudioSource>();
      audioSourceSet.Add(audioSource);

      // Start disabled
      audioSourceGameObject.SetActive(false);
      return audioSource;
   }

   /// <summary>
   /// Creates the audio group states (used to persist settings through the game session, and provide a fast way of turning off and on groups).
   /// </summary>
   private void CreateAudioGroupStates() {
      // States are keyed by mixer group name; lookups later use AudioGroup enum names, so the two
      // must match.
      AudioMixerGroup[] mixerGroups = mixer.FindMatchingGroups("/");
      foreach (var mixerGroup in mixerGroups) {
         CreateAndAddAudioGroupState(mixerGroup.name);
      }
   }

   /// <summary>
   /// Helper for creating and adding audio group state.
   /// </summary>
   private AudioGroupState CreateAndAddAudioGroupState(string groupName) {
      var state = new AudioGroupState();

      // Defaults
      state.name = groupName;
      float groupVolume;
      mixer.GetFloat(groupName, out groupVolume);
      state.volumeOn = groupVolume <= MUTE_DB_OUTPUT;

      // Add the state
      _audioGroupStates.Add(groupName, state);

      return state;
   }

   public void RegisterSoundsCollection(SoundsCollection collection) {
      soundsCollections.Add(collection);
   }

   public void UnregisterSoundsCollection(SoundsCollection collection) {
      soundsCollections.Remove(collection);
   }

   public void ClearAudioLibrary() {
      soundsCollections.Clear();
   }

   #region SFX


   /// <summary>
   /// Plays nothing and logs a warning when the id or variation is not found; duck routes the clip
   /// through voiceGroup instead of sfxGroup.
   /// </summary>
   public void PlaySFX(string soundId, bool duck = false, int variationIndex = 0, float pitch = 1f, float volume = 1f ) {
      // Try to find the audio clip, get out if unsuccessful
      AudioClip audioClip = FindAudioClip(soundId, variationIndex);
      if (audioClip != null) {
         // Get an available audio source to play the clip with
         AudioMixerGroup targetGroup = (!duck) ? sfxGroup : voiceGroup; //Goes through the ducking group if given the option
         AudioSource availableAS = GetAvailableSFXAudioSource();
         SetupAudioSourceAndPlay(targetGroup, availableAS, audioClip, false, pitch, volume);
         // Once playback ends, including by StopSFX, the source is reset and deactivated,
         // returning it to the pool.
         StartCoroutine(ReleaseSfxAudioSourceOnFinishedPlaying(availableAS));
      }
   }

   /// <summary>
   /// Stops every source holding this clip; release back to the pool is left to the PlaySFX
   /// coroutine.
   /// </summary>
   public void StopSFX(string soundId, int variationIndex = 0) {
      // Try to find the audio clip
      AudioClip audioClip = FindAudioClip(soundId, variationIndex);

      // Find SFX being currently played and see if they match the audioClip. If so, stop it.
      foreach (var sfx in _sfxAudioSources) {
         if (sfx.clip == audioClip) {
            sfx.Stop();
         }
      }
   }

   IEnumerator ReleaseSfxAudioSourceOnFinishedPlaying(AudioSource audioSource) {
      while (audioSource.isPlaying) {
         yield return null;
      }
      ResetAudioSourceAndStop(audioSource);
   }

   /// <summary>
   /// Goes through the sfx sources and grabs the first inactive.
   /// </summary>
   private AudioSource GetAvailableSFXAudioSource() {
      // Sources are never removed from the set, so when all are busy the pool grows by one.
      foreach (var sfxAS in _sfxAudioSources) {
         if (!sfxAS.isActiveAndEnabled) {
            return sfxAS;
         }
      }
      return CreateAndAddSfxAudioSource();
   }

   #endregion

   #region Music

   /// <summary>
   /// Play music with variation index and optional pitch and volume changes.
   /// </summary>
   public void PlayMusic(string soundId, int variationIndex = 0, float pitch = 1f, float volume = 1f) {
      // Try to find the audio clip, get out if unsuccessful
      AudioClip audioClip = FindAudioClip(soundId, variationIndex);
      if (audioClip != null) {
         
         // Collect the sources that are playing music and pick an inactive one for the new clip
         AudioSource availableAS = null;
         var playingAsSet = new HashSet<AudioSource>();
         foreach (var musicAS in _musicAudioSources) {
            if (musicAS.isPlaying) {
               if (musicAS.clip == audioClip) {
                  return; // Already playing this audio, stop here
               }
               playingAsSet.Add(musicAS);
            } else if (!musicAS.isActiveAndEnabled && availableAS == null) {
               availableAS = musicAS;
            }
         }
         if (availableAS == null) {
            availableAS = CreateAndAddMusicAudioSource();
         }
         StartCoroutine(CrossFadeMusic(audioClip, playingAsSet, availableAS, pitch, volume));
      }
   }

   /// <summary>
   /// Fade the music to the given volume.
   /// </summary>
   public void FadeMusic(string soundId, int variationIndex = 0, float endVolume = 0f) {
      StartCoroutine(FadeMusicRoutine(soundId, variationIndex, endVolume));
   }

   IEnumerator FadeMusicRoutine(string soundId, int variationIndex, float endVolume) {
      // Try to find the audio clip
      AudioClip audioClip = FindAudioClip(soundId, variationIndex);
      if (audioClip != null) {
         foreach (var musicAS in _musicAudioSources) {
            if (musicAS.isPlaying) {
               if (musicAS.clip == audioClip) {
                  StartCoroutine(FadeAudioSourceVolume(musicAS, musicAS.volume, endVolume, crossFadeDuration));
                  // Waits per matching source, so two copies of the clip take twice
                  // crossFadeDuration.
                  yield return new WaitForSeconds(crossFadeDuration);
                  ResetAudioSourceAndStop(musicAS);
               }
            }
         }
      }
   }

   IEnumerator CrossFadeMusic(AudioClip audioClip, HashSet<AudioSource> playingAsSet, AudioSource availableAS, float pitch = 1f, float volume = 1f) {
      // Start the new music source muted and fade it in
      if (availableAS != null) {
         // Music loops and starts at volume 0 so the fade-in below is the only ramp.
         SetupAudioSourceAndPlay(musicGroup, availableAS, audioClip, true, pitch, 0f);
         StartCoroutine(FadeAudioSourceVolume(availableAS, 0f, volume, crossFadeDuration));
      }

      // Start fade out coroutines
      foreach (var playingAS in playingAsSet) {
         // Fades out from each source's current volume, not from 1.
         StartCoroutine(FadeAudioSourceVolume(playingAS, playingAS.volume, 0f, crossFadeDuration));
      }

      // Wait for crossfade to complete, then stop the playing sources
      yield return new WaitForSeconds(crossFadeDuration);
      foreach (var playingAS in playingAsSet) {
         ResetAudioSourceAndStop(playingAS);
      }
   }

   #endregion

   #region Volume/Enable

   public void ToggleMasterVolume(bool target, float fadeDuration = 0f) {
      ToggleGroupVolume(AudioGroup.Master, target, fadeDuration);
   }

   public void ToggleSfxVolume(bool target, float fadeDuration = 0f) {
      ToggleGroupVolume(AudioGroup.SFX, target, fadeDuration);
   }

   public void ToggleMusicVolume(bool target, float fadeDuration = 0f) {
      ToggleGroupVolume(AudioGroup.Music, target, fadeDuration);
   }

   /// <summary>
   /// Fades from the mixer's current dB; 0 dB for on, -80 dB for off. The target is saved
   /// immediately, before the fade ends.
   /// </summary>
   public void ToggleGroupVolume(AudioGroup group, bool target, float fadeDuration = 0f) {
      // Check current mixer state
      string groupName = group.ToString();
      float groupDB;
      mixer.GetFloat(groupName, out groupDB);

      // Easily switchable
      float endDB = (!target)? MUTE_DB_OUTPUT : NORMAL_DB_OUTPUT;

      // Start routine persisting state
      var state = GetAudioGroupState(groupName);
      // Stopping the previous fade keeps two routines from writing the same exposed parameter.
      KillGroupVolumeFadeRoutine(groupName);
      state.volumeFadeRoutine = StartCoroutine(FadeAudioGroupVolume(groupName, groupDB, endDB, fadeDuration));

      // Persist state on prefs
      PersistAudioLevel(group, target);
   }

   #endregion

   #region PlayerPrefs Persistence

   private string VolumeKeyForGroup(AudioGroup group) {
      string groupName = group.ToString();
      return LEVEL_PERSISTENCE_KEY + groupName;
   }

   private void PersistAudioLevel(AudioGroup group, bool state) {
      string key = VolumeKeyForGroup(group);
      // Stored as 1 for on and 0 for off; Save writes to disk on every toggle.
      PlayerPrefs.SetInt(key, (state) ? 1 : 0);
      PlayerPrefs.Save();
   }

   private bool LoadAudioLevel(AudioGroup group) {
      string key = VolumeKeyForGroup(group);
      if (!PlayerPrefs.HasKey(key)) {
         return true; // If no preference is found, audio is ON by default
      }

      int savedLevel = PlayerPrefs.GetInt(key);
      return savedLevel != 0;
   }

   public bool IsMusicOn() {
      return LoadAudioLevel(AudioGroup.Music);
   }

   public bool IsSfxOn() {
      return LoadAudioLevel(AudioGroup.SFX);
   }

   /// <summary>
   /// Only Music and SFX are restored, with zero fade; Master keeps the mixer's value.
   /// </summary>
   public void LoadAudioLevels() {
      // Music
      bool musicOn = IsMusicOn();
      ToggleMusicVolume(musicOn);

      // SFX
      bool sfxOn = IsSfxOn();
      ToggleSfxVolume(sfxOn);
   }

   #endregion
   #region Utilities

   /// <summary>
   /// Finds the audio clip (if exists) in the sound library and returns at the selected variation index.
   /// </summary>
   private AudioClip FindAudioClip(string soundId, int variationIndex) {
      // Reverse loop through the libraries, last ones are new items (or should be considered "dynamic", being able to override previous keys)
      for (int i = soundsCollections.Count - 1; i >= 0; --i) {
         var soundsCollection = soundsCollections[i];
         foreach (var sound in soundsCollection.sounds) {
            if (string.Equals(sound.id, soundId)) {
               // An out-of-range variation does not stop the search: with index 2 and only two
               // clips in the newest collection, an older collection's clip 2 may still be
               // returned.
               if (variationIndex >= 0 && variationIndex < sound.clips.Count) {
                  return sound.clips[variationIndex];
               }
            }
         }
      }
      SBDebug.LogWarning(string.Format("Audio not found: {0}, {1}", soundId, variationIndex));
      return null;
   }

   /// <summary>
   /// Helper for setting up audio sources and playing them.
   /// </summary>
   private void SetupAudioSourceAndPlay(AudioMixerGroup mixerGroup, AudioSource audioSource, AudioClip audioClip , bool loop = false, float pitch = 1f, float volume = 1f) {
      var asGameObject = audioSource.gameObject;
      // Activated first, since a source on an inactive GameObject does not play.
      asGameObject.SetActive(true);

      // Update audio source
      audioSource.outputAudioMixerGroup = mixerGroup;
      audioSource.loop = loop;
      audioSource.volume = volume;
      audioSource.pitch = pitch;
      audioSource.clip = audioClip;

      // Plays the audiosource
      audioSource.Play();
   }

   /// <summary>
   /// Reset and stop the specified audioSource.
   /// </summary>
   private void ResetAudioSourceAndStop(AudioSource audioSource) {
      // Unity null also covers sources already destroyed, as during teardown in OnDisable.
      if (audioSource == null) {
         return;
      }
      var asGameObject = audioSource.gameObject;
      audioSource.clip = null;
      audioSource.pitch = 1f;
      audioSource.volume = 1f;
      audioSource.outputAudioMixerGroup = null;
      asGameObject.SetActive(false);
      audioSource.Stop();
   }

   private AudioGroupState GetAudioGroupState(string groupName) {
      if (_audioGroupStates.ContainsKey(groupName)) {
         return _audioGroupStates[groupName];
      } 
      SBDebug.LogError("Audio Group State not found! Make sure all audio groups have equivalent names in the AudioGroup enum.");
      return null;
   }

   private void KillGroupVolumeFadeRoutine(string groupName) {
      if (_audioGroupStates.ContainsKey(groupName)) {
         if (_audioGroupStates[groupName].volumeFadeRoutine != null) {
            StopCoroutine(_audioGroupStates[groupName].volumeFadeRoutine);
            _audioGroupStates[groupName].volumeFadeRoutine = null;
         }
      }
   }

   #endregion

   #region Coroutines

   /// <summary>
   /// Fades the audio source volume from A to B in given amount of seconds.
   /// </summary>
   IEnumerator FadeAudioSourceVolume(AudioSource audioSource, float start, float end, float duration) {
      float t = 0.0f;
      while (t < 1.0f) {
         audioSource.volume = Mathf.Lerp(start, end, t);
         // Unscaled time keeps source fades running while timeScale is 0; at 60 fps and duration
         // 1, t grows by about 0.0167 per frame, roughly 60 frames.
         t += Time.unscaledDeltaTime / duration;
         yield return null;
      }
      // The loop's last Lerp stops short of end, so the exact target is set here.
      audioSource.volume = end;
   }

   /// <summary>
   /// Fades the audio group volume from A to B in given amount of seconds.
   /// </summary>
   IEnumerator FadeAudioGroupVolume(string groupName, float start, float end, float duration) {
      // Interpolates linearly in dB: halfway from 0 to -80 is -40 dB. With duration 0, t becomes
      // infinite after one frame, so start is held for a frame and then end is set.
      float t = 0.0f;
      while (t < 1.0f) {
         mixer.SetFloat(groupName, Mathf.Lerp(start, end, t));
         // Scaled time: while timeScale is 0 the group fade does not advance.
         t += Time.deltaTime / duration;
         yield return null;
      }
      mixer.SetFloat(groupName, end);
   }

   #endregion

}
