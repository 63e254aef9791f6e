/*
 * Shows a frameless dialog that tints the screen except for one rectangle passed in the arguments,
 * with a description panel and a dismiss button. Touches inside the rectangle are handed to the
 * underlying activity, and a release there dismisses the dialog. On first creation the views start
 * invisible and, after the first layout pass, a circular reveal of the background is followed by
 * the panel's entrance. When the dialog is recreated from saved state, both views appear at once.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Utils.i18n;
using Frontend.Customviews;
using Frontend.Helpers;
using Frontend.Utils.Androidextensions;
using Java.Lang;

namespace Frontend.Activities.DigitalOrdering
{
    public class DigitalOrderingHintFragment : global::Utils.SafeDialogFragment
    {
        int _descriptionHeight;
        Rect _highLightZone;
        View _hintDescription;
        bool _firstStart;
        AnimationHint _animationHint;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetStyle(StyleNoFrame, Resource.Style.DigitalOrderingHintStyle);

            // The caller must put the rectangle and the panel height under these keys; the
            // rectangle is read in the root view's coordinates, since both the background and the
            // touch test use it directly.
            _highLightZone = (Rect)Arguments.GetParcelable("DO_HINT_RECT");
            _descriptionHeight = Arguments.GetInt("DO_HINT_DESCRIPTION_HEIGHT");
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
                                 Bundle savedInstanceState)
        {
            View rootView = inflater.Inflate(Resource.Layout.DigitalOrderingHintDialog, container, false);

            _hintDescription = rootView.FindViewById(Resource.Id.hintDescription);
            FrameLayout.LayoutParams layoutParams = (FrameLayout.LayoutParams)_hintDescription.LayoutParameters;
            // Subtracting the margins makes the panel's total height, margins included, equal the
            // passed height; for example, 300 px with 16 px top and bottom margins gives a 268 px
            // body.
            layoutParams.Height = _descriptionHeight - layoutParams.TopMargin - layoutParams.BottomMargin;

            rootView.FindViewById<TextView>(Resource.Id.hintDescriptionHeader).Text = I18N.DO_HINT_HEADER;
            TextView buttonOK = rootView.FindViewById<TextView>(Resource.Id.ok);
            buttonOK.Text = I18N.NOT_NOW;
            buttonOK.Click += (sender, e) =>
            {
                LpBackend.Instance.AnalyticsDissmissDOHint();
                Dismiss();
            };

            Color currentBackColor = new Color(ContextCompat.GetColor(Context, Resource.Color.colorPrimary));
            // Alpha 242 of 255 keeps the primary colour at about 95% opacity.
            currentBackColor.A = (byte)242;
            ViewCompat.SetBackground(rootView, new HintBackground(_highLightZone, currentBackColor));

            rootView.Touch += (sender, e) =>
            {
                // Only touches inside the highlighted rectangle are acted on: Down and Up are
                // forwarded so the control under the hole gets a full tap, while other actions
                // such as moves are not forwarded.
                if (_highLightZone.Contains(((int)e.Event.GetX()), ((int)e.Event.GetY())))
                {
                    switch (e.Event.Action)
                    {
                        case MotionEventActions.Down:
                            //pass touch event lower
                            Activity.DispatchTouchEvent(e.Event);
                            e.Handled = true;
                            break;
                        case MotionEventActions.Up:
                            Activity.DispatchTouchEvent(e.Event);
                            e.Handled = true;
                            LpBackend.Instance.AnalyticsDissmissDOHint();
                            Dismiss();
                            break;
                    }
                }
            };

            // A null saved state marks the first creation, which is the only case that runs the
            // entrance animations.
            _firstStart = (savedInstanceState == null);

            SetupAnimations(rootView);

            return rootView;
        }

        private void SetupAnimations(View rootView)
        {
            int centrCircleY = (_highLightZone.Bottom - _highLightZone.Top) / 2 + _highLightZone.Top;
            int centrCircleX = (_highLightZone.Right - _highLightZone.Left) / 2 + _highLightZone.Left;
            // The reveal radius is the larger of the vertical distances from the circle centre to
            // the screen's top and bottom; for example, centre y 400 on a 1920 px screen gives
            // max(1520, 400) = 1520.
            int backgroundMaxHeight = System.Math.Max(Activity.GetScreenHeightPx() - centrCircleY, centrCircleY);

            _animationHint = new AnimationHint(centrCircleX, centrCircleY,
                                               _descriptionHeight, backgroundMaxHeight);

            rootView.Visibility = _firstStart ? ViewStates.Invisible : ViewStates.Visible;
            _hintDescription.Visibility = _firstStart ? ViewStates.Invisible : ViewStates.Visible;

            // GlobalLayout can fire many times; the flag starts the animations once, after the
            // views have real sizes, and is then cleared so that later layouts do nothing.
            rootView.ViewTreeObserver.GlobalLayout += (sender, e) =>
            {
                if (_firstStart)
                {
                    StartAnimations();
                    _firstStart = false;
                }
            };
        }

        private void StartAnimations()
        {
            View rootView = View;
            rootView.Visibility = ViewStates.Visible;

            Android.Animation.Animator animator = _animationHint.AnimatieBackground(rootView);
            animator.AnimationEnd += (sender, e) =>
            {
                _hintDescription.Visibility = ViewStates.Visible;
                _animationHint.GetAnimationHintContainer(_hintDescription).Start();
            };

            animator.Start();
        }
    }
}
