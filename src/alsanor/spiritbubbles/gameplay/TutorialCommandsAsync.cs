/*
 * Holds the async tutorial commands started by ShowTutorialCommand and by each other. Popups pause
 * gameplay, show a modal dialog and log a funnel step. The boost tutorial unlocks and rewards a
 * boost, shows its popup, then highlights the boost button and presses it. The swap tutorial
 * highlights the cannon's swap area over a dialog and swaps the bubbles once the highlight ends.
 * Each Run is a coroutine, so its steps happen in the order of its yields.
 */
using System.Collections;
using UnityEngine;
using alsanor.spiritbubbles.application;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.gameplay
{
  public class TutorialAimHereCommand : foundation.AsyncCommand
  {
    [Inject]
    public foundation.CommandFactory _commandFactory { private get ; set ; }

    public TutorialAimHereCommand()
    {
    }

    protected override IEnumerator Run()
    {
      // Passes no setup callback to the dialog and finishes when the dialog command's routine
      // does.
      yield return _commandFactory.Get<ShowModalDialogCommand<GameplayTutorialAimHereRoot>>().ExecuteAsync(null);
    }
  }

  public class TutorialBoostActivationCommand : foundation.BaseAsyncCommand
  {
    [Inject] public foundation.CommandFactory _commandFactory { private get ; set ; }
    [Inject] public GameplayUISignals _gameplayUISignals { private get ; set ; }

    public TutorialBoostActivationCommand()
    {
    }

    public Coroutine ExecuteAsync(BoostType boostType)
    {
      return _coroutineRunner.StartRoutine(Run(boostType));
    }

    IEnumerator Run(BoostType boostType)
    {
      // Highlights a circle scaled by 1.4 around the boost button's screen rect, with hand
      // arguments (0.7, 0.6) and 85.
      var highlightData = new HighlightAreaRoot.Data().SetupHighlightArea(
        GetScreenRectForBoostType(boostType), 1.4f, HighlightShape.Circle)
        .SetupHand(new Vector2(0.7f, 0.6f), 85f);

      yield return _commandFactory.Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

      // After the highlight routine ends, a click sound plays and the boost press is dispatched as
      // if the button had been pressed.
      _commandFactory.Get<PlaySoundCommand>().Execute(Sounds.UI.BIG_BUTTON_CLICK, true);
      _gameplayUISignals.fromUI.boostButtonPressed.Dispatch(boostType);
    }

    private static Rect GetScreenRectForBoostType(BoostType boostType)
    {
      GameplayUIRoot uiRoot = SceneRoot.GetInstance<GameplayUIRoot>();
      // Without a loaded gameplay UI there is no button to locate, so the command throws.
      if(uiRoot)
      {
        return uiRoot.GetBoostButtonRectTransform(boostType).GetScreenRect(uiRoot.uiCamera);
      }

      throw new UnityException("A loaded GameplayUiRoot is required for this command.");
    }
  }

  public class TutorialBoostUnlockCommand : BaseAsyncCommand
  {
    /// <summary>
    /// Free uses granted with the unlock, only when the boost was still locked.
    /// </summary>
    const int FREE_BOOSTS_AMOUNT_FOR_TUTORIAL = 3;

    [Inject] public foundation.CommandFactory _commandFactory { private get ; set ; }
    [Inject] public GameplayUISignals _gameplayUISignals { private get ; set ; }
    [Inject] public UserDataModel _userDataModel { private get ; set ; }

    private BoostType _boostType;

    public TutorialBoostUnlockCommand()
    {
    }

    public Coroutine ExecuteAsync(BoostType boostType)
    {
      // The boost type is kept in a field because Run, the unlock step and the TutorialPopupType
      // property all read it.
      _boostType = boostType;
      return _coroutineRunner.StartRoutine(Run());
    }

    IEnumerator Run()
    {
      // Unlocking happens before the popup type is resolved, so a boost type with no popup mapping
      // is still unlocked and rewarded before the property throws.
      UnlockAndRewardBoostIfNeeded();
      yield return _commandFactory.Get<TutorialPopupCommand> ().ExecuteAsync (this.TutorialPopupType);
      yield return _commandFactory.Get<TutorialBoostActivationCommand>().ExecuteAsync(_boostType);
    }

    private void UnlockAndRewardBoostIfNeeded()
    {
      string feature = UnlockableFeatures.GetFeatureForBoost(_boostType);
      // A boost that is already unlocked gets no extra free uses and no unlock signal, so
      // replaying this tutorial does not grant the 3 boosts again.
      if(!_userDataModel.progress.IsFeatureUnlocked(feature))
      {
        _commandFactory.Get<UnlockFeatureCommand>().Execute(feature);
        _commandFactory.Get<ModifyBoostAmountCommand>()
          .Setup(_boostType, FREE_BOOSTS_AMOUNT_FOR_TUTORIAL)
          .Execute();
        _gameplayUISignals.toUI.unlockBoostButton.Dispatch(_boostType);
      }
    }

    private TutorialPopupType TutorialPopupType
    {
      get
      {
        switch(_boostType)
        {
          case BoostType.RemoveHinge:
            return TutorialPopupType.RemoveHingeBoost;
            case BoostType.Fireball:
            return TutorialPopupType.FireballBoost;
            case BoostType.BombRush:
            return TutorialPopupType.BombRushBoost;
          default:
            throw new UnityException("No tutorial popup type assigned to boost type: " + _boostType);
        }
      }
    }
  }

  public class TutorialBubbleSwapCommand : AsyncCommand
  {
    [Inject] public foundation.CommandFactory _commandFactory { private get ; set ; }

    [Inject] public ICannonEngine _cannonEngine { private get ; set; }

    [Inject] public IGameplayCameraEngine _gameplayCameraEngine { private get ; set ; }

    public TutorialBubbleSwapCommand()
    {
    }

    protected override IEnumerator Run()
    {
      var highlightData = new HighlightAreaRoot.Data()
        .SetupHighlightArea(CalculateHighlightRect(), 1.0f, HighlightShape.Circle)
          .SetupHand(new Vector2(0.35f, 0.4f), 0f);

      // The highlight is started but not awaited, so the dialog below appears alongside it.
      var highlightRoutineWaitingForTap = _commandFactory
        .Get<HighlightScreenRectCommand>().ExecuteAsync(highlightData);

      _commandFactory.Get<ShowModalDialogCommand<GameplayTutorialBubbleSwapRoot>>().ExecuteAsync(null);

      // Only after the highlight routine ends are the dialog dismissed and the cannon bubbles
      // swapped.
      yield return highlightRoutineWaitingForTap;

      SceneRoot.GetInstance<GameplayTutorialBubbleSwapRoot>().Dismiss();
      _commandFactory.Get<SwapCannonBubblesCommand>().Execute();
      _commandFactory.Get<alsanor.spiritbubbles.application.TrackFunnelCommand>().Execute(FunnelStep.level3_tapped_swap);
    }

    private Rect CalculateHighlightRect()
    {
      BubblesSwapArea.Data data = _cannonEngine.GetSwapAreaData();
      Camera cam = _gameplayCameraEngine.GetCamera();

      // The highlight is a square around the midpoint of both swap areas, with half-width equal to
      // the distance to the queued center plus the larger radius; centers (0,0) and (2,0) with
      // radii 0.5 and 0.7 give a midpoint of (1,0) and a half-width of 1.7.
      var highestRadius = Mathf.Max(
        data.queuedBubbleSwapAreaRadius,
        data.loadedBubbleSwapAreaRadius);

      Vector3 worldCenter = (data.queuedBubbleSwapAreaCenter + data.loadedBubbleSwapAreaCenter)  / 2;

      float distanceFromCenter = (worldCenter - data.queuedBubbleSwapAreaCenter).magnitude + highestRadius;
      // Vector3.one also offsets z by the same amount before projecting, and the Rect keeps only x
      // and y of the screen points.
      Vector3 worldMin = worldCenter - distanceFromCenter * Vector3.one;
      Vector3 worldMax = worldCenter + distanceFromCenter * Vector3.one;
      Vector3 screenMin = cam.WorldToScreenPoint(worldMin);
      Vector3 screenMax = cam.WorldToScreenPoint(worldMax);

      var rect = new Rect(screenMin, screenMax - screenMin);
      return rect;
    }
  }

  public class TutorialPopupCommand : BaseAsyncCommand
  {
    [Inject] public GameplayNoAllocCommands _gameplayNoAllocCommands { private get ; set ; }
    [Inject] public foundation.CommandFactory _commandFactory { private get ; set ; }

    public TutorialPopupCommand()
    {
    }

    static System.Collections.Generic.Dictionary<TutorialPopupType, FunnelStep> POPUP_TYPE_TO_FUNNEL_STEP = new System.Collections.Generic.Dictionary<TutorialPopupType, FunnelStep>() {
      {TutorialPopupType.MatchThree, FunnelStep.level1_got_it_match3},
      {TutorialPopupType.GoldenHinge, FunnelStep.level1_got_it_collect_keys},
      {TutorialPopupType.Hinge, FunnelStep.level2_got_it_screw_info},
      {TutorialPopupType.ChainReaction, FunnelStep.level2_got_it_chain_reaction},
      {TutorialPopupType.BubbleBounce, FunnelStep.level3_got_it_bounce_walls},
      {TutorialPopupType.ObjectiveBalloonBlock, FunnelStep.level5_got_it_help_balloon},
      {TutorialPopupType.ObjectiveBalloonBounce, FunnelStep.level5_got_it_hit_balloon},
      {TutorialPopupType.RemoveHingeBoost, FunnelStep.level8_got_it_use_magnet},
    };

    public Coroutine ExecuteAsync(TutorialPopupType popupType)
    {
      return StartCoroutine(Run(popupType));
    }

    IEnumerator Run(TutorialPopupType popupType)
    {
      // Gameplay stays paused while the popup is shown and is resumed only after the dialog
      // routine ends.
      _gameplayNoAllocCommands.AddPauseStateCommand.Execute(PauseReason.Tutorial);

      yield return _commandFactory.Get<ShowModalDialogCommand<GameplayTutorialPopupRoot>>()
        .ExecuteAsync((GameplayTutorialPopupRoot root) => {
          root.SetupForPopupType(popupType);
        });

      _gameplayNoAllocCommands.RemovePauseStateCommand.Execute(PauseReason.Tutorial);

      TrackFunnel(popupType);
    }

    private void TrackFunnel(TutorialPopupType popupType)
    {
      // Popup types without an entry, such as FireballBoost, log no funnel step.
      if (POPUP_TYPE_TO_FUNNEL_STEP.ContainsKey(popupType))
      {
        var funnelStep = POPUP_TYPE_TO_FUNNEL_STEP[popupType];
        _commandFactory.Get<alsanor.spiritbubbles.application.TrackFunnelCommand>().Execute(funnelStep);
      }
    }
  }
}
