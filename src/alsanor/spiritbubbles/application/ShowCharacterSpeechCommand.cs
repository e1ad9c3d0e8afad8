/*
 * Loads a character's tutorial spine asset if one is set, then shows the full-screen speech root
 * configured with it. The returned coroutine finishes only after the speech is dismissed and its
 * scene closed. Input is locked while the asset loads, and the show command then manages input
 * itself.
 */
using System.Collections;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application
{
	public class ShowCharacterSpeechCommand : BaseAsyncCommand
	{
		[Inject]
		public CommandFactory _commandFactory {private get; set;}

		[Inject]
		public ContentService _contentService {private get; set;}

		[Inject]
		public ICharacterDescriptionsConfig characterDescriptionsConfig {private get; set;}

		[Inject]
		public IBlockInputEngine _blockInputEngine {private get; set;}

		public UnityEngine.Coroutine ExecuteAsync (CharacterType characterType, string speechKey, bool isFacingRight = true)
		{
			return StartCoroutine(Run(characterType, speechKey, isFacingRight));
		}

		IEnumerator Run(CharacterType characterType, string speechKey, bool isFacingRight)
		{
			BlockInputToken blockToken = _blockInputEngine.LockInput("looading character asset bundle");

			SpineCharacterWrapper spineCharacter = null;

			// An empty id means no asset is loaded, and the speech root keeps the character's
			// existing wrapper.
			string characterId = characterDescriptionsConfig.GetDescriptionForType (characterType).tutorialSpeechSpineCharacterId;
			if (!string.IsNullOrEmpty(characterId))
			{
				var characterLoadOperation = _contentService.GetGeneralContentLoader().LoadSpineCharacter(characterId);
				yield return characterLoadOperation.Await();
				spineCharacter = characterLoadOperation.GetResult();
			}

			// Unlocked before showing, because the show command takes its own lock for loading and
			// opening.
			_blockInputEngine.UnlockInput(blockToken);

			// The callback runs after the scene loads but before it opens, so text and character
			// are set before the root appears.
			yield return _commandFactory.Get<ShowNonModalTutorialSceneCommand<CharacterSpeechFullScreenRoot>>().ExecuteAsync(root => {
				CharacterSpeechFullScreenRoot.Data data = new CharacterSpeechFullScreenRoot.Data();
				data.characterType = characterType;
				data.speechKey = speechKey;
				data.isFacingRight = isFacingRight;
				data.spineCharacter = spineCharacter;

				root.Configure(data);

				// Set this root onto the top, above all other tutorials
				int zIndex = CharacterSpeechFullScreenRoot.CANVAS_Z_INDEX;
				// SetZIndex also sets the root's UI camera depth, so the speech draws above other
				// tutorial scenes.
				root.SetZIndex(zIndex);
			});
		}
	}
}
