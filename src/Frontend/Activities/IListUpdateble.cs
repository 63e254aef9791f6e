/*
 * Marks a screen that can rebuild its list of payment methods on request.
 */
using Android.App;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Java.Lang;
using TorriDor;

namespace Frontend.Activities
{
    public interface IListUpdateble
    {
        void UpdatePaymentMethodsList();
    }
}
