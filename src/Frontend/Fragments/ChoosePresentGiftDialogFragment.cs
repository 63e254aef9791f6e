/*
 * Two-item chooser for a present: the first item redeems it now, and the second adds it to a
 * digital order. Each item dismisses the dialog before passing the present id to the backend. The
 * id travels in the fragment arguments, so instances must come from NewInstance.
 */
using Android.OS;
using Android.Views;
using BackendLibrary;
using BackendLibrary.Utils.i18n;

namespace Frontend.Fragments
{
    /// <summary>
    /// Asks how to get a present: now (validation) or in a digital order
    /// </summary>
    public class ChoosePresentGiftDialogFragment : ChooserStyledDialogFragment
    {
        private const string PresentIdKey = "PRESENT_ID";
        private const string MenuIcon = "s";

        public static ChoosePresentGiftDialogFragment NewInstance(int presentId)
        {
            var fragment = new ChoosePresentGiftDialogFragment();
            var args = new Bundle();
            args.PutInt(PresentIdKey, presentId);
            fragment.Arguments = args;
            return fragment;
        }

        /// <summary>
        /// Read from the arguments at click time; a missing key gives 0.
        /// </summary>
        private int PresentId => Arguments.GetInt(PresentIdKey);

        protected override int ItemCount => 2;

        protected override string Title => I18N.DO_REDEEM_PRESENT_TITLE;

        protected override Item BindItem(int position, View view)
        {
            // Every position other than 0 is bound as the in-order item.
            if (position == 0)
            {
                view.Click += delegate
                {
                    Dismiss();
                    LpBackend.Instance.OnClickedGetPresentNowButton(PresentId);
                };
                return new Item(I18N.DO_REDEEM_PRESEN_NOW_HEADER, I18N.DO_REDEEM_PRESEN_NOW_DESCRIPTION, "");
            }

            view.Click += delegate
            {
                Dismiss();
                LpBackend.Instance.OnClickedToGetInOrderButton(PresentId);
            };
            return new Item(I18N.DO_REDEEM_PRESEN_IN_ORDER_HEADER, I18N.DO_REDEEM_PRESEN_IN_ORDER_DESCRIPTION, MenuIcon, true);
        }
    }
}
