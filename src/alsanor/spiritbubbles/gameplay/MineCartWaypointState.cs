/*
 * Four states numbered 0 to 3 in declared order; default is NotPassed.
 */
namespace alsanor.spiritbubbles.gameplay
{
    public enum MineCartWaypointState
    {
        NotPassed,
        Next,
        NextActivated,
        Passed
    }
}
