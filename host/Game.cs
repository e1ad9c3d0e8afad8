// The start: plays Unity's part for Spirit Bubbles. It loads the first scene (the ApplicationLauncher and the services
// the launcher scene holds), tells the scene loader which types each scene holds, runs frames and feeds input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

namespace SpiritBubbles.Host
{
    /// <summary>
    /// Stands in for the engine's player: Start wires EngineLoop to this class's scene lookup and
    /// log output and then loads the launcher, Execute turns each text command into input and
    /// frames, and Screen prints the active objects back; Quit ends both RunFrames and Run.
    /// </summary>
    public class Game
    {
        /// <summary>
        /// Converts seconds to frames for `wait`: 0.5 s gives ceil(0.5 * 60) = 30 frames, and 0.01
        /// s still gives 1 frame.
        /// </summary>
        const int FRAMES_PER_SECOND = 60;
        const string LAUNCHER_SCENE = "Launcher";

        /// <summary>The first scene: the launcher, the services the Application scene finds with FindObjectOfType and the back
        /// button handler.</summary>
        static readonly string[] LauncherTypes = {
            "ApplicationLauncher", "PaymentService", "SocialIdentityService", "VideoAdsService", "BackButtonHandler"
        };

        /// <summary>
        /// The game's assembly is found through one of its types, so the type and field scans below
        /// cover the game's code and not this host's.
        /// </summary>
        static readonly Assembly GameAssembly = typeof(alsanor.spiritbubbles.gameplay.ObjectivesModel).Assembly;
        /// <summary>
        /// Scanned once per process; GameType searches this array by simple name.
        /// </summary>
        static readonly Type[] GameBehaviours = GameAssembly.GetTypes().Where(t => typeof(MonoBehaviour).IsAssignableFrom(t)).ToArray();

        readonly TextWriter _out;

        public bool Quit { get; private set; }

        public Game(TextWriter output)
        {
            _out = output;
        }

        /// <summary>Starts the engine anew: the data folder, the scenes' contents, the log.</summary>
        public void Start()
        {
            // The statics are restored before the engine is reset and the scene is loaded, so a
            // second Start in the same process runs the game from the values captured on the first
            // call.
            ResetStatics();
            EngineLoop.Reset();
            EngineLoop.DataPath = System.IO.Path.Combine(AppContext.BaseDirectory, "data");
            // The scene lookup and the scene-loaded callback must be in place before LoadScene,
            // because the launcher scene is resolved through them.
            EngineLoop.SceneTypes = SceneTypes;
            EngineLoop.SceneLoaded = SceneValues.Set;
            DG.Tweening.DOTween.KillAll();
            strange.extensions.context.impl.Context.firstContext = null;
            // Start adds this handler and Stop removes it.
            Application.logMessageReceived += OnLog;
            UnityEngine.SceneManagement.SceneManager.LoadScene(LAUNCHER_SCENE);
        }

        static Dictionary<FieldInfo, object> _initialStatics;

        /// <summary>The game's static state as a new process has it (a run in the same process starts anew).</summary>
        static void ResetStatics()
        {
            // The snapshot is taken only on the first call, so every later run goes back to these
            // captured values. Open generic types are skipped, and const and readonly fields are
            // left out because they cannot be set back.
            if (_initialStatics == null) {
                const BindingFlags STATICS = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                _initialStatics = GameAssembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                    .SelectMany(t => t.GetFields(STATICS)).Where(f => !f.IsLiteral && !f.IsInitOnly)
                    .ToDictionary(f => f, f => f.GetValue(null));
            }
            foreach (var field in _initialStatics) {
                field.Key.SetValue(null, field.Value);
            }
        }

        public void Stop()
        {
            Application.logMessageReceived -= OnLog;
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            // Any log type other than Log, Warning and Exception, Assert for one, is printed as
            // "error".
            string tag = type == LogType.Log ? "log" : type == LogType.Warning ? "warning" : type == LogType.Exception ? "exception" : "error";
            _out.WriteLine("[" + tag + "] " + condition);
            if (type == LogType.Exception && !string.IsNullOrEmpty(stackTrace)) {
                // The stack trace is printed only for exceptions, indented four spaces on each of
                // its lines so it reads as part of the message above.
                _out.WriteLine("    " + stackTrace.Trim().Replace("\n", "\n    "));
            }
        }

