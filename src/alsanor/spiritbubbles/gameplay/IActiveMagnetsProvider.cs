/*
 * Exposes active IronMagnetBehaviour instances as a List through a get-only property.
 */
namespace alsanor.spiritbubbles.gameplay
{
    using System.Collections.Generic;

    public interface IActiveMagnetsProvider
    {
        List<IronMagnetBehaviour> ActiveMagnets { get; }
    }
}
