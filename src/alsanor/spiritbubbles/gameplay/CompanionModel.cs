namespace alsanor.spiritbubbles.gameplay
{
    public class CompanionModel
    {
        public bool isEnabled;
        public config.PowerUpType powerUpType; // uses config namespace to avoid conflict with the rest of
                                               // gameplay powerup models used for boosters, etc.
        public float fillUpSpeed;

        /// <summary>
        /// After each collection this stays below neededForSpawn. SetupCompanionCommand resets it
        /// and unspawnedPowerUpsCount to 0.
        /// </summary>
        public float collected;
        public float neededForSpawn; // required number of collected items before awarding a powerUp

        //---- POWERUP SPAWNING
        public int unspawnedPowerUpsCount;

        // the LevelController can decide to temporarily disable companion charging when Fireworks booster is dispatched
        public bool isChargeUpDisabledByFireworks;
    }
}
