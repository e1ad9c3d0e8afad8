// The values that only the game's scene files would hold, set by the host as each scene loads (before Awake),
// as few as the jobs need, each naming its job.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using alsanor.spiritbubbles.application;

namespace SpiritBubbles.Host
{
    static partial class SceneValues
    {
        // Each area's values, in its own file (SceneValues.<Area>.cs).
        static partial void City(Scene scene, GameObject root);
        static partial void Gameplay(Scene scene, GameObject root);
        static partial void Meta(Scene scene, GameObject root);
        static partial void Elements(Scene scene, GameObject root);

        static T Blank<T>(string name, Component parent) where T : Component
        {
            return EngineLoop.Placeholder<T>(name, parent.gameObject);
        }

        public static void Set(Scene scene)
        {
            foreach (GameObject root in scene.GetRootGameObjects()) {
                City(scene, root);
                Gameplay(scene, root);
                Meta(scene, root);
                Elements(scene, root);
                if (scene.name == "Launcher") {
                    // The start: the launcher scene's services outlive the scenes loaded after it.
                    root.AddComponent(Game.GameType("DontEverDestroy"));
                }
                foreach (ApplicationContextBootstrap bootstrap in root.GetComponentsInChildren<ApplicationContextBootstrap>(true)) {
                    // The restart after the error overlay: the application root is the bootstrap's own object, so that
                    // ApplicationController.Reset, destroying it, ends the old ApplicationContext.
                    Object.DestroyImmediate(bootstrap.applicationRoot.gameObject);
                    bootstrap.applicationRoot = bootstrap.gameObject.AddComponent<ApplicationRoot>();
                }
                foreach (CharacterSpeechFullScreenRoot speech in root.GetComponentsInChildren<CharacterSpeechFullScreenRoot>(true)) {
                    // City tutorials: the speaking character and its bubble, facing right [0] or left [1].
                    speech.characters = new[] { Blank<CharacterSpeechFullScreenCharactersContainer>("charactersRight", speech), Blank<CharacterSpeechFullScreenCharactersContainer>("charactersLeft", speech) };
                    speech.speechBubbles = new[] { Blank<CharacterSpeechFullScreenSpeechBubble>("speechBubbleRight", speech), Blank<CharacterSpeechFullScreenSpeechBubble>("speechBubbleLeft", speech) };
                }
                foreach (HighlightCharacterSpeechPanel panel in root.GetComponentsInChildren<HighlightCharacterSpeechPanel>(true)) {
                    // City tutorials: the speech panel's anchors, one per CharacterSpeechPanelLocation.
                    panel.anchors = new List<RectTransform>();
                    foreach (string location in System.Enum.GetNames(typeof(CharacterSpeechPanelLocation))) {
                        panel.anchors.Add(Blank<RectTransform>(location, panel));
                    }
                }
                foreach (CoinsLabel label in root.GetComponentsInChildren<CoinsLabel>(true)) {
                    // The resource bar's coins: the label's text sits on the label's own object.
                    if (label.GetComponent<TMPro.TextMeshProUGUI>() == null) {
                        label.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
                    }
                }
                foreach (AudioEngine audio in root.GetComponentsInChildren<AudioEngine>(true)) {
                    // Settings (music and sound toggles): the mixer's groups, named as the game's AudioGroup enum.
                    audio.mixer.groups = new List<AudioMixerGroup>();
                    foreach (string group in System.Enum.GetNames(typeof(AudioGroup))) {
                        audio.mixer.groups.Add(new AudioMixerGroup { name = group });
                    }
                    // The start and the restart after the error overlay: every sound the game plays (blank clips), the audio
                    // engine's own library (its serialized soundsCollections, the first that FindAudioClip searches last), so
                    // that the engine of each Application scene plays them.
                    audio.RegisterSoundsCollection(Resources.Load<SoundsCollection>("SoundsCollection"));
                }
            }
        }
    }
}
