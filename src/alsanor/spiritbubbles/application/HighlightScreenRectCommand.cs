/*
 * Opens the highlight tutorial scene, configures it with the given data and layers it relative to
 * the open modal dialogs.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class HighlightScreenRectCommand : BaseAsyncCommand {

		[Inject]
		public CommandFactory _commandFactory { private get; set; }
		
		[Inject]
		public ModalDialogModel _modalDialogModel { private get; set; }
		
		public Coroutine ExecuteAsync(HighlightAreaRoot.Data data) {
			return StartCoroutine(Run(data));
		}

		private IEnumerator Run(HighlightAreaRoot.Data data) {
			yield return _commandFactory.Get<ShowNonModalTutorialSceneCommand<HighlightAreaRoot>>()
				.ExecuteAsync((HighlightAreaRoot root) => {
					root.Configure( data );

					int zindex = CalculateZIndex();
					root.SetZIndex(zindex);
				});
		}

		/// <summary>
		/// With a top dialog of zIndex 3 the result is offset + 4, just above that dialog. With no
		/// dialog the result is one below the offset.
		/// </summary>
		private int CalculateZIndex() {
			int minIndex = ModalSceneRoot<DefaultModalUserAction>.CANVAS_Z_INDEX_OFFSET;
			ModalDialogItem topDialog = _modalDialogModel.TopDialog;
			if(topDialog != null) {
				return minIndex + _modalDialogModel.TopDialog.zIndex + 1;
			}
			return minIndex - 1;
		}
	}
}
