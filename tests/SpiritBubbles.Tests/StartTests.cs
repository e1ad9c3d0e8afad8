using Xunit;

namespace SpiritBubbles.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartReachesTheCityMapWithLevelOneOpenAndFullLives()
        {
            using (var play = new Play()) {
                string screen = play.Do("wait 5");

                Assert.Contains("scenes: City ResourceBar", screen);
                Assert.Contains("Node 001-001-001/button [button]", screen);
                Assert.Contains("ResourceBarRoot/buyLivesButton/amountLabel \"5\"", screen);
                Assert.Contains("Creating new UserInventory", play.Log.ToString());
                Assert.DoesNotContain("[exception]", play.Log.ToString());
            }
        }
    }
}
