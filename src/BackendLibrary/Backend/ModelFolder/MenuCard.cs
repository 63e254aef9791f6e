/*
 * Wraps either a coupon or a menu item as a card that the menu can list, price and count in a
 * cart. The two constructors map a Coupon (Present or Offer) or a MenuItem onto the AbstractCard
 * base fields and set MenuCardType, which then drives GetPriceTextToShow. The price is kept only
 * in the string SecurePrice: SetPrice encodes it through Crypto and GetPrice decodes it on every
 * read. OrderCount holds the cart quantity that Menu and MenuCategory sum and reset.
 */
using System.Collections.Generic;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.Utils;
using BackendLibrary.UtilsFolder;

namespace BackendLibrary.Backend.ModelFolder
{
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public class MenuCard : AbstractCard
    {
        [System.Runtime.Serialization.DataMember]
        public MenuCardType MenuCardType;

        [System.Runtime.Serialization.DataMember]
        public string Description;

        /// <summary>
        /// Encoded price written by SetPrice; read it through GetPrice, not directly.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string SecurePrice;

        [System.Runtime.Serialization.DataMember]
        public string CustomTextPrice;

        /// <summary>
        /// Cart quantity for this card; Menu treats any nonzero value as "in the cart".
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public int OrderCount;

        /// <summary>
        /// MenuItem tag
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Tag { get; set; }

        /// <summary>
        /// MenuItem tag color
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public byte[] TagColor { get; set; }

        /// <summary>
        /// List of badges removing previous tag, is equals null previous list to cards not affected
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<MenuItem.BadgeType> BageTypes { get; set; }

        [System.Runtime.Serialization.DataMember]
        public Coupon Coupon;

        [System.Runtime.Serialization.DataMember]
        public bool PriceVisible { get; set; }

        /// <summary>
        /// The base call reads coupon.PreviewImage.ImageUrl, so the coupon must already have a
        /// preview image (and a big image for the steps below).
        /// </summary>
        public MenuCard(Coupon coupon) : 
            base(coupon.Id, coupon.Version, coupon.PreviewText, coupon.SectionId, coupon.Priority,
            coupon.PreviewImage.ImageUrl)
        {
            Coupon = coupon;

            // A coupon that is neither Present nor Offer keeps the default MenuCardType, never
            // calls SetPrice so SecurePrice stays null, and leaves PriceVisible false.
            if (coupon is Present)
            {
                MenuCardType = MenuCardType.Present;

                SetPrice((coupon as Present).GetPrice());
                                
                CustomTextPrice = (coupon as Present).CustomTextPrice;
                PriceVisible = (coupon as Present).PriceVisible;
            }
            else if (coupon is Offer)
            {
                MenuCardType = MenuCardType.Offer;
                
                // Offers always carry price 0 and are hidden, so GetPriceTextToShow returns null
                // for them unless CustomTextPrice is set.
                SetPrice(0);
                                
                PriceVisible = false;
            }

            Description = coupon.ShortDescription;

            OrderCount = 0;

            // Replaces the passed coupon's own images with menu-card variants, so the coupon
            // object is changed as well as read.
            coupon.BigImage = LPImage.CreateMenuCardBigImage(coupon, coupon.BigImage.ImageUrl);
            coupon.PreviewImage = LPImage.CreateMenuCardPreviewImage(coupon, coupon.PreviewImage.ImageUrl);

            // Builds separate image objects for the card from the URLs just stored on the coupon.
            PreviewImage = LPImage.CreateMenuCardPreviewImage(coupon, coupon.PreviewImage.ImageUrl);
            BigImage = LPImage.CreateMenuCardBigImage(coupon, coupon.BigImage.ImageUrl);
        }

        public MenuCard(MenuItem menuItem) : 
            base(menuItem.Id, menuItem.Version, menuItem.PreviewText, menuItem.CategoryId, menuItem.Priority,
            menuItem.ImageUrl)
        {
            MenuCardType = MenuCardType.MenuItem;
           
            Description = menuItem.Description;

            SetPrice(menuItem.Price);
            OrderCount = 0;
            PriceVisible = menuItem.PriceVisible;

            // Both images come from the one ImageUrl of the menu item.
            PreviewImage = LPImage.CreateMenuItemPreviewImage(menuItem, menuItem.ImageUrl);
            BigImage = LPImage.CreateMenuItemBigImage(menuItem, menuItem.ImageUrl);

            TagColor = menuItem.TagColor;
            Tag = menuItem.Tag;
            BageTypes = menuItem.BageTypes;
        }

        /// <summary>
        /// Returnes string for displaying price. Returns null, when there is no spec for price view
        /// </summary>
        public string GetPriceTextToShow(out bool needToShowCoin)
        {
            needToShowCoin = false;

            // Custom text wins over everything, even when PriceVisible is false.
            if(!string.IsNullOrEmpty(CustomTextPrice))
            {
                return CustomTextPrice;
            }

            if(!PriceVisible)
            {
                return null;
            }

            switch(MenuCardType)
            {
                case MenuCardType.Present:
                    // Presents show the raw decoded number with a coin flag; only MenuItem cards
                    // go through the partner's currency format.
                    needToShowCoin = true;
                    return GetPrice().ToString();
                case MenuCardType.Offer:
                    return null;
                case MenuCardType.MenuItem:
                    return string.Format(Engine.Instance.Model.PartnerInfo.CurrencyFormat,
                        PurchaseAmount.IncreaseCurrencyRanc(GetPrice(), Engine.Instance.Model.PartnerInfo.Multiplier));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Formats the price in currency for any card type and does not look at PriceVisible or
        /// CustomTextPrice.
        /// </summary>
        public string PriceWithCurrency => 
            string.Format(Engine.Instance.Model.PartnerInfo.CurrencyFormat,
                    PurchaseAmount.IncreaseCurrencyRanc(GetPrice(), Engine.Instance.Model.PartnerInfo.Multiplier));

        public int GetPrice()
        {
            // Decodes on each call, so Menu's subtotal decodes once per cart item.
            return Crypto.LpDecryptInt(SecurePrice);
        }

        public void SetPrice(int value)
        {
            SecurePrice = Crypto.LpEncryptInt(value);
        }
    }
}
