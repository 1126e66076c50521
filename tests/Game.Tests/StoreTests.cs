/*
 * In-app purchase tests at two levels: IAPManager called directly with one consumable product, and
 * the shop's purchase button played through a Harness. Unless Play gets paid: true, the purchase
 * is declined, and the tests check that nothing is committed or granted. With it, the purchase is
 * verified and its 100 gems are added.
 */
using System.Collections.Generic;
using CalbeTia.IAP;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class StoreTests
    {
        [Fact]
        public void PurchaseThroughTheStoreIsRefusedUnpaid()
        {
            // The product must be registered before Purchase can find it by its id.
            IAPManager.SetupStoreData(new List<IAPItemInfo> { new IAPItemInfo { id = "gem_100", type = ProductType.Consumable } });
            string answer = null;
            // Each callback records its outcome, so the assertion shows which one ran.
            IAPManager.Purchase("gem_100", _ => answer = "paid", () => answer = "cancelled", () => answer = "failed");
            // The result comes back over later frames, so frames are run before the answer is
            // read.
            EngineLoop.RunFrames(5);
            Assert.Equal("failed", answer);
        }

        [Fact]
        public void ShopPurchaseAsksTheBirthdayThenFailsUnpaid()
        {
            using var harness = new Harness();
            // A birthday with dashes is refused first; after the dialog is closed, 20000101 is
            // accepted and confirmed.
            var output = harness.Play(ShopTests.ToShop + "tap purchaseButton; wait 30; type birthdayField 2000-01-01; tap registButton; wait 30; dump; "
                + "tap confirmButton; wait 30; type birthdayField 20000101; tap registButton; wait 30; dump; tap confirmDecisionButton; wait 60; "
                + "tap decisionCloseBigButton; wait 120; dump", debugBuild: true);
            Assert.Contains("messageText [Text \"正しい生年月日を入力してください\"]", output);
            Assert.Contains("confirmBirthdayText [Text \"2000/01/01\"]", output);
            Assert.Contains("Billing stand-in: purchase of gem_100 declined", output);
            Assert.Contains("messageText [Text \"購入に失敗しました。\"]", output);
            Assert.DoesNotContain("RequestPaymentCommit", output);
            var user = harness.Server.State.FindUser("100000");
            // Stored with dashes, though shown with slashes.
            Assert.Equal("2000-01-01", user.home.user.birthday);
            // The 250 paid gems are unchanged.
            Assert.Equal(250, user.currency.Find(a => a.currency_id == 1).quantity);
            Assert.Empty(user.payment_orders);
        }

        [Fact]
        public void ShopPurchaseAnsweredPaidIsVerifiedCommittedAndGrantsTheCurrency()
        {
            using var harness = new Harness();
            var user = harness.Server.State.FindUser("100000");
            // With a birthday already stored, the purchase goes straight to the store.
            user.home.user.birthday = "2000-01-01";
            var output = harness.Play(ShopTests.ToShop + "tap purchaseButton; wait 120; dump", debugBuild: true, paid: true);
            Assert.Contains("RequestPaymentVerify", output);
            Assert.Contains("messageText [Text \"以下のアイテムを購入しました。\\n\\n宝珠100個\"]", output);
            // 12,350 + 100.
            Assert.Contains("textDiamond [Text \"12,450\"]", output);
            // The product's payment item: 100 gems.
            Assert.Equal(350, user.currency.Find(a => a.currency_id == 1).quantity);
            // One order is kept, and nothing is left in payment_verified.
            Assert.Single(user.payment_orders);
            Assert.Empty(user.payment_verified);
        }
    }
}
