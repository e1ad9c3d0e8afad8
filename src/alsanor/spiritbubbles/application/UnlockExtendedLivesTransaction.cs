/*
 * Marks extended lives as bought and refills lives to the new maximum. The flag is set first, so
 * GetLivesMax reads a model that already has it set.
 */
namespace alsanor.spiritbubbles.application
{
	public class UnlockExtendedLivesTransaction :BaseInventoryTransaction
	{
		private LivesConfig _livesConfig;

        public UnlockExtendedLivesTransaction(LivesConfig livesConfig) {
            _livesConfig = livesConfig;
        }

        public override void Execute(UserInventory inventory) {
            inventory.livesModel.hasBoughtExtendedLives = true;


            // Increase lives to new limit.
            int livesMax = _livesConfig.GetLivesMax(inventory.livesModel);
            inventory.livesModel.lives = livesMax;
        }
    }
}
