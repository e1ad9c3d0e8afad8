/*
 * View for one boost shop option: the dialog pushes amount, price and icon into its labels and
 * image and wires its button itself; the item keeps no state of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using alsanor.spiritbubbles.foundation;

namespace alsanor.spiritbubbles.application
{
    public class BoostShopItem : MonoBehaviour
    {
        public TMPro.TextMeshProUGUI amountLabel;
        public TMPro.TextMeshProUGUI priceLabel;
        public Button button;
        public Image icon;

        public void SetAmount(int amount)
        {
            amountLabel.text = L.Format(LocaKeys.GENERAL_x_label, amount);
        }

        public void SetPrice(int price)
        {
            priceLabel.text = L.FormatNumber(price);
        }

        public void SetSprite(Sprite sprite)
        {
            icon.sprite = sprite;
        }
    }
}
