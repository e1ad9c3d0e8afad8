/*
 * Modal dialog that offers extra-shot packages and a way into the coin shop. OnPostConstruct wires
 * the panel's cancel and package signals and the buy-coins button, and ConfigureExtraShotsPanel
 * passes the package set to the panel. Choosing a package spends its price. On success the dialog
 * records the spend, enqueues the package's bubbles as cannon shots and dismisses with BuyPackage;
 * on failure it stays open. Cancel and the back button dismiss with Cancel. Both purchase routines
 * hold a GameLogic pause while they run, and all four transition tweens run on unscaled time.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Fabric;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;
using ColorGroup = alsanor.spiritbubbles.gameplay.config.ColorGroup;

namespace alsanor.spiritbubbles.gameplay
{
	public class GameplayExtraShotsDialogRoot : AnimatedModalSceneRoot<GameplayExtraShotsDialogRoot.Result>
	{
		public struct ExtraShotsPanelConfig
		{
			public PackageConfig[] packages;
		}

		/// <summary>
		/// colors lists the shots the package adds, in order, and price is the number of coins
		/// spent on purchase; packageName is reported as the item name in spend tracking.
		/// </summary>
		public struct PackageConfig
		{
			public string packageName;
			public BubbleColor[] colors;
			public int price;
		}

		[Inject] public CommandFactory _commandFactory { private get; set; }
		[Inject] public CoroutineRunner _coroutineRunner { private get; set; }
		[Inject] public UserDataModel _userDataModel { private get; set; }
		[Inject] public LevelModel _levelModel { private get; set; }
		[Inject] public GameplayNoAllocCommands _gameplayNoAllocCommands { private get; set; }

		public ExtraShotsPanel extraShotsPanel;
		public BuyCoinsButton buyCoinsButton;

		public enum Result
		{
			BuyPackage,
			Cancel
		}

		public override bool RequiresDarkBackground
		{
			get
			{
				return false;
			}
		}

		public override void OnPostConstruct()
		{
			extraShotsPanel.cancelSignal.AddListener(HandleExtraShotsPanelCancel);
			extraShotsPanel.packageSelectedSignal.AddListener(HandleExtraShotsPanelPackageSelected);

			buyCoinsButton.buyButtonPressedSignal.AddListener(HandleBuyCoinsButtonPressed);
			buyCoinsButton.coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
		}

        protected override bool HandleBackButton()
        {
            HandleExtraShotsPanelCancel();
			return true;
        }

		private void HandleExtraShotsPanelPackageSelected(PackageConfig packageConfig)
		{
			// Unlike BuyCoinsRoutine, this routine runs on the injected coroutine runner rather
			// than on this component.
			_coroutineRunner.StartRoutine(BuyPackageRoutine(packageConfig));
		}

		private void HandleExtraShotsPanelCancel()
		{
			Dismiss(Result.Cancel);
		}

		public void ConfigureExtraShotsPanel(ExtraShotsPanelConfig panelConfig)
		{
			extraShotsPanel.Configure(panelConfig);
		}

		private void HandleBuyCoinsButtonPressed()
		{
			StartCoroutine(BuyCoinsRoutine());
		}
			
		private IEnumerator BuyPackageRoutine(PackageConfig packageConfig)
		{
			// The pause is removed at the end whether or not the spend succeeds.
			_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

			string itemName = packageConfig.packageName;

			// Location stays empty unless the tier path is valid, whereas BuyCoinsRoutine uses the
			// tier path string without this check.
			string location = string.Empty;
			if (_levelModel.gameplayParameters.tierPath.IsValid())
			{
				location = _levelModel.gameplayParameters.tierPath.ToString();
			}

			var trackingData = new SpendHardCurrencyTrackingData("extra_shots", 1,
				itemName, packageConfig.price,
				location, string.Empty);

			var spendCoinsCommand = _commandFactory.Get<SpendCoinsCommand>();
			yield return spendCoinsCommand.ExecuteAsync(packageConfig.price, trackingData);

			// Shots are enqueued before the dismissal, so they are already queued when the waiting
			// command reads BuyPackage; on failure nothing is recorded or enqueued.
			if (spendCoinsCommand.WasSuccessful)
			{
				_commandFactory.Get<AddCoinsSpentToGameStatisticsCommand>().Execute(packageConfig.price);
				EnqueuePackage(packageConfig);
				Dismiss(Result.BuyPackage);
			}

			_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
		}

		private IEnumerator BuyCoinsRoutine()
		{
			_gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.GameLogic);

			var flowTrackingData = new PaymentFlowTrackingData(
				"extra_shots", _levelModel.gameplayParameters.tierPath.ToString(), 0, false);

			const bool canShowDirectBonus = false;

			yield return _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(flowTrackingData, canShowDirectBonus);

			_gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.GameLogic);
		}

		private void EnqueuePackage(PackageConfig package)
		{
			// Produces one CannonBubbleData per color, in the package's order, so a four-color
			// package queues four shots.
			var extraShotsData = new List<CannonBubbleData>();

			foreach (var bubbleColor in package.colors)
			{
				extraShotsData.Add(new CannonBubbleData { color = bubbleColor });
			}

			_commandFactory.Get<EnqueueExtraShotsCommand>().Execute(extraShotsData);
		}

		/// <summary>
		/// Fades in from alpha 0 and slides up from y -500 over 0.3 seconds, playing the menu-open
		/// sound at the start; SetUpdate(true) keeps the tween running while the time scale is
		/// zero.
		/// </summary>
		protected override Sequence CreateOpenSequence()
		{
			return DOTween.Sequence()
				.SetRecyclable(true)
				.SetAutoKill(true)
				.SetUpdate(true)
				.Insert(0f, canvasGroup.DOFade(0f, 0.3f).From())
				.Insert(0f, canvasGroup.transform.DOLocalMoveY(-500f, 0.3f).From())
				.InsertCallback(0f, () => {
					AudioEngine.Instance.PlaySFX(Sounds.UI.MENU_OPEN);
				});
		}

		protected override Sequence CreateCloseSequence()
		{
			return DOTween.Sequence()
				.SetRecyclable(true)
				.SetAutoKill(true)
				.SetUpdate(true)
				.Insert(0f, canvasGroup.DOFade(0f, 0.2f))
				.Insert(0f, canvasGroup.transform.DOLocalMoveY(-500f, 0.2f));
		}

		/// <summary>
		/// Hides the dialog and turns off input and raycast blocking at once, so the faded dialog
		/// ignores touches.
		/// </summary>
		protected override Sequence CreateSuspendSequence()
		{
			return DOTween.Sequence()
				.SetRecyclable(true)
				.SetAutoKill(true)
				.SetUpdate(true)
				.Insert(0f, canvasGroup.DOFade(0f, 0.1f))
				.Insert(0f, canvasGroup.transform.DOLocalMoveY(-500f, 0.1f))
				.InsertCallback(0f, () => { canvasGroup.interactable = false; canvasGroup.blocksRaycasts = false; });
		}

		/// <summary>
		/// Waits 0.2 seconds, fades and slides back in over 0.1 seconds, and restores input at 0.3
		/// seconds, when the tweens finish.
		/// </summary>
		protected override Sequence CreateResumeSequence()
		{
			return DOTween.Sequence()
				.SetRecyclable(true)
				.SetAutoKill(true)
				.SetUpdate(true)
				.Insert(0.2f, canvasGroup.DOFade(1f, 0.1f))
				.Insert(0.2f, canvasGroup.transform.DOLocalMoveY(0f, 0.1f))
				.InsertCallback(0.3f, () => { canvasGroup.interactable = true; canvasGroup.blocksRaycasts = true; });
		}
	}
}
