/*
 * Keeps one scene-wide instance holding a stack of back-button handlers, and each Escape press
 * calls only the most recently pushed one. Presses are ignored while any input engine is blocked
 * or the loading root is shown or loading. Pushing a handler that is already listed keeps its old
 * position rather than moving it to the top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
    public class BackButtonHandler : MonoBehaviour
    {
        private static BackButtonHandler _instance;

        private List<IBackButtonHandler> buttonPressedHandlers = new List<IBackButtonHandler>();

        private static BackButtonHandler Instance
        {
            get { return _instance; }
        }

        private void Awake()
        {
            // The latest Awake wins, so a second instance replaces the first as the static target.
            _instance = this;
        }

        public static void PushBackButtonHandler(IBackButtonHandler backButtonHandler)
        {
            BackButtonHandler backButtonHandlerInstance = BackButtonHandler.Instance;
            if (backButtonHandlerInstance != null)
            {
                backButtonHandlerInstance.PushBackButtonHandlerInternal(backButtonHandler);
            }
            else
            {
                // Push logs when no instance exists, while Pop below returns silently.
                SBDebug.LogError("Could not PushBackButtonHandler, Instance not found");
            }
        }

        public static void PopBackButtonHandler(IBackButtonHandler backButtonHandler)
        {
            BackButtonHandler backButtonHandlerInstance = BackButtonHandler.Instance;
            if (backButtonHandlerInstance != null)
            {
                backButtonHandlerInstance.PopBackButtonHandlerInternal(backButtonHandler);
            }
        }

        private void PushBackButtonHandlerInternal(IBackButtonHandler backButtonHandler)
        {
            // Duplicates are ignored: pushing A, B, then A again leaves [A, B], so B still
            // receives Escape.
            if (!buttonPressedHandlers.Contains(backButtonHandler))
            {
                buttonPressedHandlers.Add(backButtonHandler);
            }
        }

        private void PopBackButtonHandlerInternal(IBackButtonHandler backButtonHandler)
        {
            buttonPressedHandlers.Remove(backButtonHandler);
        }

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if(BlockInputEngine.IsAnyBlockInputEngineLocked())
                {
                    return;
                }

                if (buttonPressedHandlers.Count > 0 && !LoadingRoot.IsBeingDisplayedOrLoaded())
                {
                    // The end of the list is the top of the stack.
                    var latestButtonHandler = buttonPressedHandlers[buttonPressedHandlers.Count - 1];
                    latestButtonHandler.OnBackButton();
                }
            }
        }
    }
}
