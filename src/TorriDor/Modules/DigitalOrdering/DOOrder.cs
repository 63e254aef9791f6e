/*
 * Models one digital-ordering cart for a single process and serves it to checkout and payment.
 * Positions are added and removed in Entities, and every money figure (subtotal, delivery fee,
 * tax, tip, total) is recomputed from them on each call rather than cached. The outlet or delivery
 * district that supplies the rules is resolved again on every use of CurrentZone from ProcessId
 * and the engine's process list. Pay validates the cart, fixes the date and then the time (in that
 * order, since the pickup time check reads OrderDate), submits any attached form and hands off to
 * PaymentModule. The IObjectForPayment members then run checkout before payment and order
 * reconciliation after it.
 */
using BackendLibrary;
using BackendLibrary.Backend;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.FormProxy;
using BackendLibrary.Frontend;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils;
using TorriDor.Modules.DigitalOrdering.Tasks;
using TorriDor.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Utils.i18n;
using System.Threading.Tasks;

namespace TorriDor.Modules.DigitalOrdering
{
    /// <summary>
    /// With data contract serialization only the [DataMember] properties are written, so OrderDate,
    /// OrderTimeFrom, OrderTimeTo, Address2, CheckoutStructure and _asapTime do not survive a round
    /// trip.
    /// </summary>
    [DataContract]
    [Serializable]
    public class DOOrder : IObjectForPayment
    {
        /// <summary>
        /// Pickup orders start as Asap and delivery orders start as Custom. With Asap, SetTime
        /// ignores the chosen time and uses AsapTime.
        /// </summary>
        public enum CompleteOrderTypes
        {
            Asap,
            Custom
        }

        private const int UserInputDelayTimeMinutes = 3;

        [DataMember]
        public int OrderId { get; set; }

        [DataMember]
        public long Version { get; set; } = 0;

        [DataMember]
        public List<DOCartPosition> Entities { get; set; }

        [DataMember]
        public int ProcessId { get; set; }

        [DataMember]
        public int SelectedTipPercent { get; set; }

        [DataMember]
        public int OutletId { get; set; }

        [DataMember]
        public int SelectedRegionId { get; set; }

        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public string AddressZipCode { get; set; }

        [DataMember]
        public string StatusString { get; set; }

        /// <summary>
        /// Milliseconds from LpDateTime.DateTimeTotalMillis. It is refreshed by both constructors,
        /// AddCartEntity and RemoveCartEntity, and IsAvailable measures the order's age from it.
        /// </summary>
        [DataMember]
        public long LastChangeTimestamp { get; set; }

        [DataMember]
        public CompleteOrderTypes CompleteOrderType { get; set; }

        [DataMember]
        public Form Form { get; set; }

        /// <summary>
        /// Stays 0 until SendFormIfNeeded stores the FilledFormId returned by a successful form
        /// submission.
        /// </summary>
        [DataMember]
        public long FilledFormToken { get; set; } = 0;

        [DataMember]
        public string DeliveryServicePhoneToCall { get; set; }

        [DataMember]
        public string DeliveryServicePhoneToShow { get; set; }


        /// <summary>
        /// Resolved on every access. Delivery and catering orders use the district matching
        /// SelectedRegionId, and other types use the outlet matching OutletId. A missing id gives
        /// null. Any exception during the lookup falls back to the first outlet of the process.
        /// </summary>
        public BaseDOZone CurrentZone
        {
            get
            {
                try
                {
                    if (IsDelivery())
                    {
                        return Process.Districts.FirstOrDefault(arg => arg.Id == SelectedRegionId);
                    }

                    return Process.Outlets.FirstOrDefault(arg => arg.Id == OutletId);
                }
                catch (Exception)
                {
                    return Process.Outlets[0];
                }
            }
        }

        /// <summary>
        /// Pickup constructor. ProcessId and OutletId must be assigned before CurrentZone is read,
        /// because the zone and its DefaultTip are resolved from them. Address becomes the outlet
        /// name and address on two lines. If the zone is not a DOOutlet, both parts are empty and
        /// only the line break remains.
        /// </summary>
        public DOOrder(int processId, int outletId)
        {
            ProcessId = processId;
            OutletId = outletId;

            DOOutlet currentZone = CurrentZone as DOOutlet;
            Address = currentZone?.Name + "\n" + currentZone?.Address;

            LastChangeTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);

            Entities = new List<DOCartPosition>();
            CompleteOrderType = CompleteOrderTypes.Asap;
            SelectedTipPercent = CurrentZone.DefaultTip;
        }

        /// <summary>
        /// Delivery constructor. The address comes from the place, and SelectedRegionId must be set
        /// before CurrentZone is read for the default tip.
        /// </summary>
        public DOOrder(int processId, Place place, int regionId)
        {
            ProcessId = processId;
            Address = place.Address;
            AddressZipCode = place.Zip;
            SelectedRegionId = regionId;

            LastChangeTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);

