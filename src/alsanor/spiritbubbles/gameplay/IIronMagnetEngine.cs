/*
 * Creates a magnet at a 2D position, then updates it, destroys it or reads its Y coordinate by its
 * IronMagnetData.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using foundation;
    using UnityEngine;

    public interface IIronMagnetEngine : IBaseEngine
    {
        void CreateMagnet(IronMagnetData data, Vector2 position);
        void DestroyMagnet(IronMagnetData data);
        void UpdateMagnet(IronMagnetData data);
        float GetMagnetY(IronMagnetData data);
    }
}
