/*
 * Walks every Dialog_ entry that the screen-list root reflects. For each one it opens the dialog,
 * waits, saves a screenshot named after the entry and closes what it opened. Entries run one at a
 * time because each routine is yielded before the next starts.
 */
using UnityEngine;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.listofscreens
{
    public class ScreenShotAllCommand : BaseAsyncCommand
    {
        private const string SCREENSHOTS_DIR = "screenshots";

        [Inject]
        public ModalDialogModel _modalDialogModel { private get; set; }

        /// <summary>
        /// Executes the command asynchronously via a coroutine.
        /// </summary>
        /// <returns>The started coroutine.</returns>
        public Coroutine ExecuteAsync()
        {
            return StartCoroutine(Run());
        }

        private System.Collections.IEnumerator Run()
        {
            var listOfScreensRoot = SceneRoot.GetInstance<ListOfScreensRoot>();
            var callsDictionary = listOfScreensRoot.ReflectCalls();
            foreach(var key in callsDictionary.Keys)
            {
                var calls = callsDictionary[key];
                foreach(var call in calls)
                {
                    // Yielding the nested coroutine keeps entries sequential, so one dialog is
                    // cleaned up before the next opens. With 22 entries at two seconds of waiting
                    // each, a full run takes about 44 seconds.
                    yield return StartCoroutine(ScreenShotRoutine(call));
                }
            }
        }

        System.Collections.IEnumerator ScreenShotRoutine(System.Reflection.MethodInfo call)
        {
            var listOfScreensRoot = SceneRoot.GetInstance<ListOfScreensRoot>();
            call.Invoke(listOfScreensRoot, new object[] { });
            yield return new WaitForSeconds(1f);
            var name = call.Name.Replace("Dialog_", string.Empty);
            // The path is relative; for example, Dialog_OutOfLives is saved as
            // screenshots/OutOfLives.png.
            var file = SCREENSHOTS_DIR + "/" + name + ".png";
            Debug.Log("FILE: " + file);
            Application.CaptureScreenshot(file);
            // Only entry 0 of the dialog stack is dismissed, and only when the stack is non-empty.
            if (_modalDialogModel.dialogStack.Count > 0)
            {
                var modal = _modalDialogModel.dialogStack[0];
                modal.root.CI_Dismiss();
            }

            // These two are found and destroyed separately because Dialog_Error and
            // Dialog_ForceUpdate open them outside the modal dialog commands.
            var errorOverlay = Object.FindObjectOfType<ErrorOverlay>();
            if(errorOverlay)
            {
                Object.Destroy(errorOverlay.gameObject);
            }

            var forceUpdate = Object.FindObjectOfType<alsanor.spiritbubbles.application.ForceUpdateRoot>();
            if(forceUpdate)
            {
                Object.Destroy(forceUpdate.gameObject);
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
