/*
 * Common base type for shop tab panels; TabsPanel entries reference tabs through it.
 */
using UnityEngine;

namespace alsanor.spiritbubbles.application {
    public class ShopTab : MonoBehaviour {
        public ShopTab() {
        }
    }
}
