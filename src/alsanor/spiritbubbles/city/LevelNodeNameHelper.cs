/*
 * Builds a level node's label: branch 1 shows its level, other branches show their root level and
 * own level joined by a hyphen.
 */
namespace alsanor.spiritbubbles.city
{
    public static class LevelNodeNameHelper
    {
        public static string GetNumber(NodePath nodePath, config.CityConfig cityConfig)
        {
            string text = "";

            if (nodePath.branch == 1)
            {
                text = nodePath.level.ToString();
            }
            else
            {
                int rootPathLevel = cityConfig.GetRootPathOfBranch(nodePath.branch).level;
                // E.g. root level 5, node level 2 gives "5-2".
                text = rootPathLevel + "-" + nodePath.level;
            }

            return text; 
        }
    }
}
