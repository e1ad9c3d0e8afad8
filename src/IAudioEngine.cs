/*
 * Contract for playing sounds: start or stop effects by sound id and variation, play or fade
 * music, and switch the effects or music volume on or off, optionally over a fade.
 */
using alsanor.spiritbubbles.foundation;

public interface IAudioEngine : IBaseEngine {
   void PlaySFX(string soundId, bool duck = false, int variationIndex = 0, float pitch = 1f, float volume = 1f );
   void StopSFX(string soundId, int variationIndex = 0);
   void PlayMusic(string soundId, int variationIndex = 0, float pitch = 1f, float volume = 1f);
   void FadeMusic(string soundId, int variationIndex = 0, float endVolume = 0f);
   void ToggleSfxVolume(bool target, float fadeDuration = 0f);
   void ToggleMusicVolume(bool target, float fadeDuration = 0f);
   bool IsMusicOn();
   bool IsSfxOn();
}