            Entities = new List<DOCartPosition>();
            CompleteOrderType = CompleteOrderTypes.Custom;
            SelectedTipPercent = CurrentZone.DefaultTip;
        }

        /// <summary>
        /// Looked up on each access in the engine's process list. It is null when ProcessId is no
        /// longer listed, and most members here dereference it.
        /// </summary>
        public DOProcess Process
        {
            get
            {
                return LpBackend.Instance.DOEngine.Processes.FirstOrDefault(process => process.Id == ProcessId);
            }
        }

        /// <summary>
        /// Sorts Entities itself in place by AddTimestamp, oldest first, and returns that same list
        /// instance rather than a copy.
        /// </summary>
        public List<DOCartPosition> GetCartItemsList()
        {
            Entities.Sort(PriorityComparatorCartItems);
            return Entities;
        }

        /// <summary>
        /// Adds up the quantities, not the positions: two positions with Count 2 and 3 give 5.
        /// Reading it also re-sorts Entities.
        /// </summary>
        public int CartCount
        {
            get
            {
                return GetCartItemsList().Sum(entity => entity.Count);
            }
        }

        /// <summary>
        /// Orders positions by ascending AddTimestamp. List.Sort is not stable, so positions with
        /// equal timestamps may swap places between sorts.
        /// </summary>
        private static int PriorityComparatorCartItems(DOCartPosition first, DOCartPosition second)
        {
            if (first.AddTimestamp != second.AddTimestamp)
            {
                if (first.AddTimestamp < second.AddTimestamp) return -1;
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Builds the cart total label. Menu positions only give the formatted money amount, for
        /// example "$12.00". Gift positions only give the raw points sum. Both give "$12.00  +
        /// 30". An empty cart gives the formatted money amount, which is zero. needToShowPointsSym
        /// is true exactly when at least one gift position is present.
        /// </summary>
        public string GetFormattedSummary(out bool needToShowPointsSym)
        {
            decimal moneySummary = GetMoneySummary();
            decimal pointsSummary = GetPointsSummary();

            string menuItemsSummary = "";
            needToShowPointsSym = false;

            if (Entities.Where(arg => arg.Position is DOMenuPosition).Count() > 0)
            {
                menuItemsSummary += PaymentModule.FormatAmount(moneySummary);

                if (Entities.Where(arg => arg.Position is DOGiftPosition).Count() > 0)
                {
                    menuItemsSummary += "  +  ";
                }
            }

            if (Entities.Where(arg => arg.Position is DOGiftPosition).Count() > 0)
            {
                menuItemsSummary += pointsSummary;
                needToShowPointsSym = true;
            }
            if (Entities.Where(arg => arg.Position is DOGiftPosition).Count() <= 0 &&
            Entities.Where(arg => arg.Position is DOMenuPosition).Count() <= 0)
            {
                menuItemsSummary = PaymentModule.FormatAmount(moneySummary);
            }

            return menuItemsSummary;
        }

        /// <summary>
        /// Passes the call on to the zone and drops the header it returns. Keys are display strings
        /// and values are the dates they stand for.
        /// </summary>
        public Dictionary<string, DateTime> GetDateControlValues()
        {
            string header;
            return CurrentZone.GetDateControlValues(out header);
        }

        /// <summary>
        /// The index is that of the last date exactly equal to OrderDate, time component included.
        /// It stays 0 when nothing matches.
        /// </summary>
        public Dictionary<string, DateTime> GetDateControlValues(out int selectedDateIndex)
        {
            selectedDateIndex = 0;

            string header;
            var dates = CurrentZone.GetDateControlValues(out header);
            for (int i = 0; i < dates.Count; i++)
            {
                if (dates.ElementAt(i).Value == OrderDate)
                {
                    selectedDateIndex = i;
                }
            }
            return dates;
        }

        public TimeSpan GetDeliveryTimeMin(string datePickerValue)
        {
            return CurrentZone.GetDeliveryTimeMin(datePickerValue);
        }

        /// <summary>
        /// datePickerValue must be one of the date keys: a value that is not found turns into a
        /// null key and the dictionary indexer throws. The closing time comes from the working day
        /// with the same weekday as the chosen date, so that weekday must have a working-day entry.
        /// </summary>
        public TimeSpan GetDeliveryTimeMax(string datePickerValue)
        {
            var dates = GetDateControlValues();

            var selectedDay = dates.Keys.ToList().FirstOrDefault(arg => arg == datePickerValue);

            DateTime selectedDate = dates[selectedDay];
            var wd = CurrentZone.WorkingDays.FirstOrDefault(arg => arg.Day == selectedDate.DayOfWeek);

            return wd.To(CurrentZone);
        }

        /// <summary>
        /// Pickup orders get no slots. For delivery, the day's opening and closing times are
        /// widened by DelayAfterOpening and StopBeforeClosing, adjusted by one picker interval when
        /// the interval does not exceed them. The span is then cut into interval-long "from - to"
        /// labels.
        /// </summary>
        public List<string> GetTimeControlValues(string datePickerValue, out int selectedTime)
        {
            selectedTime = 0;

            if (!IsDelivery()) return new List<string>();

            var dates = GetDateControlValues();

            var selectedDay = dates.Keys.ToList().FirstOrDefault(arg => arg == datePickerValue);

            DateTime selectedDate = dates[selectedDay];
            var workingDay = CurrentZone.WorkingDays.FirstOrDefault(arg => arg.Day == selectedDate.DayOfWeek);

            TimeSpan workDayStart = workingDay.From(CurrentZone);
            // Example: opening 10:00, delay 30, interval 60 gives 9:30. With an interval of 15
            // instead, it gives 10:00 - 30 + 15 = 9:45.
            if (CurrentZone.TimePickerInterval > CurrentZone.DelayAfterOpening)
            {
                workDayStart = workDayStart.Subtract(TimeSpan.FromMinutes(CurrentZone.DelayAfterOpening));
            }
            else
            {
                workDayStart = workDayStart.Subtract(TimeSpan.FromMinutes(CurrentZone.DelayAfterOpening)).Add(TimeSpan.FromMinutes(CurrentZone.TimePickerInterval));
            }

            TimeSpan workDayEnd = workingDay.To(CurrentZone);
            // Example: closing 22:00, stop 30, interval 60 gives 22:30. With an interval of 15
            // instead, it gives 22:00 + 30 - 15 = 22:15.
            if (CurrentZone.TimePickerInterval > CurrentZone.StopBeforeClosing)
            {
                workDayEnd = workDayEnd.Add(TimeSpan.FromMinutes(CurrentZone.StopBeforeClosing));
            }
            else
            {
                workDayEnd = workDayEnd.Add(TimeSpan.FromMinutes(CurrentZone.StopBeforeClosing)).Subtract(TimeSpan.FromMinutes(CurrentZone.TimePickerInterval));
            }

            // The minimum delivery time is read from the engine's current order, not from this
            // instance.
            TimeSpan selectedMin = LpBackend.Instance.DOEngine.CurrentOrder.GetDeliveryTimeMin(datePickerValue);
            TimeSpan selectedMax = LpBackend.Instance.DOEngine.CurrentOrder.GetDeliveryTimeMax(datePickerValue);

            var result = new List<string>();
            // The division is truncated. From 9:30 to 22:30 with a 60-minute interval, 780 / 60
            // gives 13 candidate slots. Skipped slots still use up steps.
            var steps = (int)((workDayEnd.Subtract(workDayStart).TotalMinutes) / CurrentZone.TimePickerInterval);

            var curTimeSpan = workDayStart;

            for (int i = 0; i < steps; i++)
            {
                var nextTime = curTimeSpan;
                var nextSpan = nextTime.Add(TimeSpan.FromMinutes(CurrentZone.TimePickerInterval));

                // Slots that start more than one interval before the minimum are skipped. With a
                // minimum of 12:10 and a 60-minute interval, 9:30 and 10:30 are dropped, and 11:30
                // is kept as "11:30 - 12:30".
                if (curTimeSpan < selectedMin)
                {
                    if (selectedMin.Subtract(curTimeSpan).TotalMinutes > CurrentZone.TimePickerInterval)
                    {
                        curTimeSpan = nextSpan;
                        continue;
                    }
                }
                var nextTimeStr = LpDateTime.TimeToStringCurrentFormat(curTimeSpan) + " - " + LpDateTime.TimeToStringCurrentFormat(nextSpan);
                result.Add(nextTimeStr);

                // Marks the last slot whose start and end both enclose the stored
                // OrderTimeFrom/OrderTimeTo times of day. It only applies when both have been set.
                if (OrderTimeFrom != default(DateTime) && OrderTimeTo != default(DateTime) && OrderTimeFrom.TimeOfDay >= curTimeSpan && OrderTimeTo.TimeOfDay <= nextSpan)
                {
                    selectedTime = result.Count - 1;
                }

                curTimeSpan = nextSpan;
            }

            return result;
        }

        /// <summary>
        /// Clears the positions without touching LastChangeTimestamp or the cache.
        /// </summary>
        internal void SetEmpty()
        {
            Entities.Clear();
        }

        /// <summary>
        /// Positions are never merged, so adding the same item twice lists it twice. Unlike
        /// removal, adding does not call DOCache.SaveMenu.
        /// </summary>
        public void AddCartEntity(DOCartPosition item)
        {
            Entities.Add(item);
            LastChangeTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);
        }

        /// <summary>
        /// List.Remove drops only the first equal occurrence. The cart is then persisted through
        /// DOCache.SaveMenu.
        /// </summary>
        public void RemoveCartEntity(DOCartPosition item)
        {
            Entities.Remove(item);
            LastChangeTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);

            DOCache.SaveMenu();
        }

        /// <summary>
        /// Money subtotal over menu positions only, before any discount. Gift positions are counted
        /// separately.
        /// </summary>
        public decimal GetMoneySummary()
        {
            return Entities.Where(arg => arg.Position is DOMenuPosition).OfType<DOCartPosition>().Sum(entity => entity.GetTotalPrice());
        }

        /// <summary>
        /// Sums every gift position, including a discount gift found by GetDiscountPosition. Pay
        /// checks this value against the user's points, and ExecuteTasksAfterPayment deducts it.
        /// </summary>
        public decimal GetPointsSummary()
        {
            return Entities.Where(arg => arg.Position is DOGiftPosition).OfType<DOCartPosition>().Sum(entity => entity.GetTotalPrice());
        }

        /// <summary>
        /// Overwritten on every read of AsapTime. ResetAsapTime puts it back to default(DateTime).
        /// </summary>
        public DateTime _asapTime;

        public void ResetAsapTime()
        {
            _asapTime = new DateTime();
        }

        /// <summary>
        /// Recomputed on each read from the partner's current time. If today has no working-day
        /// entry, the clock jumps to midnight of the next working day. The lead time comes from
        /// GetEarlyOrCurrentExecutionTime, plus a further 3 minutes. Example: opening 10:00,
        /// closing 22:00, lead 20. At 9:00 the result is 10:20. At 15:00 it is 15:23. At 21:50,
        /// 22:00 is earlier than 22:13, so the result is 10:20 on the next working day.
        /// </summary>
        public DateTime AsapTime
        {
            get
            {
                DateTime now = LpDateTime.PartnerNow;

                // This default is kept only when no working day matches. In that case the delivery
                // picker interval is not added either.
                int latestOderTime = CurrentZone.DefaultExecutionTime;

                if (CurrentZone.WorkingDays.FirstOrDefault(arg => arg.Day == now.DayOfWeek) == null)
                {
                    now = GetNearestDayFromSelectedDay(now);
                }

                foreach (var item in CurrentZone.WorkingDays)
                {
                    if (item.Day == now.DayOfWeek)
                    {
                        var t = GetEarlyOrCurrentExecutionTime(item.PeakIntervals, now);
                        latestOderTime = t != null ? (int)t : latestOderTime;
                        DateTime today = new DateTime(now.Year, now.Month, now.Day);
                        if (item.From(CurrentZone) > now.TimeOfDay + TimeSpan.FromMinutes(latestOderTime + 3))
                        {
                            _asapTime = today.AddHours(item.From(CurrentZone).Hours).AddMinutes(item.From(CurrentZone).Minutes + latestOderTime);
                            return _asapTime;
                        }
                        else if (item.To(CurrentZone) < TimeSpan.FromMinutes(latestOderTime + 3) + now.TimeOfDay)
                        {
                            var tomorrow = GetNearestDayFromSelectedDay(today);
                            var nextItem = CurrentZone.WorkingDays.FirstOrDefault(arg => arg.Day == tomorrow.DayOfWeek);
                            _asapTime = tomorrow.AddHours(nextItem.From(CurrentZone).Hours).AddMinutes(nextItem.From(CurrentZone).Minutes + latestOderTime);
                            return _asapTime;
                        }

                        break;
                    }
                }

                // Taken when the current time plus lead falls within opening hours. It is also
                // taken when the zone has no working day for the computed date.
                DateTime todayTime = now.AddMinutes(latestOderTime + 3);
                _asapTime = todayTime;
                return todayTime;
            }
        }

        /// <summary>
        /// Scans the seven following weekdays and returns midnight of the first one with a
        /// working-day entry. The selected day's own weekday is reached only on the seventh step, a
        /// week later. Example: Saturday 14:00 with Monday to Friday hours gives Monday 00:00. If
        /// no weekday matches, the input is returned unchanged with its time.
        /// </summary>
        private DateTime GetNearestDayFromSelectedDay(DateTime selected)
        {
            int day = (int)selected.DayOfWeek;
            int nextDay = selected.Day;

            for (int i = 0; i < 7; i++)
            {
                day = ++day % 7;
                nextDay++;

                if (CurrentZone.WorkingDays.FirstOrDefault(arg => (int)arg.Day == day)?.Day != null)
                {
                    // nextDay - selected.Day is simply the number of steps taken, so the calendar
                    // day number passing the end of a month does not matter; AddDays handles the
                    // rollover.
                    int neededDays = nextDay - selected.Day;

                    selected = selected.AddDays(neededDays).Date;

                    break;
                }
            }

            return selected;
        }

        /// <summary>
        /// Uses the execution time of the first peak interval containing the time of day, with both
        /// ends inclusive, and falls back to the zone default otherwise. Delivery and catering add
        /// one picker interval. Example: default 20 with a 30-minute interval gives 50.
        /// </summary>
        public int? GetEarlyOrCurrentExecutionTime(IList<PeakInterval> peakIntervals, DateTime now)
        {
            int? execTime = null;

            foreach (var item in peakIntervals)
            {
                if (now.TimeOfDay >= item.From && now.TimeOfDay <= item.To)
                {
                    execTime = item.ExecutionTime;
                    break;
                }
            }

            var tempExecTime = execTime ?? CurrentZone.DefaultExecutionTime;

            if (IsDelivery())
            {
                tempExecTime = tempExecTime + CurrentZone.TimePickerInterval;
            }
            return tempExecTime;
        }

        /// <summary>
        /// Catering counts as delivery here, so it uses districts, delivery fees, time ranges and
        /// the Address2 check.
        /// </summary>
        public bool IsDelivery()
        {
            return Process.Type == DOProcess.Types.Delivery || Process.Type == DOProcess.Types.Catering;
        }

        /// <summary>
        /// Based on the undiscounted subtotal. Reaching the region's threshold makes the fee zero.
        /// Otherwise the fee is percent plus fixed part: subtotal 40, 10% and fixed 2 give 6. The
        /// region is looked up by SelectedRegionId and must exist.
        /// </summary>
        public decimal GetDeliveryFee()
        {
            if (!IsDelivery()) return 0;

            decimal subTotal = GetSubtotal();

            var currentRegion = Process.Districts.FirstOrDefault(arg => arg.Id == SelectedRegionId);
            if (subTotal >= currentRegion.MinimalOrderSumForZeroFee) return 0;
            return (subTotal * currentRegion.FeePercent / 100) + currentRegion.FeeFix;
        }

        /// <summary>
        /// Tax over menu positions only. There is no tax when the subtotal is zero, or when a taxed
        /// discount's Value exceeds the subtotal.
        /// </summary>
        public decimal GetTax()
        {
            decimal subTotal = GetSubtotal();
            if (subTotal == 0) return 0;

            Discount discount = GetCurrentDiscount();
            if (discount != null && discount.Taxed && subTotal < discount.Value)
            {
                return 0;
            }

            // Positions are grouped by effective rate: a position's own Tax, or the zone Tax when
            // it is 0. Each group is taxed and rounded to cents away from zero on its own, and the
            // rounded amounts are added.
            var onlyMenuPositions = Entities.OfType<DOCartPosition>().Where(arg => arg.Position is DOMenuPosition);

            List<List<DOCartPosition>> entitiesByTax = new List<List<DOCartPosition>>();
            List<decimal> currentTaxes = new List<decimal>();

            foreach (var item in onlyMenuPositions)
            {
                decimal itemTax = item.Position.Tax == 0 ? CurrentZone.Tax : item.Position.Tax;
                bool added = false;
                for (int i = 0; i < entitiesByTax.Count; i++)
                {
                    if (currentTaxes[i] == itemTax)
                    {
                        entitiesByTax[i].Add(item);
                        added = true;
                        break;
                    }
                }
                if (!added)
                {
                    entitiesByTax.Add(new List<DOCartPosition>() { item });
                    currentTaxes.Add(itemTax);
                }
            }

            decimal result = 0;

            for (int i = 0; i < entitiesByTax.Count; i++)
            {
                List<DOCartPosition> entities = entitiesByTax[i];
                decimal currentTax = currentTaxes[i];

                decimal entitiesSubTotal = 0;

                foreach (var item in entities)
                {
                    entitiesSubTotal += item.GetTotalPrice();
                }

                // For partner id 2289, a 9% group is computed as two parts at 2% and 7%, each
                // rounded separately. The sum can therefore differ from a single 9% rounding by a
                // cent.
                if (LpBackend.Instance.PartnerId == 2289 && currentTax == 9)
                {
                    currentTax = 2;
                    decimal tax;
                    if (discount == null || discount.Value == 0 || !discount.Taxed)
                    {
                        tax = entitiesSubTotal * currentTax / 100;
                    }
                    else
                    {
                        // A taxed discount is shared out by the group's share of the subtotal.
                        // Example: subtotal 100, a group of 60 at 8% and a discount Value of 10
                        // give k = 0.6 and a share of 6, so the tax is 54 × 8 / 100 = 4.32.
                        decimal k = entitiesSubTotal / subTotal;
                        decimal entitiesDiscountProportion = k * discount.Value;

                        tax = ((entitiesSubTotal - entitiesDiscountProportion) * currentTax / 100);
                    }
                    tax = Math.Round(tax, 2, MidpointRounding.AwayFromZero);
                    result += tax;

                    currentTax = 7;
                    if (discount == null || discount.Value == 0 || !discount.Taxed)
                    {
                        tax = entitiesSubTotal * currentTax / 100;
                    }
                    else
                    {
                        decimal k = entitiesSubTotal / subTotal;
                        decimal entitiesDiscountProportion = k * discount.Value;

                        tax = ((entitiesSubTotal - entitiesDiscountProportion) * currentTax / 100);
                    }
                    tax = Math.Round(tax, 2, MidpointRounding.AwayFromZero);
                    result += tax;
                }
                else
                {
                    decimal tax;
                    if (discount == null || discount.Value == 0 || !discount.Taxed)
                    {
                        tax = entitiesSubTotal * currentTax / 100;
                    }
                    else
                    {
                        decimal k = entitiesSubTotal / subTotal;
                        decimal entitiesDiscountProportion = k * discount.Value;

                        tax = ((entitiesSubTotal - entitiesDiscountProportion) * currentTax / 100);
                    }
                    tax = Math.Round(tax, 2, MidpointRounding.AwayFromZero);
                    result += tax;
                }
            }

            return result;
        }

        /// <summary>
        /// Same as the money summary, so gift positions and discounts are excluded.
        /// </summary>
        public decimal GetSubtotal()
        {
            return GetMoneySummary();
        }

        /// <summary>
        /// Unrounded percentage of the undiscounted subtotal: 15% of 40 gives 6.
        /// </summary>
        public decimal GetTip(int percent)
        {
            return GetSubtotal() * percent / 100;
        }

        /// <summary>
        /// Only the subtotal is reduced by the discount, floored at 0. Tip, fee and tax are still
        /// derived from the full subtotal. Example: subtotal 50, discount 10, 10% tip 5, fee 0, tax
        /// 3.20 give 48.20.
        /// </summary>
        public decimal GetTotal(int percent)
        {
            var discount = GetCurrentDiscount();

            decimal tip = GetTip(percent);
            decimal deliveryFee = GetDeliveryFee();
            decimal tax = GetTax();
            decimal subtotal = GetSubtotal();

            if (discount != null)
            {
                subtotal = Math.Max(subtotal - discount.CalculateDiscountForAmount(subtotal), 0);
            }

            return subtotal + tip + deliveryFee + tax;
        }

        public DateTime OrderDate { get; set; }

        public DateTime OrderTimeFrom { get; set; }

        public DateTime OrderTimeTo { get; set; }

        public string Address2 { get; set; }

        /// <summary>
        /// The ASAP label is used only when AsapTime falls on today's weekday. An ASAP time on a
        /// later day falls back to OrderDate with the stored times. Delivery shows a from–to range,
        /// pickup a single time.
        /// </summary>
        public string GetFormattedTimeValue()
        {
            if (CompleteOrderType == CompleteOrderTypes.Asap && AsapTime.DayOfWeek == LpDateTime.PartnerNow.DayOfWeek)
            {
                return I18N.ORDERING_TIME_ASAP(AsapTime);
            }
            string dateString = OrderDate.ToString("MMM d") + ", ";
            if (IsDelivery())
            {
                dateString += LpDateTime.TimeToStringCurrentFormat(OrderTimeFrom) + " - " + LpDateTime.TimeToStringCurrentFormat(OrderTimeTo);
            }
            else
            {
                dateString += LpDateTime.TimeToStringCurrentFormat(OrderTimeFrom);
            }

            return dateString;
        }

        /// <summary>
        /// A null date picks the first offered date. Any other value must be an existing key, or
        /// the dictionary lookup throws.
        /// </summary>
        public void SetDate(string date)
        {
            var header = "";
            var dates = CurrentZone.GetDateControlValues(out header);

            if (date != null)
            {
                OrderDate = dates[date];
            }
            else
            {
                OrderDate = dates.Values.ElementAt(0);
            }
        }

        /// <summary>
        /// Takes the text before the first '-', so "11:30 - 12:30" becomes "11:30", and parses it
        /// in the current time format. The success flag of SetTime is discarded.
        /// </summary>
        public void SetTime(string timeInterval)
        {
            var timeFromString = timeInterval.Split(new[] { '-' })[0].Trim(new[] { ' ' });
            var time = LpDateTime.TimeFromStringCurrentFormat(timeFromString);
            SetTime(time);
        }

        /// <summary>
        /// Asap orders, or a default time, use AsapTime. Delivery stores the slot from the time to
        /// one interval later and always succeeds, without a range check. Pickup checks the time
        /// against the working day of OrderDate, so SetDate must run first. Today the earliest
        /// allowed time is ASAP rather than opening. A rejected time shows a popup and returns
        /// false, and so does a day without hours. Pickup leaves OrderTimeTo unchanged.
        /// </summary>
        public bool SetTime(DateTime selectedTime)
        {
            var time = selectedTime;
            DateTime ASAPTime = AsapTime;
            if (CompleteOrderType == CompleteOrderTypes.Asap ||
                selectedTime == default(DateTime))
            {
                time = ASAPTime;
            }

            if (IsDelivery())
            {
                OrderTimeFrom = time;
                OrderTimeTo = time.AddMinutes(CurrentZone.TimePickerInterval);
                return true;
            }

            var wd = CurrentZone.WorkingDays.FirstOrDefault(arg => arg.Day == OrderDate.DayOfWeek);

            if (wd != null)
            {
                TimeSpan from;

                var to = wd.To(CurrentZone);

                if (wd.Day == LpDateTime.PartnerNow.DayOfWeek)
                {
                    from = ASAPTime.TimeOfDay;
                }
                else
                {
                    from = wd.From(CurrentZone);
                }

                if (time.TimeOfDay > to || time.TimeOfDay < from)
                {
                    LpBackend.Instance.Frontend.ShowPopup(I18N.DO_CANNOT_SELECT_DATE_TIME(from, to));
                    return false;
                }

                OrderTimeFrom = time;
                return true;
            }
            return false;
        }

        /// <summary>
        /// The time of day is placed on default(DateTime), so only the time part carries meaning.
        /// TimeSpan.Zero produces default(DateTime) and so is treated as ASAP.
        /// </summary>
        public bool SetTime(TimeSpan selectedTime)
        {
            DateTime date = new DateTime();

            date = date.Date;

            date = date.Add(selectedTime);

            return SetTime(date);
        }

        public List<PaymentMethod.Types> GetPaymentMethodsTypes()
        {
            return CurrentZone.PaymentTypes;
        }

        public decimal GetPaymentAmount()
        {
            return GetTotal(SelectedTipPercent);
        }

        /// <summary>
        /// Uses the already stored OrderTimeFrom as the time.
        /// </summary>
        public void Pay(string date, List<IFormProxy> proxies, string address2 = null)
        {
            Pay(date, OrderTimeFrom, proxies, address2);
        }

        /// <summary>
        /// async void, so the caller cannot await the outcome. Validation runs in this order:
        /// points, minimal order sum, then Address2 for delivery. Each failure shows a popup and
        /// stops. Date is set before time, the menu is saved, and the loading indicator is shown
        /// before the form is sent. Every failure after that point hides the indicator before
        /// returning.
        /// </summary>
        public async void Pay(string date, DateTime time, List<IFormProxy> proxies, string address2 = null)
        {
            LpLogger.LOG_I("DOOrder.Pay() fired!");

            // Logs an analytics event about the wanted gift id, then clears that id whatever the
            // outcome.
            if (LpBackend.PresentIdThatWeWantToGetInDigitalOrder > 0)
            {
                if (GetCartItemsList().FirstOrDefault(arg => arg.Id == LpBackend.PresentIdThatWeWantToGetInDigitalOrder && false) != null)
                {
                    LpBackend.Instance.Analytics.CUSTOM_EVENT("[DO] WE_HAVE_GIFT_IN_FINAL_ORDER",
                            new AnalyticsOption(AnalyticsOption.CardId, LpBackend.PresentIdThatWeWantToGetInDigitalOrder));
                }
                else
                {
                    LpBackend.Instance.Analytics.CUSTOM_EVENT("[DO] WE_DO_NOT_HAVE_GIFT_IN_FINAL_ORDER",
                            new AnalyticsOption(AnalyticsOption.CardId, LpBackend.PresentIdThatWeWantToGetInDigitalOrder));
                }
            }

            LpBackend.PresentIdThatWeWantToGetInDigitalOrder = 0;

            // The point check is skipped when the points balance is negative. Fractional point
            // totals are truncated by the int cast.
            if (Engine.Instance.Model.GetPointsAmount() < (int)GetPointsSummary() && Engine.Instance.Model.GetPointsAmount() >= 0)
            {
                LpBackend.Instance.Frontend.ShowPopup(I18N.ORDERING_NOT_ENOUGH_POINTS);
                return;
            }

            decimal minimalOrderSum = CurrentZone.MinimalOrderSum;
            if (GetMoneySummary() < minimalOrderSum)
            {
                LpBackend.Instance.Frontend.ShowPopup(I18N.DELIVERY_UNVAILABLE_MINIMAL_ORDER(PaymentModule.FormatAmount(minimalOrderSum)));
                return;
            }

            if (IsDelivery() && string.IsNullOrWhiteSpace(address2))
            {
                LpBackend.Instance.Frontend.ShowPopup(I18N.PERSONAL_INFO_SCREEN_ENTER_CORRECT_INFO);
                return;
            }

            this.Address2 = address2;

            LpLogger.LOG_I("Order checks completed");

            SetDate(date);
            if (!SetTime(time)) return;

            LpLogger.LOG_I("Date and time set");

            DOCache.SaveMenu();

#pragma warning disable 4014
            LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT, ApplicationScreenType.Default);
