/*
 * Exposes a coins label and forwards clicks on its button to a public signal, bound once in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace alsanor.spiritbubbles.application
{
    public class BuyCoinsButton : MonoBehaviour
    {
        public Button buyButton;
        public ButtonSignal buyButtonPressedSignal = new ButtonSignal();
        public CoinsLabel coinsLabel;

        private void Awake()
        {
            buyButtonPressedSignal.BindToButton(buyButton);
        }
    }
}
