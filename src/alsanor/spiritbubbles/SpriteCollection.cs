/*
 * A serializable asset that only holds a list of sprites.
 */
using System.Collections.Generic;
using UnityEngine;

namespace alsanor.spiritbubbles
{
    public class SpriteCollection : ScriptableObject
    {
        public List<Sprite> sprites = new List<Sprite>();
    }
}
