/*
 * Grants a purchase once the payment service reports a successful buy. The product id is compared
 * with the extended lives id from the coins shop config. A match runs UnlockExtendedLivesCommand;
 * any other id is treated as a coin package, whose coins are added to the inventory and saved
 * straight away.
 */
using alsanor.spiritbubbles.foundation;
using UnityEngine;

namespace alsanor.spiritbubbles.application {
    public class PaymentServiceListener : IPaymentServiceListener
    {
        [Inject]
        public CommandFactory _commandFactory { private get; set; }

        [Inject]
        public UserDataModel _userDataModel { private get; set; }

        [Inject]
        public ConfigService _configService { private get; set; }

        public void OnBuyProductWasSuccessful(string productId)
        {
            var coinsShopConfig = _configService.GetConfig<CoinsShopConfig>();
            if(productId == coinsShopConfig.extraShopConfig.extendedLivesProductId) {
                OnBoughtExtendedLives();
            } else {
                OnBoughtCoins(productId);
            }
        }

        void OnBoughtExtendedLives()
        {
            _commandFactory.Get<UnlockExtendedLivesCommand>().Execute();
        }

        void OnBoughtCoins(string productId)
        {
            var coinsShopConfig = _configService.GetConfig<CoinsShopConfig>();
            CoinsPackageConfigEntry coinsEntry = coinsShopConfig.GetEntryForId(productId);
            // The total includes the package bonus, as computed by the config entry.
            int numberOfAddedCoins = coinsEntry.CalculateTotalCoins();
            _userDataModel.ModifyInventory(new CoinsTransaction(numberOfAddedCoins));

            // always save after granting gold coins
            var saveUserDataCommand = _commandFactory.Get<SaveUserDataCommand>();
            saveUserDataCommand.Execute();
        }
    }
}
