/*
 * Ordinary menu position with a limit of 99 units and no coin. Its displayed price is a "from"
 * price when required modifier groups add cost.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    [Serializable]
    [DataContract]
    public class DOMenuPosition : DOPosition
    {
        public DOMenuPosition() : base()
        {
        }

        public override int MaxCountToUse
        {
            get { return 99; }
        }

        public override string FormattedPrice
        {
            get
            {
                // Adds the cheapest modifier price of each required group that has modifiers.
                // Example: price 5 with a required group at 1 and 2 gives 6, shown through
                // DO_FROM_PRICE. A total equal to Price is shown plainly, and a total of 0 or less
                // shows the free text.
                var basePrice = Price;

                if (GroupModifiers != null)
                {
                    if (GroupModifiers.Any(arg => arg.Required))
                    {
                        foreach (var modifier in GroupModifiers)
                        {
                            if (modifier.Required && modifier.Modifiers.Count > 0)
                            {
                                var min = modifier.Modifiers.Min(arg => arg.Price);
                                basePrice += min;
                            }
                        }
                    }
                }

                if (basePrice > 0)
                {
                    if (basePrice == Price)
                        return PaymentModule.FormatAmount(basePrice);
                        return I18N.DO_FROM_PRICE(PaymentModule.FormatAmount(basePrice));
                }
                return I18N.FREE;
            }
        }

        public override bool NeedToShowCoin => false;

        public override MainScreenElementType GetScreenCardType(BackendLibrary.ApplicationScreenType type = BackendLibrary.ApplicationScreenType.Default)
        {
            return MainScreenElementType.DOMenuPosition;
        }
    }
}
