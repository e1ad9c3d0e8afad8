using alsanor.spiritbubbles.city;
using System.Collections.Generic;

namespace alsanor.spiritbubbles.application
{
    /// <summary>
    /// Step 1→2 for city 1. It deletes the buildings on branch 1 and refunds coins according to the
    /// furthest level reached.
    /// </summary>
    public class MigrateProgressForNewSanFrancisco : BaseMigration<UserProgress>
    {
        public override int FromFormatVersion
        {
            get
            {
                return 1;
            }
        }

        public override int ToFormatVersion
        {
            get
            {
                return 2;
            }
        }

        public override void Execute(UserProgress data)
        {
            UserProgressMigrationHelper helper = new UserProgressMigrationHelper(data);

            CityProgress cityProgress = data.GetCityProgress(1);

            // delete all buildings because the SF city nodemap is completely different
            // get number of last branchlevel with progress to determine how many coins we need to refund the player later
            int numberOfLastBranchLevelProgress = 96;
            int highestBranchLevelProgress = 1;
            // Scans levels 1 to 96 of city 1, branch 1. It records the highest level with
            // progress, keeping 1 when none is found, and deletes every building on those paths.
            for (int i = 1; i <= numberOfLastBranchLevelProgress; i++)
            {
                NodePath nodePath = new NodePath(1, 1, i);
                if (helper.HasLevelProgressAt(nodePath))
                {
                    highestBranchLevelProgress = i;
                }
                helper.BuildingDeleted(nodePath);
            }

            // refund coins to user for previously progressed levels
            Dictionary<int, int> levelToCoinsMapping = new Dictionary<int, int>()
            {
                { 10, 50 }, // 1st conte
                { 18, 400 }, // 1st factory
                { 28, 400 }, // 1st rest
                { 43, 400 }, // 1st trader
                { 53, 500 }, // 1st monument
                { 67, 400 }, // 2nd factory
                { 81, 500 } // 2nd monument
            };

            int coinsToReward = 0;
            // Refunds add up, since every threshold at or below the highest level counts. For
            // example, highest level 45 gives 50+400+400+400 = 1250 coins.
            foreach (var levelCoinsPair in levelToCoinsMapping)
            {
                if (highestBranchLevelProgress >= levelCoinsPair.Key)
                {
                    coinsToReward += levelCoinsPair.Value;
                }
            }

            // Coins are only queued as pending here, not added to the inventory.
            AwardPendingCoinsFromMigrationCommand.AddCoinsAsPending(coinsToReward);

            // Players past level 80 get an empty building at (1,1,80). The 2→3 step reads that
            // entry to set citiesUnlocked.
            if (highestBranchLevelProgress > 80)
            {
                // set a dummy building node, so that the map can be unlocked
                cityProgress.SetBuildingProgress(new NodePath(1, 1, 80), new BuildingProgress());
            }
        }
    }
}
