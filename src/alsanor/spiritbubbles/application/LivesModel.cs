/*
 * Holds the player's lives count, the next increment time and the extended-lives purchase flag,
 * and exposes them read-only through getters. A new model starts with 3 lives.
 */
using System;

namespace alsanor.spiritbubbles.application
{
    public class LivesModel : ILivesModelReadonly
    {
        public int lives = 3;
        public DateTime nextIncrementTime; // next "default time"
        public bool hasBoughtExtendedLives = false;

        public int GetLives()
        {
            return lives;
        }

        public DateTime GetNextIncrementTime()
        {
            return nextIncrementTime;
        }

        public bool GetHasBoughtExtendedLives()
        {
            return hasBoughtExtendedLives;
        }
    }
}
