/*
 * Lists the three boost types in a read-only collection built once on first use, in the order
 * RemoveHinge, Fireball, BombRush.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using alsanor.spiritbubbles.application;

namespace alsanor.spiritbubbles.gameplay
{
    public static class BoostTypeHelper
    {
        public static readonly ReadOnlyCollection<BoostType> BOOST_TYPES = new List<BoostType>
        {
            BoostType.RemoveHinge,
            BoostType.Fireball,
            BoostType.BombRush
        }.AsReadOnly();
    }
}
