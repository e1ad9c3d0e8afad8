/*
 * Shows a modal shop for one boost type, with three buy options built from the boost shop config,
 * a header with the boost's icon and text, a tutorial animation, and the player's coin balance.
 * Setup clones the hidden item prefab once per option, starts loading the animation scene on the
 * shared coroutine runner, and fills the header. Each option's button runs a purchase coroutine
 * that spends coins through a gameplay or non-gameplay spend command, adds the boosts to the
 * inventory and closes the dialog with Buy. The close and back buttons dismiss with Cancel, and
 * the coins button either dismisses with BuyCoins or opens a coins shop on top.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using alsanor.spiritbubbles.foundation;
using alsanor.spiritbubbles.gameplay;

namespace alsanor.spiritbubbles.application
{
    /// <summary>
    /// A root scene with a three panel shop for buying boosts with coins, together with a tutorial animation of the boost.
    /// Used in gameplay and outside of gameplay.
    /// </summary>
    public class BoostShopDialogRoot : AnimatedModalSceneRoot<BoostShopDialogRoot.UserAction>
    {
        /// <summary>
        /// Number of buy options shown; Setup reads this many ids from the display order, so the
        /// config list for the boost type needs at least this many entries.
        /// </summary>
        private const int ITEM_COUNT = 3;

        /// <summary>
        /// Result passed to Dismiss: Cancel from the close or back button, Buy after a successful
        /// purchase, BuyCoins when a tabbed shop already exists and the coins button hands over to
        /// it.
        /// </summary>
        public enum UserAction
        {
            Cancel,
            Buy,
            BuyCoins
        }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public ConfigService _configService { private get; set; }

        [Inject]
        public CoroutineRunner _coroutineRunner { private get; set; }

        [Inject]
        public IBoostDescriptionConfig _boostDescriptionConfig { private get; set; }

        /// <summary>
        /// Camera that draws this dialog; SetZIndex keeps its depth in step with the dialog's z
        /// index.
        /// </summary>
        public Camera uiCamera;
        public CoinsLabel coinsLabel;
        public Button coinsButton;
        public Button closeButton;

        /// <summary>
        /// Template item: hidden in OnPostConstruct and cloned under its own parent for each
        /// option, so the clones share its layout container.
        /// </summary>
        public BoostShopItem shopItemPrefab;
        public Transform animationRootAnchor;

        public TMPro.TextMeshProUGUI headerLabel;
        public TMPro.TextMeshProUGUI descriptionLabel;
        public Image headerBoostIcon;

        /// <summary>
        /// Animator taken over from the loaded tutorial scene and moved under animationRootAnchor;
        /// null until the load routine finishes.
        /// </summary>
        private TutorialSceneAnimator _sceneAnimator;

        private BoostType _boostType;
        /// <summary>
        /// Picks the gameplay spend command and decides whether a purchase closes the dialog at
        /// once or after a success popup.
        /// </summary>
        private bool _inGameplay;
        /// <summary>
        /// Clones in display order; SetupShopItem finds each one by the index it was added at.
        /// </summary>
        private List<BoostShopItem> shopItems = new List<BoostShopItem>();

        public override void OnPostConstruct()
        {
            base.OnPostConstruct();

            // The prefab is only a template, so it is hidden; each clone is activated on its own
            // in Setup.
            shopItemPrefab.gameObject.SetActive(false);

            closeButton.AddClickListener(HandleCloseButton);
        }

        protected override bool HandleBackButton()
        {
            // A back press closes the dialog the same way as the close button.
            Dismiss(UserAction.Cancel);
            return true;
        }

        public override void SetZIndex(int zIndex)
        {
            base.SetZIndex(zIndex);
            // Ties the dialog camera's depth to its z index plus the base class offset, so a
            // dialog with a higher z index is drawn after lower ones.
            uiCamera.depth = zIndex + CANVAS_Z_INDEX_OFFSET;
        }

        /// <summary>
        /// Fills the dialog for one boost type; inGameplay decides which spend command is used and
        /// how a purchase finishes.
        /// </summary>
        public void Setup(BoostType boostType, bool inGameplay = true)
        {
            _boostType = boostType;
            _inGameplay = inGameplay;
            SetupCoinsButton();

            BoostShopConfig boostShopConfig = _configService.GetConfig<BoostShopConfig>();
            // Ids of this boost type's shop entries in display order; only the first ITEM_COUNT
            // are used.
            List<string> displayOrder = boostShopConfig.GetDisplayOrder(_boostType);
            if (ITEM_COUNT > displayOrder.Count)
            {
                SBDebug.LogError("Invalid boost shop config", "The display order of remove hinge boosts has not enough items: " + boostShopConfig.removeHingeBoostsDisplayOrder.Count);
            }
            
            for (int index = 0; index < ITEM_COUNT; ++index)
            {
                string boostShopConfigId = displayOrder[index];
                BoostShopItem shopItem = Instantiate(shopItemPrefab);
                shopItem.gameObject.SetActive(true);
                // worldPositionStays false keeps the clone's local layout values, so it sits in
                // the parent like the template does.
                shopItem.transform.SetParent(shopItemPrefab.transform.parent, false);
                // The clone is added before SetupShopItem, which looks it up by the same index;
                // for index 0 the first display-order id is resolved to its item config.
                shopItems.Add(shopItem);
                SetupShopItem(index, boostShopConfig.GetBoostShopItemConfigForId(_boostType, boostShopConfigId));
            }
            
            // The scene load runs as a coroutine, so Setup returns before the animation is in
            // place while the header below is filled right away.
            _coroutineRunner.StartRoutine(LoadAnimationSceneAndStartAnimationRoutine());

            LocalizeHeaderDescription(boostType);
            headerBoostIcon.sprite = GetSpriteForBoost();
        }

        /// <summary>
        /// Icon shared by the header and every item; None or any unlisted type logs an error and
        /// returns null, leaving those images without a sprite.
        /// </summary>
        private Sprite GetSpriteForBoost()
        {
            Sprite spriteForBoost = null;
            switch (_boostType)
            {
                case BoostType.RemoveHinge:
                case BoostType.Fireball:
                case BoostType.BombRush:
                    spriteForBoost = _boostDescriptionConfig.GetDescriptionForType(_boostType).icon;
                    break;
                case BoostType.None:
                default:
                    SBDebug.LogError("No valid button sprite for boost type", _boostType.ToString());
                    break;
            }
            return spriteForBoost;
        }

        private void LocalizeHeaderDescription(BoostType boostType)
        {
            headerLabel.text = LocalizationHelpers.GetBoostHeader(boostType);
            descriptionLabel.text = LocalizationHelpers.GetBoostDescription(boostType);
        }

        /// <summary>
        /// Loads the boost's tutorial scene additively, moves its animator under
        /// animationRootAnchor, starts it, and destroys the rest of the loaded scene root.
        /// </summary>
        private IEnumerator LoadAnimationSceneAndStartAnimationRoutine()
        {
            LoadSceneAdditiveCommand<GameplayTutorialPopupAnimationSceneRoot> command = _commandFactory.Get<LoadSceneAdditiveCommand<GameplayTutorialPopupAnimationSceneRoot>>();
            // Waits for the additive load; the scene name depends on the boost type, and
            // GetAnimationSceneName throws for None or unlisted types.
            yield return command.ExecuteAsync(GetAnimationSceneName());
            GameplayTutorialPopupAnimationSceneRoot animationSceneRoot = command.LoadedSceneRoot;

            if (animationSceneRoot)
            {
                _sceneAnimator = animationSceneRoot.sceneAnimator;
                // Reparenting first takes the animator out of the loaded root's hierarchy, so
                // destroying that root just below does not destroy the animator with it.
                _sceneAnimator.transform.SetParent(animationRootAnchor, false);
                animationSceneRoot.sceneAnimator.StartAnimationAndGetDuration();
                Destroy(animationSceneRoot.gameObject); // Only the animator is needed
            }
            else
            {
                throw new UnityException("Loaded tutorial animation scene does not contain a valid AnimationSceneRoot.");
            }
        }

        private void SetupCoinsButton()
        {
            // The label polls the inventory every frame, so a purchase shows up in the balance
            // without any refresh call here.
            coinsLabel.SetupWithUserInventory(_userDataModel.GetInventory());
            coinsButton.AddClickListener(HandleCoinsButton);
        }

        private void HandleCloseButton()
        {
            Dismiss(UserAction.Cancel);
        }

        private void HandleCoinsButton()
        {
            // With a tabbed shop already present the dialog closes with BuyCoins instead of
            // opening a second shop; otherwise a tabless coins shop opens on top of this dialog.
            if (SceneRoot.GetInstance<TabbedShopRoot>() != null)
            {
                Dismiss(UserAction.BuyCoins);
            }
            else
            {
                // Tracking flow names this dialog as the source, with an empty location and 0
                // coins required.
                PaymentFlowTrackingData flow = new PaymentFlowTrackingData("boost_shop", string.Empty, 0, false);
                // Not awaited: the coins shop opens while this dialog stays up underneath.
                _commandFactory.Get<ShowCoinsShopCommand>().ExecuteAsync(flow, true);
            }
        }

        /// <summary>
        /// Fills the clone at index with amount, price and icon and binds its button; the lambda
        /// captures this config, so each button buys its own option.
        /// </summary>
        private void SetupShopItem(int index, BoostShopItemConfig boostShopItemConfig)
        {
            BoostShopItem shopItem = shopItems[index];
            shopItem.SetAmount(boostShopItemConfig.amount);
            shopItem.SetPrice(boostShopItemConfig.price);
            shopItem.SetSprite(GetSpriteForBoost());
            shopItem.button.AddClickListener(() =>
            {
                _coroutineRunner.StartRoutine(BuyItemRoutine(boostShopItemConfig));
            });
        }

        /// <summary>
        /// Maps each sellable boost type to its tutorial animation scene; None or any other value
        /// throws, which ends the load routine with an exception.
        /// </summary>
        private string GetAnimationSceneName()
        {
            string animationSceneName = null;
            switch (_boostType)
            {
                case BoostType.RemoveHinge:
                    animationSceneName = "RemoveHingeBoostGameplayTutorialPopupAnimation";
                    break;
                case BoostType.Fireball:
                    animationSceneName = "FireballBoostGameplayTutorialPopupAnimation";
                    break;
                case BoostType.BombRush:
                    animationSceneName = "BombRushBoostGameplayTutorialPopupAnimation";
                    break;
                case BoostType.None:
                default:
                    throw new UnityException("No valid button boost type" + _boostType);
            }
            return animationSceneName;
        }

        /// <summary>
        /// Purchase flow for one option: spend the price, and only on success play the sound, add
        /// the boosts and close the dialog.
        /// </summary>
        private IEnumerator BuyItemRoutine(BoostShopItemConfig boostShopItemConfig)
        {
            string location = string.Empty;
            // Tracking records boost type, amount, config id and price; location is empty here,
            // and the gameplay spend command builds new tracking data from this one with the
            // level's tier path.
            var trackingData = new SpendHardCurrencyTrackingData(
                TrackingConstants.HardCurrency.Types.ForBoost(_boostType), boostShopItemConfig.amount, boostShopItemConfig.id, boostShopItemConfig.price, location, string.Empty);
            SpendCoinsCommand spendCoinsCommand = null;
            if (_inGameplay)
            {
                spendCoinsCommand = _commandFactory.Get<SpendCoinsInGameplayCommand>();
            }
            else
            {
                spendCoinsCommand = _commandFactory.Get<SpendCoinsCommand>();
            }
            // Waits for the spend; with too few coins the spend command waits on the out-of-coins
            // dialog instead and WasSuccessful stays false.
            yield return spendCoinsCommand.ExecuteAsync(boostShopItemConfig.price, trackingData);
            // A failed spend leaves this dialog open, so the player can pick another option or buy
            // coins.
            if (spendCoinsCommand.WasSuccessful)
            {
                _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.PURCHASE_SUCCESFULL, true);
                _commandFactory.Get<ModifyBoostAmountCommand>().Setup(_boostType, boostShopItemConfig.amount).Execute();
                if (_inGameplay)
                {
                    // Only purchases made in gameplay go into the game statistics, with the price
                    // counted as coins spent.
                    _commandFactory.Get<AddBoughBoostToGameStatisticsCommand>().Execute(_boostType, boostShopItemConfig.amount, boostShopItemConfig.price);
                    Dismiss(UserAction.Buy);
                }
                else
                {
                    // DismissOnResume is set before the success popup opens, so this dialog
                    // finishes with Buy once it resumes after the popup.
                    DismissOnResume(UserAction.Buy);
                    yield return _commandFactory.Get<ShowModalDialogCommand<PurchaseSuccessfulRoot>>().ExecuteAsync(null);
                }
            }
        }
    }
}
