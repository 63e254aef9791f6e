/*
 * These xUnit tests cover the digital ordering engine: cart modifier rules and merging, prices
 * with free modifiers, totals with tip, tax and delivery fee, points gifts, and working-hours
 * logic. Setup resets the test app and installs a new DOEngine on Engine.Instance. That engine has
 * one process with outlet 5 (tax 10, tip 15) and district 8 (10% plus 2 fee, free from 100), three
 * modifiers priced 1, 2 and 3 in a Sauces group allowing 1 to 2 choices, a pizza at 10 and water
 * at 2.5. Every test that uses the engine calls Setup first, because all fields are replaced
 * there. PizzaWith builds pizzas through the group's own selection rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackendLibrary.Backend.EngineFolder;
using TorriDor;
using TorriDor.Modules.DigitalOrdering;
using TorriDor.Modules.DigitalOrdering.Tasks;
using TorriDor.Utils;
using Xunit;

namespace LorsaTra.Tests
{
    /// <summary>Digital ordering: the cart (modifier rules, merging), prices with modifiers, totals, and working hours.</summary>
    public class DigitalOrderingTests : AppTest
    {
        DOEngine _do;
        DOOutlet _outlet;
        DODistrict _district;
        DOGroupModifier _sauces;
        DOModifier _m1, _m2, _m3;
        DOMenuPosition _pizza, _water;

        /// <summary>
        /// freeType decides how the pizza's Sauces setting discounts modifiers: by quantity
        /// (FreeQuantity 1, the cheapest one) or by price (FreePrice 4). delivery switches both the
        /// process type and the kind of order created.
        /// </summary>
        void Setup(bool delivery = false, DOGroupModifierSetting.FreeTypes freeType = DOGroupModifierSetting.FreeTypes.Quantity)
        {
            TestApp.Reset();
            _do = new DOEngine();
            Engine.Instance.DOEngine = _do;
            _outlet = new DOOutlet(7) { Id = 5, Tax = 10, DefaultTip = 15, IsAvailable = true };
            _district = new DODistrict(7) { Id = 8, Tax = 10, FeePercent = 10, FeeFix = 2, MinimalOrderSumForZeroFee = 100 };
            var process = new DOProcess { Id = 1, Type = delivery ? DOProcess.Types.Delivery : DOProcess.Types.TakeOut };
            process.Outlets.Add(_outlet);
            process.Districts.Add(_district);
            _do.Processes.Add(process);
            _m1 = new DOModifier { Id = 201, Title = "Ketchup", Price = 1 };
            _m2 = new DOModifier { Id = 202, Title = "Cheese", Price = 2 };
            _m3 = new DOModifier { Id = 203, Title = "Bacon", Price = 3 };
            _do.Modifiers.AddRange(new[] { _m1, _m2, _m3 });
            _sauces = new DOGroupModifier { Id = 100, Title = "Sauces", MinModifiersCount = 1, MaxModifiersCount = 2, ModifierIds = new List<int> { 201, 202, 203 } };
            _do.GroupModifiers.Add(_sauces);
            _pizza = new DOMenuPosition { Id = 300, Title = "Pizza", Price = 10 };
            _pizza.GroupModifiersSettings.Add(new DOGroupModifierSetting { Id = 100, FreeType = freeType, FreeQuantity = 1, FreePrice = 4 });
            _water = new DOMenuPosition { Id = 301, Title = "Water", Price = 2.5m };
            _do.MenuPositions.AddRange(new DOPosition[] { _pizza, _water });
            // A delivery order is built with an address and district 8, and a takeout order with
            // outlet 5.
            _do.CurrentOrder = delivery ? new DOOrder(1, new Place { Address = "Main st" }, 8) : new DOOrder(1, 5);
        }

        DOCartPosition PizzaWith(params DOModifier[] modifiers)
        {
            var item = new DOCartPosition(_pizza);
            // Each selection is asserted, so a pizza the group rules refuse fails the test here.
            foreach (var modifier in modifiers) Assert.True(item.SelectModifier(_sauces, modifier));
            return item;
        }

        /// <summary>
        /// Sauces has a minimum of 1, so a bare pizza is refused. The out parameter names the group
        /// to show, a popup is raised and the cart stays empty.
        /// </summary>
        [Fact]
        public void RequiredModifierGroupMustBeFilledBeforeAdding()
        {
            Setup();
            Assert.False(_do.AddCartItem(new DOCartPosition(_pizza), out var groupToShow));
            Assert.Same(_sauces, groupToShow);
            Assert.True(TestApp.Frontend.Called("ShowPopup"));
            Assert.Empty(_do.CurrentOrder.Entities);
        }

        [Fact]
        public void ModifierSelectionKeepsWithinMinAndMax()
        {
            // Trace: with m1 and m2 the group is at its maximum of 2. Removing m1 leaves m2, which
            // cannot be removed because of the minimum of 1. The radio selection then replaces m2
            // with m3.
            Setup();
            var item = PizzaWith(_m1, _m2);
            Assert.False(item.SelectModifier(_sauces, _m3)); // max 2
            Assert.Equal(2, item.GetModifiersCountInModifiersGroup(100));
            Assert.True(item.DeselectModifier(_sauces, _m1));
            Assert.False(item.DeselectModifier(_sauces, _m2)); // min 1
            Assert.Equal(new[] { _m2 }, item.Modifiers[100]);
            Assert.True(item.SelectModifierRadio(_sauces, _m3));
            Assert.Equal(new[] { _m3 }, item.Modifiers[100]);
        }

        [Fact]
        public void SamePlainPositionMergesButPositionsWithModifiersStaySeparate()
        {
            // The two waters merge into one entry with Count 2. The pizzas carry different
            // modifiers and stay separate, giving 3 entries while CartCount sums to 4.
            Setup();
            Assert.True(_do.AddCartItem(new DOCartPosition(_water)));
            Assert.True(_do.AddCartItem(new DOCartPosition(_water)));
            Assert.True(_do.AddCartItem(PizzaWith(_m1)));
            Assert.True(_do.AddCartItem(PizzaWith(_m2)));
            Assert.Equal(3, _do.CurrentOrder.Entities.Count);
            Assert.Equal(4, _do.CurrentOrder.CartCount);
            Assert.Equal(2, _do.CurrentOrder.Entities.First(e => e.Id == 301).Count);
        }

        [Theory]
        [InlineData(DOGroupModifierSetting.FreeTypes.Quantity, 26)] // the cheapest one (2) free: (10 + 3) * 2
        [InlineData(DOGroupModifierSetting.FreeTypes.Price, 22)]    // 4 of the modifiers' price free: (10 + 5 - 4) * 2
        public void PriceCountsModifiersLessTheFreeOnes(DOGroupModifierSetting.FreeTypes freeType, decimal total)
        {
            Setup(freeType: freeType);
            var item = PizzaWith(_m3, _m2);
            item.Count = 2;
            Assert.Equal(total, item.GetTotalPrice());
        }

        [Fact]
        public void TakeoutTotalAddsTipAndTax()
        {
            // Tip and tax are both taken from the 18 subtotal. 15% gives 2.7 and 10% gives 1.8, so
            // the total is 22.5, and takeout adds no delivery fee.
            Setup();
            _do.AddCartItem(PizzaWith(_m2, _m3)); // 13
            _do.AddCartItem(new DOCartPosition(_water) { Count = 2 }); // 5
            var order = _do.CurrentOrder;
            Assert.Equal(15, order.SelectedTipPercent);
            Assert.Equal(18m, order.GetSubtotal());
            Assert.Equal(0m, order.GetDeliveryFee());
            Assert.Equal(1.8m, order.GetTax());
            Assert.Equal(18m + 2.7m + 1.8m, order.GetTotal(15));
        }

        [Fact]
        public void DeliveryFeeFallsAwayFromTheMinimalSum()
        {
            // The fee is 10% of the subtotal plus a fixed 2: for 50 that is 7. The total is 50 + 7
            // fee + 5 tax.
            Setup(delivery: true);
            var order = _do.CurrentOrder;
            _do.AddCartItem(new DOCartPosition(_water) { Count = 20 }); // 50
            Assert.Equal(50m * 10 / 100 + 2, order.GetDeliveryFee());
            Assert.Equal(50m + 7m + 5m, order.GetTotal(0));
            // The second add merges into the same water entry: 40 waters make 100. That reaches
            // MinimalOrderSumForZeroFee exactly, so the fee drops to 0.
            _do.AddCartItem(new DOCartPosition(_water) { Count = 20 }); // 100
            Assert.Equal(0m, order.GetDeliveryFee());
        }

        [Fact]
        public void ClosedZoneRefusesOrdersUnlessItTakesThemWhileClosed()
        {
            Setup();
            var otherDay = LpDateTime.PartnerNow.AddDays(3).DayOfWeek;
            // The outlet works only on the weekday three days ahead, written as an upper-case name
            // such as "MONDAY", so it is closed today and the add is refused until
            // EnableOrderWhileNotWorking is set.
            _outlet.WorkingDays = new List<WorkingDay> { new WorkingDay { DayStr = otherDay.ToString().ToUpperInvariant(), Intervals = { new WorkingDayInterval { FromStr = "10:00", Duration = 60 } } } };
            Assert.False(_do.AddCartItem(new DOCartPosition(_water)));
            Assert.Empty(_do.CurrentOrder.Entities);
            _outlet.EnableOrderWhileNotWorking = true;
            Assert.True(_do.AddCartItem(new DOCartPosition(_water)));
        }
        [Fact]
        public void GiftForPointsGoesInTheCartOnlyWhileThePointsLast()
        {
            Setup();
            var model = Engine.Instance.Model;
            // There are 150 points and the gift costs 100, so one gift fits and a second would
            // need 200. Gift 11 is linked to position 301 (water), and the water is put in the
            // cart before the gift.
            model.SetPointsAmount(150);
            var present = new BackendLibrary.Backend.ModelFolder.Cards.Coupons.Present(11, 1, "Free water", "", "", 1,
                new BackendLibrary.Backend.ModelFolder.Cards.ValidationInformation(601, 900, 7), 100, 1, 0, false, "", "", "", "p", false, -1, true)
                { DigitalOrderingLinkedItems = new List<int> { 301 } };
            model.AddCardToShown(present);
            _do.AddCartItem(new DOCartPosition(_water));

            Assert.True(_do.AddCartItem(new DOCartPosition(new DOGiftPosition(present))));
            Assert.False(_do.AddCartItem(new DOCartPosition(new DOGiftPosition(present)))); // 50 points left
            Assert.True(TestApp.Frontend.Called("ShowPopup"));
            Assert.Equal(100m, _do.CurrentOrder.GetPointsSummary());
            Assert.Equal(2.5m, _do.CurrentOrder.GetSubtotal()); // the gift costs no money
        }

        [Fact]
        public void AsapAfterClosingIsTheNextWorkingDaysOpeningPlusTheExecutionTime()
        {
            Setup();
            // The outlet works Monday 10:00–12:00 and Thursday 14:00–18:00, with an execution time
            // of 15 minutes.
            _outlet.DefaultExecutionTime = 15;
            _outlet.WorkingDays = new List<WorkingDay>
            {
                new WorkingDay { DayStr = "MONDAY", Intervals = { new WorkingDayInterval { FromStr = "10:00", Duration = 120 } } },
                new WorkingDay { DayStr = "THURSDAY", Intervals = { new WorkingDayInterval { FromStr = "14:00", Duration = 240 } } },
            };
            var mondayEvening = new DateTime(2026, 12, 7, 20, 0, 0);
            // Setting the client-server difference moves PartnerNow to the Monday at 20:00, after
            // closing. ASAP is then the Thursday opening at 14:00 plus 15 minutes, that is 14:15.
            Engine.Instance.Model.TimeDiffClientServer = (long)(mondayEvening - LpDateTime.PartnerNow).TotalMilliseconds;
            Assert.Equal(new DateTime(2026, 12, 10, 14, 15, 0), _do.CurrentOrder.AsapTime);
        }

        [Fact]
        public void LocalTimeKeepsTheDaylightSavingOffset()
        {
            // Of the two zones, the test picks the one now in daylight saving time; First throws
            // if neither is. The default time zone is changed only for the check and restored in
            // finally.
            var zone = new[] { "Europe/Berlin", "Australia/Sydney" }.Select(TimeZoneInfo.FindSystemTimeZoneById).First(z => z.IsDaylightSavingTime(DateTime.UtcNow));
            var deviceZone = Java.Util.TimeZone.Default;
            Java.Util.TimeZone.Default = Java.Util.TimeZone.GetTimeZone(zone.Id);
            try
            {
                // LpDateTime.Now must match the zone's converted UTC time within one minute, so a
                // missing DST offset, usually an hour, would fail.
                Assert.InRange((LpDateTime.Now - TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, zone)).TotalMinutes, -1, 1);
            }
            finally { Java.Util.TimeZone.Default = deviceZone; }
        }

        /// <summary>
        /// The Monday interval runs from 22:00 for 240 minutes, until 02:00 Tuesday. Orders open 15
        /// minutes after opening, at 22:15, and stop 30 minutes before closing, at 01:30. Null from
        /// GetTimeToClose maps to -1. At 01:20 Tuesday there are 10 minutes left to 01:30.
        /// </summary>
        [Theory]
        [InlineData(0, "22:10", -1)]   // before the delay after opening
        [InlineData(0, "22:20", 190)]  // open: till 01:30 (02:00 less the stop before closing)
        [InlineData(1, "01:20", 10)]   // yesterday's interval goes on after midnight
        [InlineData(1, "01:40", -1)]   // no more orders before closing
        [InlineData(1, "22:20", -1)]   // the next day has no hours
        public void WorkingHoursDecideWhenOrdersAreTaken(int dayOffset, string time, int minutesToClose)
        {
            var zone = new DOOutlet(7) { DelayAfterOpening = 15, StopBeforeClosing = 30 };
            zone.WorkingDays = new List<WorkingDay> { new WorkingDay { DayStr = "MONDAY", Intervals = { new WorkingDayInterval { FromStr = "22:00", Duration = 240 } } } };
            var monday = new DateTime(2026, 12, 7);
            var now = monday.AddDays(dayOffset) + TimeSpan.Parse(time);
            var left = zone.GetTimeToClose(now);
            Assert.Equal(minutesToClose, left.HasValue ? (int)left.Value.TotalMinutes : -1);
        }
    }
}
