/*
 * Reports the view selected within a RecyclerView, together with the layout manager that holds it,
 * so the listener can act on the item currently snapped into place.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget.Helper;

namespace TorriDor.Droid.Utils
{
    public interface IPagerSnapHelperCallBack
    {
        void SelectedView(RecyclerView.LayoutManager layoutManager, View view);

    }

}
