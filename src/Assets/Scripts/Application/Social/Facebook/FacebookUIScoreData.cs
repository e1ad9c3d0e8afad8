/*
 * Pairs a level node path with a score, which the friend-list panels use to choose and label the
 * level whose highscores they show.
 */
using alsanor.spiritbubbles.city;

namespace Assets.Scripts.Application.Social.Facebook
{
    public struct FacebookUIScoreData
    {
        public NodePath nodePath;
        public int score;

        public FacebookUIScoreData(NodePath nodePath, int score)
        {
            this.nodePath = nodePath;
            this.score = score;
        }
    }
}
