/*
 * A cart line that wraps a menu or gift position with a count, the chosen modifiers grouped by
 * group modifier id, and the time it was added. The select and deselect methods change Modifiers
 * in place under each group's minimum and maximum, and show a popup when they refuse. TryAdd
 * checks the current order (ordering zone, gift and discount conflicts, points balance) and only
 * answers whether adding is allowed. GetTotalPrice prices the line from the base price, the
 * modifier prices and each group's free allowance. The text members build display strings and
 * prefer ModifiersTitles whenever that list is set.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Utils.i18n;
using BackendLibrary;
using BackendLibrary.UtilsFolder;

namespace TorriDor
{
    [Serializable]
    [DataContract]
    public class DOCartPosition
    {
        [DataMember]
        public DOPosition Position { get; set; }

        [DataMember]
        public Dictionary<int, List<DOModifier>> Modifiers { get; set; }

        [DataMember]
        public int Count { get; set; }

        /// <summary>
        /// Milliseconds of LpDateTime.Now when the line is built. The constructor that takes titles
        /// leaves it at 0.
        /// </summary>
        [DataMember]
        public long AddTimestamp { get; set; }

        public String Title
        {
            get { return Position.Title; }
        }


        public LPImage Image
        {
            get { return Position.Image; }
        }

        public int Id
        {
            get { return Position.Id; }
        }

        [DataMember]
        public List<String> ModifiersTitles { get; set; }

        /// <summary>
        /// Stores the caller's dictionary itself, not a copy, so later modifier selection edits
        /// that same dictionary.
        /// </summary>
        public DOCartPosition(DOPosition position, Dictionary<int, List<DOModifier>> modifiers, int count)
        {
            Position = position;
            Modifiers = modifiers;
            Count = count;
            AddTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);
        }

        public DOCartPosition(DOPosition position)
        {
            Position = position;
            Modifiers = new Dictionary<int, List<DOModifier>>();
            Count = 1;
            AddTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);
        }

        /// <summary>
        /// Writes the title and price into the passed position object, so every holder of that
        /// object sees them. Modifiers stays null, so the count helper returns 0 and ModifiersText
        /// reads only ModifiersTitles.
        /// </summary>
        public DOCartPosition(DOPosition position, int count, string title, decimal price, List<string> modifiers)
        {
            Position = position;
            Position.Title = title;
            Position.Price = price;
            Count = count;
            ModifiersTitles = modifiers;
        }

        /// <summary>
        /// Returns 0 when Modifiers is null or the group has no entry. Otherwise it returns the
        /// number of chosen modifiers, for example 2 for a group holding Cheese and Bacon.
        /// </summary>
        public int GetModifiersCountInModifiersGroup(int modGroupId)
        {
            if (Modifiers != null)
            {
                foreach (var entry in Modifiers)
                {
                    if (entry.Key == modGroupId)
                        return entry.Value.Count; // has value
                }
            }
            return 0;
        }

        /// <summary>
        /// Joins the group's titles with ", " and then cuts the trailing separator, so Cheese and
        /// Bacon give "Cheese, Bacon, " and then "Cheese, Bacon". When the group is absent or the
        /// result is blank, the group's NotAddedText is returned instead.
        /// </summary>
        public string ModifiersTextWithComma(DOGroupModifier modGroup)
        {
            string text = "";
            if (Modifiers != null)
            {
                foreach (var entry in Modifiers)
                {
                    if (entry.Key == modGroup.Id)
                    {
                        foreach (var m in entry.Value)
                        {
                            text += m.Title;
                            text += ", ";
                        }
                        break;
                    }
                }
            }
            if (!string.IsNullOrWhiteSpace(text))
                text = text.Remove(text.Length - 2, 2);

            if (!string.IsNullOrWhiteSpace(text))
                return text;
            return modGroup.NotAddedText;
        }

        /// <summary>
        /// A non-null ModifiersTitles wins even when it is empty; otherwise titles from every group
        /// are listed one per line. A single space is returned rather than an empty string when
        /// nothing is selected.
        /// </summary>
        public string ModifiersText
        {
            get
            {
                string text = "";
                if (ModifiersTitles != null)
                {
                    foreach (var m in ModifiersTitles)
                    {
                        text += m;
                        text += "\n";
                    }
                    // Cuts only the final "\n" left by the loop.
                    if (!string.IsNullOrWhiteSpace(text))
                        text = text.Remove(text.Length - 1, 1);

                    if (!string.IsNullOrWhiteSpace(text))
                        return text;
                    return " ";
                }
                if (Modifiers != null)
                {
                    foreach (var entry in Modifiers.Values)
                    {
                        foreach (var m in entry)
                        {
                            text += m.Title;
                            text += "\n";
                        }
                    }
                }
                if (!string.IsNullOrWhiteSpace(text))
                    text = text.Remove(text.Length - 1, 1);

                if (!string.IsNullOrWhiteSpace(text))
                    return text;

                return " ";
            }
        }

        /// <summary>
        /// Each failed check shows its popup and returns false. The cart is not changed here.
        /// </summary>
        public bool TryAdd()
        {
            var currentOrder = LpBackend.Instance.DOEngine.CurrentOrder;
            if (!currentOrder.CurrentZone.IsOrderingAvailable())
            {
                LpBackend.Instance.Frontend.ShowPopup(I18N.WE_CANNOT_PROCESS_YOUR_ORDER(currentOrder.CurrentZone));
                return false;
            }
            BackendLibrary.Backend.ModelFolder.Cards.Coupons.Present giftPresent = null;
            // For gift positions, a discount gift is refused while any gift line is already in the
            // order, and any gift is refused while the order already holds a discount.
            if (Position is DOGiftPosition)
            {
                giftPresent = (Position as DOGiftPosition).LinkedPresent;
                if ((Position as DOGiftPosition).IsDiscount())
                {
                    if
                    (
                        Engine.Instance.DOEngine.CurrentOrder.Entities.Any(arg => arg.Position is DOGiftPosition)
                    )
                    {
                        LpBackend.Instance.Frontend.ShowPopup(I18N.CANNOT_APPLY_DISCOUNT_TO_ORDER_GIFTS_ALREADY_EXIST);
                        return false;
                    }
                }
                if (Engine.Instance.DOEngine.CurrentOrder.DiscountInCart())
                {
                    LpBackend.Instance.Frontend.ShowPopup(I18N.CANNOT_APPLY_GIFT_TO_ORDER_DISCOUNT_ALREADY_EXIST);
                    return false;
                }
            }

            // giftPresent is set only for gift positions whose linked card is a Present, so other
            // lines skip the points checks.
            if (giftPresent != null)
            {
                decimal points = Engine.Instance.Model.GetPointsAmount();
                // Points still free equal the balance minus the points the current order already
                // uses.
                decimal pointsDelta = points - LpBackend.Instance.DOEngine.CurrentOrder.GetPointsSummary();
                var countWithoutPresent = Count;
                // When this same object is already in the order, only one more unit is charged;
                // otherwise the whole Count is. Example: balance 100, order uses 60, price 30. A
                // new line of 2 gives 40 - 60 < 0 and is refused, while an existing line gives 40
                // - 30 = 10 and is allowed.
                if (LpBackend.Instance.DOEngine.CurrentOrder.Entities.Contains(this))
                    countWithoutPresent = 1;

                if (pointsDelta - (giftPresent.GetPrice() * countWithoutPresent) < decimal.Zero)
                {
                    LpBackend.Instance.Frontend.ShowPopup(I18N.ORDERING_NOT_ENOUGH_POINTS);
                    return false;
                }
                // A present that hides after use is limited to one line. Any line with the same Id
                // refuses, including this object when it is already in the order.
                if (giftPresent.MoveToHiddenAfterUse)
                {
                    if (LpBackend.Instance.DOEngine.CurrentOrder.Entities.FirstOrDefault(arg => arg.Id == Id) != null)
                    {
                        LpBackend.Instance.Frontend.ShowPopup(I18N.CANNOT_USE_MORE_THAN_ONE_PRESENT_MULTICODE);
                        return false;
                    }
                }
            }
            // A discount gift is still accepted; the popup only tells the user when the discount
            // applies.
            if (Position is DOGiftPosition && (Position as DOGiftPosition).IsDiscount())
            {
                LpBackend.Instance.Frontend.ShowPopup(I18N.DISCOUNT_WILL_BE_APPLIED_TO_ORDER_IN_CHECKOUT);
            }
            return true;
        }

        /// <summary>
        /// Modifiers count only for DOMenuPosition. For each group, the price is the base price
        /// plus the modifier prices, minus any free allowance, and the sum is multiplied by Count.
        /// Example: base 5 with modifiers 2 and 3 under a Price allowance of 4 gives 5 + (5 - 4) =
        /// 6, so Count 2 gives 12. Any exception is logged and the method returns 0.
        /// </summary>
        public decimal GetTotalPrice()
        {
            try
            {
                var basePrice = Position.Price;

                if (Modifiers != null && Position is DOMenuPosition)
                {
                    foreach (KeyValuePair<int, List<DOModifier>> modifierList in Modifiers)
                    {
                        DOGroupModifier groupModifier = Engine.Instance.DOEngine.GroupModifiers.FirstOrDefault(gm => gm.Id == modifierList.Key);

                        List<DOModifier> modifiersForComparisonAndSorting = modifierList.Value;
                        // Sorts the stored list in place, so the line's modifier order changes
                        // after pricing.
                        modifiersForComparisonAndSorting.Sort((x, y) => DOModifier.PriorityComparatorPrice(groupModifier, x, y));

                        var modifiersPrice = decimal.Zero;
                        DOGroupModifierSetting.FreeTypes freeType = groupModifier.FreeType(Position);
                        for (int i = 0; i < modifiersForComparisonAndSorting.Count; i++)
                        {
                            DOModifier modifier = modifiersForComparisonAndSorting[i];
                            // Indices 0 to FreeQuantity-1 are skipped, so with FreeQuantity 2 the
                            // first two modifiers in sorted order are free.
                            if (freeType == DOGroupModifierSetting.FreeTypes.Quantity && i <= groupModifier.FreeQuantity(Position) - 1)
                                continue;
                            modifiersPrice += modifier.Price;
                        }

                        if (freeType == DOGroupModifierSetting.FreeTypes.Price)
                        {
                            modifiersPrice = modifiersPrice - groupModifier.FreePrice(Position);
                            // A Price allowance larger than the group's total brings it to zero,
                            // never below.
                            if (modifiersPrice < decimal.Zero)
                                modifiersPrice = decimal.Zero;
                        }
                        basePrice += modifiersPrice;
                    }
                }
                return basePrice * Count ;
            }
            catch (Exception ex)
            {
                BackendLibrary.LogFolder.LpLogger.LOG_E(String.Concat("Caught exception while calculating Total Price for " + this.GetType().Name), ex);
            }
            return decimal.Zero;
        }

        public string GetTotalPriceString()
        {
            var price = GetTotalPrice();
            // Gift prices are shown as a plain number with no currency formatting. Other positions
            // show a formatted amount, or the free text when the total is zero or below.
            if (Position is DOGiftPosition)
            {
                return price.ToString();
            }

            if (price > decimal.Zero)
            {
                return PaymentModule.FormatAmount(price);
            }
            return I18N.FREE;
        }

        /// <summary>
        /// Empties the group but keeps its key. Unlike DeselectModifier, there is no minimum check
        /// and no removal of empty groups.
        /// </summary>
        public void DeselectAllModifiers(DOGroupModifier item)
        {
            if (!Modifiers.ContainsKey(item.Id))
            {
                return;
            }
            Modifiers[item.Id].Clear();
        }

        /// <summary>
        /// An absent group counts as already deselected and returns true. Only Checkbox groups
        /// enforce the minimum: with a minimum of 1 and one chosen, 1 &gt; 0, so the removal is
        /// refused.
        /// </summary>
        public bool DeselectModifier(DOGroupModifier item, DOModifier modifier)
        {
            if (!Modifiers.ContainsKey(item.Id))
            {
                return true;
            }
            if (item.MinModifiersCount > Modifiers[item.Id].Count - 1 && item.SelectionType == DOGroupModifier.SelectionTypes.Checkbox)
            {
                LpBackend.Instance.Frontend.ShowPopup(I18N.ORDERING_MIN_OPTIONS(item.MinModifiersCount, item.Title));
                return false;
            }
            // Removes every entry with the same Id, so duplicates of that modifier go as well.
            Modifiers[item.Id].RemoveAll(delegate (DOModifier obj)
            {
                return obj.Id == modifier.Id;
            });
            // Drops groups left with no modifiers, so they disappear from Modifiers instead of
            // staying as empty lists.
            for (int i = 0; i < Modifiers.Count; i++)
            {
                if (Modifiers.Values.ElementAt(i).Count <= 0)
                {
                    Modifiers.Remove(Modifiers.Keys.ElementAt(i));
                }
            }
            return true;
        }

        /// <summary>
        /// A maximum below 1 refuses at once. Otherwise the add is refused when it would go over
        /// the maximum: with a maximum of 2 and two chosen, 2 &lt; 3, so it is refused. Duplicates
        /// are not checked, so the same modifier can be added twice.
        /// </summary>
        public bool SelectModifier(DOGroupModifier item, DOModifier modifier)
        {
            if (item.MaxModifiersCount < 1)
            {
                LpBackend.Instance.Frontend.ShowPopup(I18N.ORDERING_MAX_OPTIONS(item.MaxModifiersCount, item.Title));
                return false;
            }
            if (Modifiers.ContainsKey(item.Id) && item.MaxModifiersCount < Modifiers[item.Id].Count + 1)
            {
                LpBackend.Instance.Frontend.ShowPopup(I18N.ORDERING_MAX_OPTIONS(item.MaxModifiersCount, item.Title));
                return false;
            }
            if (!Modifiers.ContainsKey(item.Id))
            {
                Modifiers.Add(item.Id, new List<DOModifier> { modifier });
                return true;
            }
            Modifiers[item.Id].Add(modifier);
            return true;
        }

        /// <summary>
        /// The group's list is replaced by one holding just this modifier, with no minimum or
        /// maximum check, and the method always returns true.
        /// </summary>
        public bool SelectModifierRadio(DOGroupModifier item, DOModifier modifier)
        {
            if (!Modifiers.ContainsKey(item.Id))
            {
                Modifiers.Add(item.Id, new List<DOModifier> { modifier });
                return true;
            }
            Modifiers[item.Id] = new List<DOModifier> { modifier };
            return true;
        }
    }
}
