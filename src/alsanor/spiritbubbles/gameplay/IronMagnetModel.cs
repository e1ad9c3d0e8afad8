namespace alsanor.spiritbubbles.gameplay
{
    using System.Collections.Generic;

    //Container for tracking all active magnets in a scene.
    public class IronMagnetModel
    {
        /// <summary>
        /// Starts as an empty list, not null.
        /// </summary>
        public List<IronMagnetData> ironMagnets = new List<IronMagnetData>();
    }
}