        /// <summary>Scene N holds NContextBootstrap, else NRoot (as LoadSceneAdditiveCommand derives the name), else N.</summary>
        static Type[] SceneTypes(string scene)
        {
            // The launcher's names that match no game behaviour are dropped, so the scene holds
            // only the types found.
            if (scene == LAUNCHER_SCENE) {
                return LauncherTypes.Select(GameType).Where(t => t != null).ToArray();
            }
            // A scene described by a JSON file under data/Scenes gets no types from here, which is
            // an empty array and not null.
            if (File.Exists(System.IO.Path.Combine(EngineLoop.DataPath, "Scenes", scene + ".json"))) {
                return new Type[0];
            }
            // For scene "City" the lookup tries CityContextBootstrap, then CityRoot, then City;
            // when none exists it returns null.
            Type type = GameType(scene + "ContextBootstrap") ?? GameType(scene + "Root") ?? GameType(scene);
            return type == null ? null : new[] { type };
        }

        internal static Type GameType(string name)
        {
            // The match is on the simple name only, so if two behaviours share a name in different
            // namespaces the first in GetTypes order wins.
            return GameBehaviours.FirstOrDefault(t => t.Name == name);
        }

        public void RunFrames(int count)
        {
            // The loop checks Quit before each frame, so a quit requested inside a frame stops the
            // remaining frames of this call and of every later call.
            for (int i = 0; i < count && !Quit; i++) {
                EngineLoop.RunFrame();
                // Per-frame input such as a key press is ended after each frame, so it is seen by
                // exactly one frame.
                HostInput.EndFrame();
                Quit = EngineLoop.QuitRequested;
            }
        }

        /// <summary>Runs commands until `quit` or the end of the input.</summary>
        public void Run(TextReader input)
        {
            string line;
            while (!Quit && (line = input.ReadLine()) != null) {
                Execute(line);
            }
        }

        public void Execute(string line)
        {
            // Splitting on null separators splits on any whitespace, and blank or '#' lines are
            // skipped as comments.
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) {
                return;
            }
            switch (words[0]) {
                case "frames": RunFrames(int.Parse(words[1])); break;
                case "wait": RunFrames((int)Math.Ceiling(Float(words[1]) * FRAMES_PER_SECOND)); break;
                // The name is taken from the trimmed line after the four letters of "tap", so it
                // keeps any inner spaces that words[] would have split.
                case "tap": Tap(line.Trim().Substring(4).Trim()); break;
                case "touch": Touch(Float(words[1]), Float(words[2]), true); break;
                case "release": Touch(Float(words[1]), Float(words[2]), false); break;
                case "shoot":
                    // `shoot` runs three frames in all: one on the press, one on the explicit
                    // step, one on the release.
                    Touch(Float(words[1]), Float(words[2]), true);
                    RunFrames(1);
                    Touch(Float(words[1]), Float(words[2]), false);
                    break;
                // The Escape press lasts one frame, because HostInput.EndFrame runs after that
                // frame.
                case "back": HostInput.PressKey(KeyCode.Escape); RunFrames(1); break;
                case "pause": EngineLoop.SetPaused(true); break;
                case "resume": EngineLoop.SetPaused(false); break;
                case "screen": _out.Write(Screen()); break;
                case "quit": Quit = true; break;
                default: _out.WriteLine("unknown command: " + words[0]); break;
            }
        }

        static float Float(string s)
        {
            // The invariant culture keeps "0.5" parsed as one half whatever the machine's locale.
            return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        }

