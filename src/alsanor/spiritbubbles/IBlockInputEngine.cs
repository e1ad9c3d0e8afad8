/*
 * Input locking: LockInput returns a token that UnlockInput later hands back.
 */
namespace alsanor.spiritbubbles {
    public interface IBlockInputEngine {
        BlockInputToken LockInput(string cause);

        void UnlockInput(BlockInputToken token);
    }
}
