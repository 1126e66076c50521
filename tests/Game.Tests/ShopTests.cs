/*
 * Shop tests that drive the game through Harness scripts of taps, waits and dumps, then check both
 * the dumped UI text and the server's user records. Each test may edit a seeded user through
 * Server.State.FindUser before Play, and reaches the shop by ToShop, which extends
 * HomeTests.ToHome. Purchases, point exchanges, equip and seat sales and a protected equip are
 * each checked on both sides: the dump shows what the client displayed, and the user record shows
 * what the server kept. Where a check must concern the screen after a result window closes, the
 * output is cut at its last ShopController.
 */
using System.Linq;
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
            // The assertions below count from the seeded starting values, so each test builds its
            // own harness.
            using var harness = new Harness();
            // Four dumps are taken: the store tab on arrival, the first item product's trade
            // confirmation, the purchase result, and the list after closing.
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
            // The shown 12,050 is the sum of two rows: id 1 keeps 250 (the amount StoreTests
            // starts from), so id 2 went from 12,100 to 11,800 and paid the whole price.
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
            // Two points of bill 3 are added before Play so the shop loads them; this same object
            // is asserted on after Play, so the server changes it in place.
            user.bill.Add(new UserBill { bill_id = 3, quantity = 2 });
            var output = harness.Play(ToShop + "tap exchangeTabButton; wait 30; dump; tap exchangeButton; wait 30; tap buyButton; wait 60; dump; "
                + "tap closeBigButton; wait 60; dump", debugBuild: true);
            Assert.Contains("currentPointText [Text \"2\"]", output);
            Assert.Contains("buyItemName [Text \"朴\"]", output);
            Assert.Contains("afterItemNum [Text \"1\"]", output);
            // The exchange cost one point, 2 - 1.
            Assert.Equal(1, user.bill.Find(a => a.bill_id == 3).quantity);
            // The stored 1 matches afterItemNum 1, so none of item 2 was held before.
            Assert.Equal(1, user.item.Find(a => a.consumable_id == 2).quantity);
            // Closing goes back to the exchange tab.
            Assert.Contains("exchangeTabButton [Button disabled]", output.Substring(output.LastIndexOf("ShopController")));
        }

        [Fact]
        public void SellingEquipsRemovesThemAndGivesTheirPrice()
        {
            using var harness = new Harness();
            // The first two entries of the sale list are taken, which the assertions identify as
            // serials 1 and 2.
            var output = harness.Play(ToShop + "tap saleTabButton; wait 30; tap elmentPref(Clone); wait 5; tap elmentPref(Clone)#2; wait 5; tap decideButton; wait 30; dump; "
                + "tap sellButton; wait 60; dump; tap closeButton; wait 60; dump", debugBuild: true);
            // Two chosen out of a limit of ten.
            Assert.Contains("currentSelectText [Text \"2/10\"]", output);
            Assert.Contains("confirmText [Text \"選択した神通を奉納します。本当によろしいですか？\"]", output);
            // Equips 1 and 2 sell for 100 and 50 coins (5,000 held) and 1 exchange point each.
            Assert.Contains("currentCurrency [Text \"5150\"]", output);
            // Bill 3 ends at 2, one point per equip sold.
            Assert.Contains("afterPoint [Text \"2\"]", output);
            Assert.Contains("textCoin [Text \"5,150\"]", output);
            // Six equips were held (see the protected-equip test), and 6 - 2 = 4.
            Assert.Contains("currentHaveText [Text \"4/200\"]", output.Substring(output.LastIndexOf("ShopController")));
            var user = harness.Server.State.FindUser("100000");
            Assert.DoesNotContain(user.equip, a => a.serial_id == 1 || a.serial_id == 2);
            // 5,000 + 100 + 50 = 5,150 in bill 1.
            Assert.Equal(5150, user.bill.Find(a => a.bill_id == 1).quantity);
            Assert.Equal(2, user.bill.Find(a => a.bill_id == 3).quantity);
        }

        [Fact]
        public void SellingTwoSeatsSellsBoth()
        {
            using var harness = new Harness();
            // The seatList prefix keeps the taps in the seat list; #2 and #3 are its second and
            // third entries.
            var output = harness.Play(ToShop + "tap saleTabButton; wait 30; tap saleSeatTabButton; wait 30; tap seatList/elmentPref(Clone)#2; wait 5; tap seatList/elmentPref(Clone)#3; wait 5; "
                + "tap decideButton; wait 30; tap sellButton; wait 60; tap saleCompleteWindow(Clone)/closeButton; wait 60; dump", debugBuild: true);
            // Seats 2 and 3 sell for 50 coins and 1 exchange point each.
            Assert.Contains("textCoin [Text \"5,100\"]", output);
            // Three seats were held, and 3 - 2 = 1.
            Assert.Contains("currentHaveText [Text \"1/200\"]", output.Substring(output.LastIndexOf("ShopController")));
            var user = harness.Server.State.FindUser("100000");
            // Only serial 5 is left, so the first entry of the list, which was not tapped, is
            // serial 5.
            Assert.Equal(new[] { 5 }, user.seat.Select(a => a.serial_id));
            // 5,000 + 50 + 50.
            Assert.Equal(5100, user.bill.Find(a => a.bill_id == 1).quantity);
            Assert.Equal(2, user.bill.Find(a => a.bill_id == 3).quantity);
        }

        [Fact]
        public void AGemPriceIsPaidWithPaidGemsWhenNoFreeOnesAreLeft()
        {
            using var harness = new Harness();
            // Logged in today (no login bonus): no free gems, 100 paid ones.
            var user = harness.Server.State.FindUser("101100");
            user.login_at = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Currency 2 is emptied, so only currency 1 can pay.
            user.currency.Find(a => a.currency_id == 2).quantity = 0;
            // Both Replace calls rely on ToShop holding the seed user's id and password literally;
            // tradeButton#2 is the second product, 白檀.
            var output = harness.Play(ToShop.Replace("100000", "101100").Replace("seed-password", "battle-password")
                + "tap itemTabButton; wait 30; tap tradeButton#2; wait 30; tap buyButton; wait 60; dump", debugBuild: true);
            // 白檀 for 100 gems.
            Assert.Contains("afterItemNum [Text \"6\"]", output);
            Assert.Contains("textDiamond [Text \"0\"]", output);
            // Currency 1 went from 100 to 0, and the shown total is 0 because both rows are empty.
            Assert.Equal(0, user.currency.Find(a => a.currency_id == 1).quantity);
            Assert.Equal(6, user.item.Find(a => a.consumable_id == 1).quantity);
        }

        [Fact]
        public void AProtectedEquipCannotBeChosenForSale()
        {
            using var harness = new Harness();
            var user = harness.Server.State.FindUser("100000");
            // Serial 1 is the first entry of the sale list, the one tapped below.
            user.equip.Find(a => a.serial_id == 1).is_protected = 1;
            var output = harness.Play(ToShop + "tap saleTabButton; wait 30; tap elmentPref(Clone); wait 5; dump", debugBuild: true);
            Assert.Contains("currentSelectText [Text \"0/10\"]", output);
            Assert.Contains("decideButton [Button disabled]", output);
            // With nothing chosen no sale is sent, so all six equips remain.
            Assert.Equal(6, user.equip.Count);
        }
    }
}
