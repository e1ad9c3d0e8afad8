/*
 * Routes a tutorial name to the command that presents it. Overlay tutorials have their own
 * commands, most popups go through TutorialPopupCommand with the matching popup type, and boost
 * tutorials go through TutorialBoostUnlockCommand with a boost type. Each command is started and
 * whatever it returns is discarded, so Execute returns without waiting for the tutorial to finish.
 */
namespace alsanor.spiritbubbles.gameplay
{
  public class ShowTutorialCommand : foundation.BaseCommand
  {
    [Inject]
    public foundation.CommandFactory _commandFactory { private get ; set ; }

    public ShowTutorialCommand()
    {
    }

    public void Execute(config.TutorialName tutorialName)
    {
      // The breadcrumb is written before the switch, so every name leaves a trace, including None
      // and names that end in the error log.
      SBDebug.AddBreadcrumb("Tutorial: " + tutorialName);

      switch (tutorialName)
      {
        // The aim overlay takes no argument; it shows its dialog and waits on it inside its own
        // routine.
        case config.TutorialName.OverlayAimHere:
          _commandFactory.Get<TutorialAimHereCommand> ().ExecuteAsync();
          break;

        case config.TutorialName.PopupMatchThree:
          _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.MatchThree);
          break;

        case config.TutorialName.PopupBubbleBounce:
          _commandFactory.Get<TutorialPopupCommand> ().ExecuteAsync (TutorialPopupType.BubbleBounce);
          break;

        // chain popup
        case config.TutorialName.PopupChainReaction:
          _commandFactory.Get<TutorialPopupCommand> ().ExecuteAsync (TutorialPopupType.ChainReaction);
          break;

        // golden hinge
        case config.TutorialName.PopupGoldenHinge:
          _commandFactory.Get<TutorialPopupCommand> ().ExecuteAsync (TutorialPopupType.GoldenHinge);
          break;

        // swap popup
        case config.TutorialName.OverlayBubbleSwap:
          // The swap overlay needs no popup type; its command highlights the swap area and swaps
          // the cannon bubbles once the highlight routine ends.
          _commandFactory.Get<TutorialBubbleSwapCommand> ().ExecuteAsync();
          break;

        case config.TutorialName.PopupCollectible:
          _commandFactory.Get<TutorialPopupCommand> ().ExecuteAsync (TutorialPopupType.Collectible);
          break;

        case config.TutorialName.PopupCompanion:
          _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.Companion);
          break;

        // objective popups
        case config.TutorialName.PopupObjectiveBalloonBlock:
          _commandFactory.Get<TutorialPopupCommand> ().ExecuteAsync (TutorialPopupType.ObjectiveBalloonBlock);
          break;
        case config.TutorialName.PopupObjectiveBalloonBounce:
          _commandFactory.Get<TutorialPopupCommand> ().ExecuteAsync (TutorialPopupType.ObjectiveBalloonBounce);
          break;
        case config.TutorialName.PopupObjectiveFire:
          _commandFactory.Get<TutorialPopupCommand> ().ExecuteAsync (TutorialPopupType.ObjectiveFire);
          break;
        // boost unlock
        case config.TutorialName.PopupRemoveHingeBoost:
          // Boost tutorials unlock the boost and grant free uses if it is still locked, show the
          // boost popup, and then highlight and press the boost button.
          _commandFactory.Get<TutorialBoostUnlockCommand>().ExecuteAsync(BoostType.RemoveHinge);
          break;

        case config.TutorialName.PopupFireballBoost:
          _commandFactory.Get<TutorialBoostUnlockCommand>().ExecuteAsync(BoostType.Fireball);
          break;

        case config.TutorialName.PopupBombRushBoost:
          _commandFactory.Get<TutorialBoostUnlockCommand>().ExecuteAsync(BoostType.BombRush);
          break;

        // hinges
        case config.TutorialName.PopupHinge:
          _commandFactory.Get<TutorialPopupCommand> ().ExecuteAsync (TutorialPopupType.Hinge);
          break;

        case config.TutorialName.PopupPigeonHouseDestruction:
          _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.PigeonHouseDestruction);
          break;

        case config.TutorialName.PopupPigeonHouseHinge:
          _commandFactory.Get<TutorialPopupCommand>().ExecuteAsync(TutorialPopupType.PigeonHouseHinge);
          break;

        // None is an accepted no-op and is not reported as an error.
        case config.TutorialName.None:
          break;

        default:
          SBDebug.LogError("No command found for tutorial name", tutorialName.ToString());
          break;
      }
    }
  }
}
