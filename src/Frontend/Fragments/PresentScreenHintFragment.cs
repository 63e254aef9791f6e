/*
 * Full-screen translucent hint for the present screen that shows the user's current points next to
 * a present's price, plus up to two texts from the PresentScreenPoints hint. The present is picked
 * by the HINT_PRESENT_ID value inside the bundle passed to NewInstance. That bundle is nested in
 * the fragment arguments and read back in OnCreate before OnCreateView uses it. Tapping any of
 * three areas dismisses the dialog.
 */
using System;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Utils.i18n;
using Utils;

namespace Frontend.Fragments
{
    public class PresentScreenHintFragment : SafeDialogFragment
    {
        /// <summary>
        /// Arguments key under which the caller's bundle is nested whole.
        /// </summary>
        private const string HintViewBundle = "FIRST_VIEW_HINT_Y";
        private Bundle _hintViewBundle;
        private Present _present;

        public static PresentScreenHintFragment NewInstance(int type, Bundle bundle = null)
        {
            var fragment = new PresentScreenHintFragment();
            Bundle args = new Bundle();
            // The caller's bundle is stored whole; it must contain HINT_PRESENT_ID for
            // OnCreateView.
            args.PutBundle(HintViewBundle, bundle);
            fragment.Arguments = args;
            return fragment;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            _hintViewBundle = Arguments.GetBundle(HintViewBundle);
            SetStyle(DialogFragment.StyleNoTitle, Android.Resource.Style.ThemeTranslucentNoTitleBar);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var root = (ViewGroup) inflater.Inflate(Resource.Layout.HintPresentCounter, null);
            var hint = Hint.GetHintByType(HintType.PresentScreenPoints);

            var hintView1 = root.FindViewById<TextView>(Resource.Id.text_top);
            var hintView2 = root.FindViewById<TextView>(Resource.Id.text_bottom2);
            // The card found by that id is read as a Present so its price text can be shown below.
            _present = LpBackend.Instance.GetCard(_hintViewBundle.GetInt("HINT_PRESENT_ID")) as Present;

            // The middle text shows the user's points balance, next to the present's price.
            root.FindViewById<TextView>(Resource.Id.text_middle).Text = LpBackend.Instance.Points.ToString();
            bool isBonus;
            String priceText = _present.GetPriceTextToShow(out isBonus);
            root.FindViewById<TextView>(Resource.Id.item_points_text).Text = priceText;

            // Missing hint texts make their views Invisible rather than Gone, so the layout keeps
            // their space.
            if (hint?.Text1 != null)
            {
                hintView1.Visibility = ViewStates.Visible;
                hintView1.Text = hint.Text1.Value;
            }
            else
                hintView1.Visibility = ViewStates.Invisible;
            if (hint?.Text2 != null)
            {
                hintView2.Visibility = ViewStates.Visible;
                hintView2.Text = hint.Text2.Value;
            }
            else
                hintView2.Visibility = ViewStates.Invisible;

            TextView bottomHint = root.FindViewById<TextView>(Resource.Id.text_bottom);
            bottomHint.Text = I18N.PRESS_TO_CONTINUE;

            // The blinking animation is restarted on the "press to continue" line; ClearAnimation
            // first stops any earlier one on that view.
            Animation animationHint = AnimationUtils.LoadAnimation(Context, Resource.Animation.blinking_animation);
            bottomHint.ClearAnimation();
            bottomHint.StartAnimation(animationHint);

            // Three areas close the dialog on tap: the center item, the overall hint view and the
            // right item.
            root.FindViewById(Resource.Id.hint_item_center).Click += OnClickOnFreeSpace;
            root.FindViewById(Resource.Id.hint_view).Click += OnClickOnFreeSpace;
            root.FindViewById(Resource.Id.hint_item_right).Click += OnClickOnFreeSpace;

            return root;
        }

        private void OnClickOnFreeSpace(object sender, EventArgs eventArgs)
        {
            Dismiss();
        }
    }
}
