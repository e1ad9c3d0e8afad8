/*
 * Counts input locks by token: LockInput adds a token and UnlockInput removes it, and the engine
 * is blocked while any token is held. UpdateBlockStatus runs on each lock and on every frame, but
 * it acts only when the blocked state flips: it shows or hides the blocker image and starts or
 * stops the timeout. An unlock therefore takes effect on the next Update. If a block outlasts the
 * timeout, the causes of every held token are logged, and the static query plus the Button
 * extension drop clicks while any engine in the scene is blocked.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace alsanor.spiritbubbles {
    public class BlockInputToken {
        public readonly string cause;

        public BlockInputToken(string cause) {
            this.cause = cause;
        }
    }

    public class BlockInputEngine : MonoBehaviour, IBlockInputEngine {

        public string contextNameForDebug;

        private readonly List<BlockInputToken> _blockTokens = new List<BlockInputToken>();

        private bool _previousBlockState;

        private TimeoutBehaviour _timeoutBehaviour;

        /// <summary>
        /// The component is added lazily on first use and wired to TimeoutHandler, so it only
        /// exists once a block has started.
        /// </summary>
        private TimeoutBehaviour TimeoutBehaviour {
            get {
                if (_timeoutBehaviour == null) {
                    _timeoutBehaviour = gameObject.AddComponent<TimeoutBehaviour>();
                    _timeoutBehaviour.timeoutAction = TimeoutHandler;
                }
                return _timeoutBehaviour;
            }
        }

        public GameObject blockerImage;


        public BlockInputToken LockInput(string cause) {
            var token = new BlockInputToken(cause);
            _blockTokens.Add(token);
            UpdateBlockStatus();
            return token;
        }

        /// <summary>
        /// Nothing is refreshed here; Update notices the empty list next frame. Removing a token
        /// that is not held, or removing it twice, does nothing.
        /// </summary>
        public void UnlockInput(BlockInputToken token) {
            _blockTokens.Remove(token);
        }

        private void UpdateBlockStatus() {
            bool isBlocked = IsBlocked();

            // Only transitions act: two LockInput calls give a count of 2, and the second call
            // sees no change, so the timeout is not restarted.
            if (isBlocked != _previousBlockState) {
                blockerImage.SetActive(isBlocked);
                _previousBlockState = isBlocked;
                if (isBlocked) {
                    TimeoutBehaviour.StartTimeoutRoutine(10);
                }
                else {
                    TimeoutBehaviour.StopTimeoutRoutine();
                }
            }
        }

        void Update() {
            UpdateBlockStatus();
        }

        public bool IsBlocked() {
            return _blockTokens.Count > 0;
        }

        public static bool IsAnyBlockInputEngineLocked() {
            // Searches the loaded objects on every call, so each guarded click or Escape press
            // costs a scene scan.
            var blockInputEngines = FindObjectsOfType<BlockInputEngine>();
            foreach (BlockInputEngine blockInputEngine in blockInputEngines) {
                if (blockInputEngine.IsBlocked()) {
                    return true;
                }
            }
            return false;
        }

        private void TimeoutHandler() {
            StringBuilder stringBuilder = new StringBuilder();
            // Causes are tab-separated so every still-held lock appears in one log entry.
            foreach (var token in _blockTokens) {
                stringBuilder.AppendFormat("{0}\t",token.cause);    
            }

            string causes = stringBuilder.ToString();

            SBDebug.LogError("Lock input timeout: " + contextNameForDebug, causes);
        }
    }

    public static class BlockInputEngineExtensions {
        public static void AddClickListener(this Button button, Action action) {
            button.onClick.AddListener(() => {
                if(!BlockInputEngine.IsAnyBlockInputEngineLocked()){
                    action.Invoke();
                }
            });
        }
    }
}
