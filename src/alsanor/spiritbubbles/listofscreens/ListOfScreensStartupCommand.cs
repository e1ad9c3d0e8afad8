/*
 * Startup step for the ListOfScreens context: it waits for a HideLoadingScreenCommand from the
 * injected factory to finish, then dispatches the injected contextFinishedLoading signal with
 * "ListOfScreens".
 */
using UnityEngine;
using System.Collections;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.listofscreens
{
    public class ListOfScreensStartupCommand : AsyncCommand
    {
        [Inject]
        public ApplicationSignals _applicationSignals { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        public ListOfScreensStartupCommand()
        {
            
        }

        /// <summary>
        /// The dispatch comes after the awaited hide, so listeners see the context as loaded only
        /// once the loading screen command has completed. If either injected property is null, a
        /// NullReferenceException is thrown when that line runs.
        /// </summary>
        protected override IEnumerator Run() {
            yield return _commandFactory.Get<HideLoadingScreenCommand>().ExecuteAsync();
            _applicationSignals.contextFinishedLoading.Dispatch("ListOfScreens");
            yield return null;
        }
    }
}