        void Touch(float x, float y, bool down)
        {
            Camera camera = Camera.main;
            // X and Y are world units, mapped to screen pixels through the main camera; without a
            // main camera they are used as screen coordinates unchanged.
            Vector3 screen = camera == null ? new Vector3(x, y, 0) : camera.WorldToScreenPoint(new Vector3(x, y, 0));
            // Only a transition from up to down counts as a press, so `touch` while the pointer is
            // already down moves it without firing pointer-down again.
            bool press = down && !Input.GetMouseButton(0);
            HostInput.SetPointer(new Vector2(screen.x, screen.y), down);
            if (press) {
                // The finger lands on the world (no UI raycast here): the pointer-down handlers hear it.
                var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = new Vector2(screen.x, screen.y) };
                // Every pointer-down handler among the scene's behaviours is called, with no hit
                // test, and the handlers are collected into a list before any of them runs.
                foreach (var handler in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<UnityEngine.EventSystems.IPointerDownHandler>().ToList()) {
                    EngineLoop.Guard(() => handler.OnPointerDown(data));
                }
            }
            // The frame after the pointer change lets the game's Update read the new pointer
            // state.
            RunFrames(1);
        }

        /// <summary>The load order of the scene holding the topmost open modal dialog (its canvas over the modal background
        /// covers the scenes loaded before it), or -1 while none is open.</summary>
        static int TopModalScene(List<UnityEngine.SceneManagement.Scene> scenes)
        {
            // Each modal root maps to its scene's index in load order. The maximum is the topmost,
            // and a root in a scene not in the list counts as -1. With scenes [Launcher,
            // Application, City, Dialog] and a modal in Dialog, the result is 3.
            return UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<alsanor.spiritbubbles.foundation.IModalSceneRoot>()
                .Select(dialog => scenes.IndexOf(((MonoBehaviour)dialog).gameObject.scene)).DefaultIfEmpty(-1).Max();
        }

        /// <summary>A click on the active button named NAME (or path a/b/NAME) that no modal dialog covers, unless the game blocks input.</summary>
        public bool Tap(string name)
        {
            var scenes = EngineLoop.LoadedScenes().ToList();
            int topModal = TopModalScene(scenes);
            foreach (GameObject go in EngineLoop.AllGameObjects()) {
                // Objects in scenes loaded before the topmost modal are skipped, and the first
                // remaining match in AllGameObjects order is the one tapped.
                if (!go.activeInHierarchy || !Matches(go, name) || scenes.IndexOf(go.scene) < topModal) {
                    continue;
                }
                var button = go.GetComponent<UnityEngine.UI.Button>();
                var toggle = go.GetComponent<UnityEngine.UI.Toggle>();
                var worldButton = go.GetComponent<alsanor.spiritbubbles.city.Collider2DButton>();
                // Toggles are tried before buttons and are flipped directly. When input is
                // blocked, a toggle without a button is skipped and the search goes on.
                if (toggle != null && toggle.IsInteractable() && !alsanor.spiritbubbles.BlockInputEngine.IsAnyBlockInputEngineLocked()) {
                    EngineLoop.Guard(() => toggle.isOn = !toggle.isOn);
                    RunFrames(1);
                    return true;
                }
                if ((button != null && button.IsInteractable()) || (worldButton != null && worldButton.isActiveAndEnabled && worldButton.interactable)) {
                    if (alsanor.spiritbubbles.BlockInputEngine.IsAnyBlockInputEngineLocked()) {
                        _out.WriteLine("input blocked: " + name);
                        return false;
                    }
                    if (button != null) {
                        // The button is shown pressed for the frame that follows its click and
                        // released after that frame.
                        HostUI.Press(button, true);
                        EngineLoop.Guard(button.onClick.Invoke);
                    } else {
                        EngineLoop.Guard(worldButton.onClick.Invoke);
                    }
                    RunFrames(1);
                    if (button != null) {
                        HostUI.Press(button, false);
                    }
                    return true;
                }
            }
            _out.WriteLine("no active button: " + name);
            return false;
        }

        static bool Matches(GameObject go, string name)
        {
            // The leading "/" makes a match end at a whole name: "Play" matches "Menu/Play" but
            // not "Menu/OkPlay", and "Menu/Play" matches a deeper "Root/Menu/Play".
            return ("/" + Path(go)).EndsWith("/" + name);
        }

        static string Path(GameObject go)
        {
            string path = go.name;
            // The loop walks up to the root, prefixing each parent's name, which gives
            // "Root/Menu/Play".
            for (Transform t = go.transform.parent; t != null; t = t.parent) {
                path = t.gameObject.name + "/" + path;
            }
            return path;
        }

        /// <summary>What the screen shows: the scenes, their active objects, each text, each button.</summary>
        public string Screen()
        {
            var sb = new StringBuilder();
            sb.Append("scenes:");
            foreach (var scene in EngineLoop.LoadedScenes()) {
                sb.Append(' ').Append(scene.name);
            }
            sb.AppendLine();
            foreach (GameObject go in EngineLoop.AllGameObjects()) {
                if (!go.activeInHierarchy) {
                    continue;
                }
                sb.Append(Path(go));
                var button = go.GetComponent<UnityEngine.UI.Button>();
                if (button != null) {
                    // These bracket tags appear after each object's path, one line per active
                    // object, so a `tap` can use the path as printed.
                    sb.Append(button.IsInteractable() ? " [button]" : " [button, off]");
                }
                var toggle = go.GetComponent<UnityEngine.UI.Toggle>();
                if (toggle != null) {
                    // A toggle prints as "[toggle, on]" or "[toggle, off]", with ", disabled"
                    // before the bracket when it cannot be used.
                    sb.Append(toggle.isOn ? " [toggle, on" : " [toggle, off").Append(toggle.IsInteractable() ? "]" : ", disabled]");
                }
                var worldButton = go.GetComponent<alsanor.spiritbubbles.city.Collider2DButton>();
                if (worldButton != null) {
                    sb.Append(worldButton.interactable ? " [button]" : " [button, off]");
                }
                var text = go.GetComponent<UnityEngine.UI.Text>();
                if (text != null && !string.IsNullOrEmpty(text.text)) {
                    sb.Append(" \"").Append(text.text).Append('"');
                }
                var tmp = go.GetComponent<TMPro.TMP_Text>();
                // An object holding both text kinds prints both quoted strings, plain Text first.
                if (tmp != null && !string.IsNullOrEmpty(tmp.text)) {
                    sb.Append(" \"").Append(tmp.text).Append('"');
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
