/*
 * Declares read-only queries of the lives count, the next increment time and the extended lives
 * purchase flag.
 */
using System;

namespace alsanor.spiritbubbles.application
{
    public interface ILivesModelReadonly
    {
        int GetLives();
        DateTime GetNextIncrementTime();
        bool GetHasBoughtExtendedLives();
    }
}
