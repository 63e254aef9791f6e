/*
 * Profile screen that lists every payment method from PaymentModule, not only the ones for the
 * current payment object. It supplies the base chooser activity with a PaymentList for rows, a
 * title, and the image and texts shown when the list is empty. It implements IListUpdateble, so
 * PaymentFrontend.UpdatePaymentMethodsList can refresh it while it is the current screen.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.App;
using Frontend.Activities;
using TorriDor;
using Frontend.Activities.Viewhelpers;

namespace Modules.PaymentProcessing
{
    [Activity(Theme = "@style/SyveTorTheme.BaseNoActionBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class MethodsProfileActivity : AbstactMethodsActivity<PaymentMethod>, IListUpdateble
    {
        /// <summary>
        /// PaymentList draws each row's icon and shows a delete button only for app bank cards.
        /// </summary>
        protected override AbstactDialogChooser<PaymentMethod> InitChooser()
        {
            return new PaymentList(this);
        }

        protected override string ActivityTitle
        {
            get
            {
                return PaymentModule.Instance.GetPaymentMethodsScreenTitle(true);
            }
        }

        protected override IList<PaymentMethod> MethodsList
        {
            get
            {
                return PaymentModule.Instance.GetAllPaymentMethods();
            }
        }

        protected override int EmptyImageResource
        {
            get
            {
                return Resource.Drawable.Empty_card_profile;
            }
        }

        protected override string EmptyTitleText
        {
            get
            {
                return PaymentTexts.EMPTY_CARDS_SCREEN_HEADER;
            }
        }

        protected override string EmptyDescriptionText
        {
            get
            {
                return PaymentTexts.EMPTY_CARDS_SCREEN_DESCRIPTION;
            }
        }
    }
}
