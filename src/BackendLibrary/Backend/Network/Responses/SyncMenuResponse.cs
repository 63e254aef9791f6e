/*
 * Builds a delivery Menu from a sync-menu XML response. Parse reads root attributes and child
 * texts through the Attr, Text, List and ParseLong helpers. These turn a missing attribute,
 * element or list into null, an empty sequence or 0 rather than an error. Categories, items,
 * coupons, working hours, zip codes and payment options are then read in turn, and the finished
 * menu is assigned to Menu only at the end.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.LogFolder;
using TorriDor;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>
    /// Ответ sync-menu: меню доставки целиком
    /// </summary>
    public class SyncMenuResponse : Response
    {
        public Menu Menu { get; set; }

        public SyncMenuResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            var root = RootElement;
            var menu = new Menu(
                ParseLong(Attr(root, "version")),
                Text(root, "header"),
                new List<MenuCategory>(),
                new List<MenuCard>(),
                Text(root, "menu-screen-text"),
                Text(root, "delivery-form-text"),
                ParseQuestions(root, "delivery-questions"));

            menu.PickUpFormQuestions = ParseQuestions(root, "pick-up-questions");
            menu.PickUpFormText = Text(root, "pick-up-form-text");
            menu.DeliveryWorkingHoursText = Text(root, "delivery-working-hours-text");
            menu.DeliveryEula = Text(root, "delivery-eula");
            menu.DetailsButtonName = Text(root, "details-button-name");
            menu.DetailsText = Text(root, "details-text");
            // ParseLong yields 0 for a missing or blank attribute, so an absent minimum order
            // amount or delivery price becomes 0.
            menu.MinimalDeliveryOrderAmount = (int)ParseLong(Attr(root, "minimal-delivery-order-amount"));
            menu.DeliveryPriceAmount = (int)ParseLong(Attr(root, "delivery-price"));
            // int.MinValue marks that no free-delivery threshold was sent, keeping it apart from a
            // real threshold of 0.
            menu.DeliveryPriceFreeAfterAmount = Attr(root, "delivery-price-free-after") != null
                ? (int)ParseLong(Attr(root, "delivery-price-free-after"))
                : int.MinValue;
            // Only the exact lowercase string "true" enables ordering outside working hours;
            // "True" or a missing attribute leaves it off.
            menu.OrderingOutsideWorkingHoursEnabled = Attr(root, "ordering-outside-working-hours") == "true";
            // A comma decimal separator is replaced with a dot before parsing with the invariant
            // culture, so "2,5" and "2.5" both give 2.5; a missing commission is 0.
            menu.Commission = Attr(root, "commission") != null
                ? decimal.Parse(Attr(root, "commission").Replace(',', '.'), CultureInfo.InvariantCulture)
                : 0;
            // Any view-type other than "list", including none, selects the card view; likewise any
            // icon other than "instruments" selects the cart.
            menu.MenuViewType = Attr(root, "view-type") == "list" ? Menu.ViewType.ListView : Menu.ViewType.CardView;
            menu.Icon = Attr(root, "icon") == "instruments" ? Menu.IconType.Instruments : Menu.IconType.Cart;

            foreach (var categoryElement in List(root, "categories", "category"))
            {
                menu.Categories.Add(new MenuCategory(
                    ParseLong(Attr(categoryElement, "version")),
                    (int)ParseLong(Attr(categoryElement, "id")),
                    (int)ParseLong(Attr(categoryElement, "priority")),
                    Text(categoryElement, "name"),
                    Attr(categoryElement, "image-url"),
                    Text(categoryElement, "description")));
            }

            foreach (var itemElement in List(root, "menu-items", "menu-item"))
            {
                // Each item is parsed in its own try block, so one malformed item, such as one
                // with a non-numeric price or tag-color part, is logged and skipped while the rest
                // of the menu still loads.
                try
                {
                    menu.MenuItems.Add(new MenuCard(ParseMenuItem(itemElement)));
                }
                catch (Exception exception)
                {
                    LpLogger.LOG_E("Cant parse menu item", exception);
                }
            }

            // подарки и предложения, известные клиенту по sync, тоже могут быть пунктами меню
            foreach (var couponElement in List(root, "coupons", "coupon"))
            {
                // The coupon's card id is looked up in the engine model; a missing card, or a card
                // that is not a Coupon, yields null and is skipped, so only coupons the model
                // already holds become menu items.
                var coupon = Engine.Instance.Model.GetCard((int)ParseLong(Attr(couponElement, "card-id"))) as Coupon;
                if (coupon != null)
                {
                    menu.MenuItems.Add(new MenuCard(coupon));
                }
            }

            menu.DeliveryWorkingHours = new List<DeliveryDay>();
            foreach (var dayElement in List(root, "working-hours", "day"))
            {
                var day = TorriDor.Modules.DigitalOrdering.Tasks.WorkingDay.ParseDay(Attr(dayElement, "name"));
                if (day == null)
                    continue;
                var from = TimeSpan.Parse(Attr(dayElement, "from"), CultureInfo.InvariantCulture);
                var to = TimeSpan.Parse(Attr(dayElement, "to"), CultureInfo.InvariantCulture);
                // An end time not after the start is read as the next day: 22:00 to 02:00 becomes
                // 22:00 to 26:00, and equal times give a full 24 hours.
                if (to <= from)
                    to += TimeSpan.FromDays(1);
                menu.DeliveryWorkingHours.Add(new DeliveryDay(day.Value, from, to));
            }

            var zipCodes = List(root, "zip-codes", "zip-code").ToList();
            // An empty or absent zip-code list leaves ZipCodes null, not an empty list; each
            // present value is parsed as an integer.
            menu.ZipCodes = zipCodes.Count > 0 ? zipCodes.Select(zip => (int)ParseLong(Attr(zip, "value"))).ToList() : null;

            menu.PaymentOptions = new List<PaymentMethod.Types>();
            foreach (var optionElement in List(root, "payment-options", "payment-option"))
            {
                // Option types not named in the cases are ignored, so an unknown payment option
                // does not stop the parse; matching is case-sensitive.
                switch (Attr(optionElement, "type"))
                {
                    case "BANK_CARD_APP":
                        menu.PaymentOptions.Add(PaymentMethod.Types.BankCardApp);
                        break;
                    case "BANK_CARD_COURIER":
                        menu.PaymentOptions.Add(PaymentMethod.Types.BankCardCourier);
                        break;
                    case "CACHE_COURIER":
                        menu.PaymentOptions.Add(PaymentMethod.Types.CacheCourier);
                        break;
                    case "ANDROID_PAY":
                        menu.PaymentOptions.Add(PaymentMethod.Types.AndroidPay);
                        break;
                }
            }

            Menu = menu;
        }

        /// <summary>
        /// Builds one MenuItem from a menu-item element; PriceVisible stays on unless the attribute
        /// is exactly "false".
        /// </summary>
        private MenuItem ParseMenuItem(XElement element)
        {
            var menuItem = new MenuItem
            {
                Id = (int)ParseLong(Attr(element, "id")),
                Version = ParseLong(Attr(element, "version")),
                CategoryId = (int)ParseLong(Attr(element, "category-id")),
                Priority = (int)ParseLong(Attr(element, "priority")),
                Price = (int)ParseLong(Attr(element, "price")),
                PriceVisible = Attr(element, "price-visible") != "false",
                ImageUrl = Attr(element, "image-url"),
                PreviewText = Text(element, "preview-text"),
                Description = Text(element, "description"),
                Tag = Text(element, "tag")
            };
            var tagColor = Attr(element, "tag-color");
            if (!string.IsNullOrWhiteSpace(tagColor))
            {
                // tag-color is a comma-separated list of byte values, so "255, 128, 0" gives {255,
                // 128, 0}; a part outside 0 to 255 or a non-numeric part throws, and the caller
                // then skips the item.
                menuItem.TagColor = tagColor.Split(',').Select(part => byte.Parse(part.Trim(), CultureInfo.InvariantCulture)).ToArray();
            }
            var badges = Attr(element, "badges");
            if (!string.IsNullOrWhiteSpace(badges))
            {
                foreach (var badge in badges.Split(','))
                {
                    MenuItem.BadgeType badgeType;
                    // Badge names are matched to BadgeType ignoring case, and an unknown name is
                    // dropped without affecting the others.
                    if (Enum.TryParse(badge.Trim(), true, out badgeType))
                        menuItem.BageTypes.Add(badgeType);
                }
            }
            return menuItem;
        }

        private static IEnumerable<XElement> List(XElement root, string listName, string itemName)
        {
            var list = root.Element(listName);
            return list != null ? list.Elements(itemName) : Enumerable.Empty<XElement>();
        }

        private static string Attr(XElement element, string name)
        {
            return element.Attribute(name)?.Value;
        }

        private static string Text(XElement element, string name)
        {
            return element.Element(name)?.Value;
        }

        private static long ParseLong(string value)
        {
            // Blank or null text is treated as 0; any other text must be a plain integer in the
            // invariant culture, or long.Parse throws.
            return string.IsNullOrWhiteSpace(value) ? 0 : long.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
