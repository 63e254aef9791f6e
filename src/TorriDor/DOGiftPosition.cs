/*
 * A position sold for loyalty points and backed by a present card. The present-based constructor
 * copies the title, price and image, and when the present links to menu items it also borrows the
 * first one's description and modifier settings. LinkedPresent is looked up again through
 * LinkedPresentId on each access, so later use limits, the displayed price and the discount link
 * follow the current model.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.UserInterface;

namespace TorriDor
{
    [Serializable]
    [DataContract]
    public class DOGiftPosition : DOPosition
    {
        /// <summary>
        /// The `as` cast gives null when the card with this id is not a Present.
        /// </summary>
        public BackendLibrary.Backend.ModelFolder.Cards.Coupons.Present LinkedPresent
        {
            get
            {
                return Engine.Instance.Model.GetCard(LinkedPresentId) as BackendLibrary.Backend.ModelFolder.Cards.Coupons.Present;
            }
        }

        [DataMember]
        public int LinkedPresentId { get; set; }

        [DataMember]
        public int MenuPositionId { get; set; }

        public override bool NeedToShowCoin => true;

        /// <summary>
        /// Up to 20 units when the present can be reused, or 1 when it hides after use.
        /// </summary>
        public override int MaxCountToUse
        {
            get
            {
                if (!LinkedPresent.MoveToHiddenAfterUse)
                    return 20;
                return 1;
            }
        }

        public override string FormattedPrice
        {
            get { return LinkedPresent.GetPrice().ToString(); }
        }

        /// <summary>
        /// No linked present is set, so LinkedPresentId stays 0.
        /// </summary>
        public DOGiftPosition(string title, int price) :
            base()
        {
            Title = title;
            Price = price;
        }

        /// <summary>
        /// Id is set to the present id, so cart searches by Id match this present. Title, price and
        /// image are read through LinkedPresent, so the model must already hold that card.
        /// </summary>
        public DOGiftPosition(BackendLibrary.Backend.ModelFolder.Cards.Coupons.Present present) :
            base()
        {
            LinkedPresentId = present.Id;
            Id = present.Id;
            CategoryId = Engine.Instance.DOEngine.PresentsCategoryId;
            Title = LinkedPresent.PreviewText;
            Price = LinkedPresent.GetPrice();
            Image = LinkedPresent.PreviewImage;

            // Only the first linked item is used, and its settings list is shared rather than
            // copied. When no linked menu position is found, the present's short description is
            // used.
            if (present.DigitalOrderingLinkedItems != null && present.DigitalOrderingLinkedItems.Count > 0)
            {
                DOPosition position = Engine.Instance.DOEngine.GetMenuPosition(present.DigitalOrderingLinkedItems[0]);
                if (position != null)
                {
                    MenuPositionId = position.Id;
                    Description = position.Description;
                    GroupModifiersSettings = position.GroupModifiersSettings;
                }
                else
                {
                    Description = present.ShortDescription;
                }
            }
            else
            {
                Description = present.ShortDescription;
            }
        }

        public bool IsDiscount()
        {
            return LinkedPresent.DigitalOrderingLinkedDiscountId > 0;
        }

        /// <summary>
        /// Returns null when no model discount has the linked discount id.
        /// </summary>
        public Discount GetDiscount()
        {
            return Engine.Instance.Model.Discounts.FirstOrDefault(arg => arg.Id == LinkedPresent.DigitalOrderingLinkedDiscountId);
        }

        public override MainScreenElementType GetScreenCardType(BackendLibrary.ApplicationScreenType type = BackendLibrary.ApplicationScreenType.Default)
        {
            return MainScreenElementType.SimpleCardElement;
        }
    }
}
