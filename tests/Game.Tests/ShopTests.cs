using Brasatia.Protocol.DataFormat.UserData;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        // From Home through the header's menu to the Shop, which opens on the store's products.
        internal const string ToShop = HomeTests.ToHome + "tap _centerBottomClose; wait 60; tap _menuButton; wait 30; tap SHOP; wait 200; ";

        [Fact]
        public void BuyingAnItemTakesItsCostAndGivesTheItem()
        {
            using var harness = new Harness();
            var output = harness.Play(ToShop + "dump; tap itemTabButton; wait 30; tap tradeButton; wait 30; dump; tap buyButton; wait 60; dump; "
                + "tap closeBigButton; wait 60; dump", debugBuild: true);
            // The store's product at the master's price; the item shop's products, the limited one first.
            Assert.Contains("purchasePriceText [Text \"120円\"]", output);
            Assert.Contains("productName [Text \"檜（限定）\"]", output);
            // 300 of 12,350 currency for one 檜 (5 held).
            Assert.Contains("afterCurrencyText [Text \"12050\"]", output);
            Assert.Contains("buyItemName [Text \"檜\"]", output);
            Assert.Contains("afterItemNum [Text \"6\"]", output);
            Assert.Contains("textDiamond [Text \"12,050\"]", output);
            var user = harness.Server.State.FindUser("100000");
            Assert.Equal(11800, user.currency.Find(a => a.currency_id == 2).quantity);
            Assert.Equal(6, user.item.Find(a => a.consumable_id == 3).quantity);
            // Its limit of one is reached: the reloaded list no longer offers it.
            var reloaded = output.Substring(output.LastIndexOf("ShopController"));
            Assert.DoesNotContain("檜（限定）", reloaded);
            Assert.Contains("productName [Text \"白檀\"]", reloaded);
        }

        [Fact]
        public void ExchangingTakesExchangePointsAndGivesTheItem()
        {
            using var harness = new Harness();
            var user = harness.Server.State.FindUser("100000");
            user.bill.Add(new UserBill { bill_id = 3, quantity = 2 });
            var output = harness.Play(ToShop + "tap exchangeTabButton; wait 30; dump; tap exchangeButton; wait 30; tap buyButton; wait 60; dump; "
                + "tap closeBigButton; wait 60; dump", debugBuild: true);
            Assert.Contains("currentPointText [Text \"2\"]", output);
            Assert.Contains("buyItemName [Text \"朴\"]", output);
            Assert.Contains("afterItemNum [Text \"1\"]", output);
            Assert.Equal(1, user.bill.Find(a => a.bill_id == 3).quantity);
            Assert.Equal(1, user.item.Find(a => a.consumable_id == 2).quantity);
            // Closing goes back to the exchange tab.
            Assert.Contains("exchangeTabButton [Button disabled]", output.Substring(output.LastIndexOf("ShopController")));
        }

        [Fact]
        public void SellingAnEquipRemovesItAndGivesItsPrice()
        {
            using var harness = new Harness();
            var output = harness.Play(ToShop + "tap saleTabButton; wait 30; tap elmentPref(Clone); wait 5; tap decideButton; wait 30; dump; "
                + "tap sellButton; wait 60; dump; tap closeButton; wait 60; dump", debugBuild: true);
            Assert.Contains("currentSelectText [Text \"1/10\"]", output);
            Assert.Contains("confirmText [Text \"選択した神通を奉納します。本当によろしいですか？\"]", output);
            // Equip 1 sells for 100 coins (5,000 held) and 1 exchange point.
            Assert.Contains("currentCurrency [Text \"5100\"]", output);
            Assert.Contains("afterPoint [Text \"1\"]", output);
            Assert.Contains("textCoin [Text \"5,100\"]", output);
            Assert.Contains("currentHaveText [Text \"5/200\"]", output.Substring(output.LastIndexOf("ShopController")));
            var user = harness.Server.State.FindUser("100000");
            Assert.DoesNotContain(user.equip, a => a.serial_id == 1);
            Assert.Equal(5100, user.bill.Find(a => a.bill_id == 1).quantity);
            Assert.Equal(1, user.bill.Find(a => a.bill_id == 3).quantity);
        }

        [Fact]
        public void AProtectedEquipCannotBeChosenForSale()
        {
            using var harness = new Harness();
            var user = harness.Server.State.FindUser("100000");
            user.equip.Find(a => a.serial_id == 1).is_protected = 1;
            var output = harness.Play(ToShop + "tap saleTabButton; wait 30; tap elmentPref(Clone); wait 5; dump", debugBuild: true);
            Assert.Contains("currentSelectText [Text \"0/10\"]", output);
            Assert.Contains("decideButton [Button disabled]", output);
            Assert.Equal(6, user.equip.Count);
        }
    }
}
