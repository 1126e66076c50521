/*
 * Drives the player into the gacha top and checks the dump, the logged requests and responses, and
 * the server's user record after draws. Paid and Free are the seed user's gem counts, so each cost
 * is checked as a difference from them. Some tests build the harness with edited masters,
 * reordering gachas or repricing a payment, to reach cases the seeded masters don't give. Draw
 * results are pulled from the debug log of the play response with regular expressions and matched
 * against what the server stored.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    public class GachaTests
    {
        /// <summary>
        /// Closes the home popup, opens the gacha and waits long enough for the top to load.
        /// </summary>
        const string ToGacha = HomeTests.ToHome + "tap _centerBottomClose; wait 60; tap gachaButton; wait 300; ";
        // The seed user's gems after the first day's login bonus: paid (currency 1) and free (currency 2).
        const int Paid = 250, Free = 12100;

        [Fact]
        public void TheTopShowsEachGachasPlayButtonsAndItsDetail()
        {
            using var harness = new Harness();
            // The first dump shows the open tab; tapping tab 7 switches to the other tab, and its
            // detail is opened as well.
            var output = harness.Play(ToGacha + "scene; dump; tap _providingProportion; wait 10; tap 7; wait 10; dump; tap _providingProportion; wait 10", debugBuild: true);
            Assert.Contains("> scene GachaTop", output);
            Assert.Contains("ONE_PLAY [Button] [Text \"100\"]", output);
            Assert.Contains("TEN_PLAY [Button] [Text \"1000\"]", output);
            // The 300 price comes from tab 7's gacha, seen in the second dump after the tab
            // switch.
            Assert.Contains("ONE_PLAY [Button] [Text \"300\"]", output);
            Assert.Contains("_freePoint [Text \"" + Free + "\"]", output);
            // The detail of the open tab's gacha, then of the other tab's.
            Assert.Contains("gachadetail?gacha_id=1400", output);
            Assert.Contains("gachadetail?gacha_id=1401", output);
        }

        [Fact]
        public void ADrawTakesItsCostAndAddsWhatTheServerDrew()
        {
            using var harness = new Harness();
            var output = harness.Play(ToGacha + "tap 0/content/_gachaColumn(Clone)/ONE_PLAY; wait 300; scene; dump; tap returnButton; wait 300; scene; dump; "
                + "tap 0/content/_gachaColumn(Clone)/TEN_PLAY; wait 400; tap returnButton; wait 300; dump", debugBuild: true);
            var user = harness.Server.State.FindUser("100000");
            // Each match takes one play response's result array, up to the first closing bracket.
            // The inner matches split every drawn entry into serial, object type and object id.
            var draws = Regex.Matches(output, "ReceiveResponseCommon<Brasatia.Protocol.Gacha.ResponseGachaPlay>.*?\"result\":\\[(.*?)\\]")
                .Select(a => Regex.Matches(a.Groups[1].Value, "\"serial_id\":(\\d+),\"object_type\":(\\d+),\"object_id\":(\\d+)").ToList()).ToList();
            // One single draw then one ten draw give arrays of 1 and 10 entries.
            Assert.Equal(new[] { 1, 10 }, draws.Select(a => a.Count));
            foreach (var drawn in draws.SelectMany(a => a).Select(a => (serial: int.Parse(a.Groups[1].Value), type: a.Groups[2].Value, id: int.Parse(a.Groups[3].Value))))
            {
                // Type "5" entries are equipment, matched by both serial and id; any other type is
                // checked as a hotoke by id alone.
                if (drawn.type == "5") Assert.Contains(user.equip, a => a.serial_id == drawn.serial && a.equip_id == drawn.id);
                else Assert.Contains(user.hotoke, a => a.hotoke_id == drawn.id);
            }
            // The effect scene shows the single draw's result, then the top shows the gems left.
            Assert.Contains("> scene GachaEffect", output);
            // The first single draw's type picks the icon that must sit directly under the result
            // clone in the dump.
            Assert.Matches("10gacha_result\\(Clone\\)\\n +" + (draws[0][0].Groups[2].Value == "5" ? "_jintsuIcon" : "_hotokeIcon"), output);
            // The single costs 100 free gems and the ten draw 1000, so the free count goes 12100,
            // then 12000, then 11000.
            Assert.Contains("_freePoint [Text \"" + (Free - 100) + "\"]", output);
            Assert.Contains("_freePoint [Text \"" + (Free - 1100) + "\"]", output);
            Assert.Equal(Free - 1100, user.currency.Find(a => a.currency_id == 2).quantity);
            // Both draws are paid from free gems only; the paid count stays at 250.
            Assert.Equal(Paid, user.currency.Find(a => a.currency_id == 1).quantity);
            // total_count counts plays, not items: eleven items from two plays give 2.
            Assert.Equal(2, user.home.gacha.Single(a => a.gacha_id == 1400).total_count);
        }

        [Fact]
        public void TheTabsSecondGachaIsPagedToItsDetailOpenedAndDrawn()
        {
            using var harness = new Harness();
            // Tab 7 holds 1401 (paid gems only) and 1900 (ten draws for 1000 gems).
            var output = harness.Play(ToGacha + "tap 7; wait 10; tap _rightPageArrow; wait 60; tap _providingProportion; wait 10; "
                + "tap 7/content/_gachaColumn(Clone)/ONE_PLAY#2; wait 300; scene", debugBuild: true);
            Assert.Contains("gachadetail?gacha_id=1900", output);
            Assert.Contains("> scene GachaEffect", output);
            var user = harness.Server.State.FindUser("100000");
            // One ten draw of 1900 counts one play and takes 1000 free gems.
            Assert.Equal(1, user.home.gacha.Single(a => a.gacha_id == 1900).total_count);
            Assert.Equal(Free - 1000, user.currency.Find(a => a.currency_id == 2).quantity);
        }

        [Fact]
        public void TheDetailIsOfTheShownGachaWhenAnEarlierOneOfTheTabIsUsedUp()
        {
            // The masters with 1900 (one draw in all) before 1401 in tab 7: once drawn it gets no column.
            using var harness = Harness.WithMasters(master =>
            {
                // Moves 1900 to index 1 so that it comes before 1401 in tab 7's order.
                var gachas = master["Gacha"].AsArray();
                var usedUp = gachas.Single(a => (int)a["gacha_id"] == 1900);
                gachas.Remove(usedUp);
                gachas.Insert(1, usedUp);
            });
            var output = harness.Play(ToGacha + "tap 7; wait 10; tap 7/content/_gachaColumn(Clone)/ONE_PLAY; wait 300; tap returnButton; wait 300; scene; "
                + "tap 7; wait 10; tap _providingProportion; wait 10", debugBuild: true);
            // The single draw of 1900 happened, so it now has no draws left.
            Assert.Equal(1, harness.Server.State.FindUser("100000").home.gacha.Single(a => a.gacha_id == 1900).total_count);
            Assert.Contains("> scene GachaTop", output);
            // Only output after the last return to the top is checked, so detail requests opened
            // earlier don't count.
            var detail = output.Substring(output.LastIndexOf("> scene GachaTop"));
            Assert.Contains("gachadetail?gacha_id=1401", detail);
            Assert.DoesNotContain("gachadetail?gacha_id=1900", detail);
        }

        [Fact]
        public void AButtonPricedInTicketsShowsTheTicketIcon()
        {
            // The masters with 1401's single draw priced in common tickets (bill 23), which the user has none of.
            using var harness = Harness.WithMasters(master =>
            {
                var payment = master["GachaPayment"].AsArray().Single(a => (int)a["payment_id"] == 1402);
                // Object type 2 with object id 23 turns the price into common tickets, of which
                // the seed user holds none.
                payment["object_type"] = 2;
                payment["object_id"] = 23;
            });
            var output = harness.Play(ToGacha + "tap 7; wait 10; dump", debugBuild: true);
            // The button is disabled because the user lacks the tickets, and the ticket icon
            // follows it directly in the dump.
            Assert.Matches("ONE_PLAY \\[Button disabled\\] \\[Text \"300\"\\]\\n +_ticketIcon\\n", output);
        }

        [Fact]
        public void ADrawWithoutEnoughCurrencyShowsTheDialogToTheShopAndDrawsNothing()
        {
            using var harness = new Harness();
            // The paid-only gacha costs 300 paid gems; the user has 250 (and many free ones).
            var output = harness.Play(ToGacha + "tap 7; wait 10; tap 7/content/_gachaColumn(Clone)/ONE_PLAY; wait 60; scene; dump; tap yesButton; wait 120; scene", debugBuild: true);
            Assert.Contains("> scene GachaTop", output);
            Assert.Contains("NoPaymentPopUp(Clone)", output);
            Assert.Contains("> scene Shop", output);
            // The shortfall is caught before any play request is sent.
            Assert.DoesNotContain("RequestGachaPlay", output);
            var user = harness.Server.State.FindUser("100000");
            Assert.Equal(Paid, user.currency.Find(a => a.currency_id == 1).quantity);
            Assert.Equal(Free, user.currency.Find(a => a.currency_id == 2).quantity);
            // No play is recorded for any gacha.
            Assert.Empty(user.home.gacha);
        }
    }
}
