/*
 * Gives pooled behaviours one OnSpawned callback that takes nothing and returns nothing.
 */
namespace alsanor.spiritbubbles.foundation
{
    public interface INotifiablePooledBehaviour
    {
        void OnSpawned();
    }
}