#pragma warning restore 4014
            if (!await SendFormIfNeeded(proxies))
            {
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                return;
            }

            await PaymentModule.Instance.Pay();
        }

        /// <summary>
        /// Runs CheckoutTask. On failure it hides the loading indicator so that callers only need
        /// to return.
        /// </summary>
        private async Task<bool> DoCheckout()
        {
            bool success = await new CheckoutTask().Execute();

            if (!success)
            {
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                return false;
            }

            LpLogger.LOG_I("DO_SUCCESS Checkout sent");

            return true;
        }

        /// <summary>
        /// Succeeds at once when no form is attached. Otherwise the answers are validated, copied
        /// onto form fields with matching ids, saved and submitted. A null result and an
        /// unsuccessful result each show a message and return false. On success FilledFormToken is
        /// stored. An invalid answer gets focus and an explanatory message.
        /// </summary>
        private async Task<bool> SendFormIfNeeded(List<IFormProxy> proxies)
        {
            if (Form != null)
            {
                IFormProxy firstIncorrectAnswer = null;
                if (LpBackendUtils.CheckAllFormAnswersCorrect(proxies, out firstIncorrectAnswer))
                {
                    foreach (var proxy in proxies)
                    {
                        var field = Form.Fields.FirstOrDefault(arg => arg.Id == proxy.GetField().Id);
                        if (field != null) field.EnteredAnswer = proxy.GetAnswer();
                    }

                    Engine.ScheduleSaveModelImmediately();

                    var result = await new SumbitFormTask(Form).SumbitForm();

                    if (result == null)
                    {
                        LpBackend.Instance.Frontend.HideLoadingIndicator();
                        MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                        return false;
                    }
                    else if (result != null && !result.Success)
                    {
                        LpBackend.Instance.Frontend.HideLoadingIndicator();
                        MessagesConstructor.CreateOkMessage(result.ResultText);
                        return false;
                    }

                    FilledFormToken = result.FilledFormId;
                }
                else
                {
                    firstIncorrectAnswer?.SetFocusToAnswer();
                    MessagesConstructor.CreateOkMessage(I18N.PERSONAL_INFO_SCREEN_ENTER_CORRECT_INFO);
                    LpBackend.Instance.Frontend.HideLoadingIndicator();
                    return false;
                }
            }

            LpLogger.LOG_I("Form sent");

            return true;
        }

        /// <summary>
        /// The order stays usable for 2 × 3600 × 1000 = 7,200,000 ms, two hours, after its last
        /// change.
        /// </summary>
        public bool IsAvailable()
        {
            return LpDateTime.DateTimeTotalMillis(LpDateTime.Now) - LastChangeTimestamp <= 2 * 3600 * 1000;
        }

        public async Task<bool> ExecuteTasksBeforePayment()
        {
            if (!await DoCheckout())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Finds the paid order by OrderId. If it is missing, the main screen is shown with an
        /// error and false is returned. Otherwise created orders are dropped, orders are refreshed
        /// and the spent points are deducted before the order is looked up again. The status screen
        /// appears only when that order has a PosId. Without one an error is shown, but true is
        /// still returned.
        /// </summary>
        public async Task<bool> ExecuteTasksAfterPayment()
        {
            DOPaidOrder paidOrder = Engine.Instance.DOEngine.Orders.FirstOrDefault(arg => arg.OrderId == this.OrderId);

            if (paidOrder == null)
            {   
                LpLogger.LOG_I("DO_FAIL we've successfully created order and paid it, but order was not created on server side (no order)"
                    + "! OrderId = " + OrderId);
                LpBackend.Instance.Frontend.ShowMainScreen();
                MessagesConstructor.CreateOkMessage(I18N.DO_CANNOT_CREATE_ORDER_INTEGRATION_ERROR);
                return false;
            }

            Engine.Instance.DOEngine.DeleteAllCreatedOrders();

            await new UpdateOrdersTask().Execute(2, 15, paidOrder.OrderId);

            // The deduction uses the same truncated points total as the check in Pay.
            Engine.Instance.Model.SetPointsAmount((int)(Engine.Instance.Model.GetPointsAmount() - GetPointsSummary()));

            Engine.ScheduleSyncImmediately();

            LpBackend.Instance.Frontend.HideLoadingIndicator();

            DOCache.SaveMenu();
            LpBackend.Instance.Frontend.UpdateMainScreen(true);

            var order = Engine.Instance.DOEngine.Orders.FirstOrDefault(arg => arg.OrderId == paidOrder.OrderId);

            if (order != null && !string.IsNullOrWhiteSpace(order.PosId))
            {
                Engine.Instance.MessageCenter.IsMessageShowing = true;
                LpLogger.LOG_I("DO_SUCCESS we've successfully created order and paid it!");
                LpBackend.Instance.Frontend.ShowDOStatusScreen(order, order.SuccessMessage);
                return true;
            }

            LpLogger.LOG_I("DO_FAIL we've successfully created order and paid it, but order was not created on server side (no POS id)"
                + "!OrderId = " + OrderId);
            LpBackend.Instance.Frontend.ShowMainScreen();
            MessagesConstructor.CreateOkMessage(I18N.DO_CANNOT_CREATE_ORDER_INTEGRATION_ERROR, null, ApplicationScreenType.MainScreen);
            return true;
        }

        public BasePaymentModel GetPaymentModel()
        {
            return new DOPaymentModel(0);
        }

        public string GetDescription()
        {
            return null;
        }

        public bool IsSumEditable()
        {
            return false;
        }

        /// <summary>
        /// The text is expected to look like "15%", and a non-numeric value makes Int32.Parse
        /// throw. The tip moves to the previous entry in Tips. A value not in Tips gives index -1,
        /// so decrease does nothing and increase jumps to the first entry.
        /// </summary>
        public void TipPercentDecreaseClick(ref string text)
        {
            int currentTip = Int32.Parse(text.Replace("%", ""));
            int index = Tips.IndexOf(currentTip);
            if (index > 0)
            {
                OnTipPercentChanged(Tips[index - 1]);
                text = Tips[index - 1] + "%";
            }
        }

        public void TipPercentIncreaseClick(ref string text)
        {
            int currentTip = Int32.Parse(text.Replace("%", ""));
            int index = Tips.IndexOf(currentTip);
            if (index < Tips.Count - 1)
            {
                OnTipPercentChanged(Tips[index + 1]);
                text = Tips[index + 1] + "%";
            }
        }

        public bool NeedToShowDot()
        {
            return false;
        }

        public List<CheckoutField> CheckoutStructure { get; set; }

        public int DefaultTip { get { return CurrentZone.DefaultTip; } }
        public List<int> Tips { get { return CurrentZone.Tips; } }

        /// <summary>
        /// Pickup and any unlisted process type get the pickup time label.
        /// </summary>
        public string TimeHeader
        {
            get
            {
                switch (Process.Type)
                {
                    case DOProcess.Types.Delivery:
                        return I18N.CHECKOUT_DELIVERY_TIME;
                    case DOProcess.Types.Pickup:
                        return I18N.CHECKOUT_PICKUP_TIME;
                    case DOProcess.Types.Catering:
                        return I18N.ORDER_TIME;
                    default:
                        return I18N.CHECKOUT_PICKUP_TIME;
                }
            }
        }

        /// <summary>
        /// Must run before OnTipPercentChanged, which reads CheckoutStructure. The final row order
        /// is subtotal, discount, fee, tax, tip, total. The subtotal row is added only when some
        /// row besides the total exists. The tip and total rows use the zone's DefaultTip, not
        /// SelectedTipPercent.
        /// </summary>
        public void InitCheckoutStructure()
        {
            CheckoutStructure = new List<CheckoutField>();
            if (Process.Type == DOProcess.Types.Delivery)
            {
                CheckoutStructure.Add(new CheckoutField(CheckoutField.CheckoutFieldTypes.DeliveryFee, I18N.DO_DELIVERY_FEE, GetDeliveryFee()));
            }
            else if (Process.Type == DOProcess.Types.Catering)
            {
                CheckoutStructure.Add(new CheckoutField(CheckoutField.CheckoutFieldTypes.DeliveryFee, I18N.DO_CATERING_FEE, GetDeliveryFee()));
            }
            if (GetTax() > 0)
            {
                CheckoutStructure.Add(new CheckoutField(CheckoutField.CheckoutFieldTypes.Tax, I18N.DO_TAX, GetTax()));
            }
            if (CurrentZone.Tips != null && CurrentZone.Tips.Count > 0)
            {
                CheckoutStructure.Add(new CheckoutField(CheckoutField.CheckoutFieldTypes.Tip, I18N.DO_TIP, GetTip(CurrentZone.DefaultTip)));
            }
            else
            {
                // With no tips configured, both the shared zone's DefaultTip and this order's
                // SelectedTipPercent are forced to 0.
                CurrentZone.DefaultTip = 0;
                SelectedTipPercent = 0;
            }

            var discount = GetCurrentDiscount();
            if (discount != null)
            {
                decimal discountValue = discount.CalculateDiscountForAmount(GetSubtotal()) * -1;
                CheckoutStructure.Insert(0, new CheckoutField(CheckoutField.CheckoutFieldTypes.Discount, I18N.DISCOUNT, discountValue));
            }

            CheckoutStructure.Add(new CheckoutField(CheckoutField.CheckoutFieldTypes.Total, I18N.DO_TOTAL, GetTotal(CurrentZone.DefaultTip)));
            if (CheckoutStructure.Count > 1)
            {
                CheckoutStructure.Insert(0, new CheckoutField(CheckoutField.CheckoutFieldTypes.Subtotal, I18N.DO_SUBTOTAL, GetSubtotal()));
            }
        }

        /// <summary>
        /// Only the first discount gift in the cart is ever applied.
        /// </summary>
        private DOCartPosition GetDiscountPosition()
        {
            return Entities.FirstOrDefault(arg => arg.Position is DOGiftPosition && (arg.Position as DOGiftPosition).IsDiscount());
        }

        private Discount GetCurrentDiscount()
        {
            var discountCartPosition = GetDiscountPosition();
            if (discountCartPosition != null)
            {
                return (discountCartPosition.Position as DOGiftPosition).GetDiscount();
            }

            return null;
        }

        public bool DiscountInCart()
        {
            return GetDiscountPosition() != null;
        }

        /// <summary>
        /// If there is no tip row, it returns without changing SelectedTipPercent. Otherwise it
        /// stores the percent and refreshes the tip and total rows in place.
        /// </summary>
        public void OnTipPercentChanged(int percent)
        {
            var tipField = CheckoutStructure.FirstOrDefault(arg => arg.Type == CheckoutField.CheckoutFieldTypes.Tip);
            if (tipField == null) return;

            SelectedTipPercent = percent;
            tipField.SetValue(GetTip(percent));

            var totalField = CheckoutStructure.FirstOrDefault(arg => arg.Type == CheckoutField.CheckoutFieldTypes.Total);
            if (totalField == null) return;

            totalField.SetValue(GetTotal(percent));
        }

        public bool NeedToExecuteTasksAfterPayment()
        {
            return true;
        }
    }
}
