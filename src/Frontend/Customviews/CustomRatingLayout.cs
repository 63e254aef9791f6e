/*
 * A five-star rating control inflated from its own layout. It holds the current rating in
 * _currentRating and redraws the stars whenever the rating changes. Each star is a TextView drawn
 * with an icon font: ManageStarsSelection shows the first N stars with the active glyph and the
 * rest with the inactive glyph. Tapping star N sets the rating to N and raises RatingBarChange,
 * while assigning Rating in code redraws without raising the event. An optional inactive color can
 * be read from XML attributes during Init.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Frontend.Helpers;
using Java.Lang;

namespace Frontend.Customviews
{
	class CustomRatingLayout : LinearLayout
    {
        /// <summary>
        /// The expected range is 0 to 5. Other values match no case in ManageStarsSelection, so the
        /// stars keep their previous look.
        /// </summary>
        protected int _currentRating;

        protected TextView _star1;
        protected TextView _star2;
        protected TextView _star3;
        protected TextView _star4;
        protected TextView _star5;

        /// <summary>
        /// The runtime uses this constructor to wrap an existing Java object. It skips Init, so the
        /// star fields stay unset.
        /// </summary>
        protected CustomRatingLayout(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public CustomRatingLayout(Context context) : base(context)
        {
            Init(context, null);
        }

        public CustomRatingLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context,attrs);
        }

        public CustomRatingLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Init(context,attrs);
        }

        public int Rating
        {
            get { return _currentRating; }
            // Setting the rating redraws the stars at once but does not fire RatingBarChange, so
            // changes made in code are not reported to listeners.
            set
            {
                _currentRating = value;
                ManageStarsSelection();
            }
        }

        public event System.EventHandler RatingBarChange;

        /// <summary>
        /// Returns true once at least one handler is attached to RatingBarChange.
        /// </summary>
        public bool isRatingChangeHandlerSet()
        {
            return RatingBarChange != null;
        }

        /// <summary>
        /// Inflates the star layout into this view with attachToRoot set, so FindViewById can then
        /// resolve the five star TextViews among the new children.
        /// </summary>
        private void Init(Context context, IAttributeSet attrs)
        {
            ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.custom_rating_bar, this, true);
            _star1 = FindViewById<TextView>(Resource.Id.ratingStar1text);
            _star2 = FindViewById<TextView>(Resource.Id.ratingStar2text);
            _star3 = FindViewById<TextView>(Resource.Id.ratingStar3text);
            _star4 = FindViewById<TextView>(Resource.Id.ratingStar4text);
            _star5 = FindViewById<TextView>(Resource.Id.ratingStar5text);

            // The default Color serves as "no color given"; a color attribute that resolves to 0
            // compares equal to it and is not applied.
            Color tmpColor = new Color();
            if (attrs != null)
            {
                // If reading the attributes throws a Java NullPointerException, Init returns at
                // once, leaving the stars undrawn and without click handlers.
                try
                {
                    // Reads the inactive-color attribute with 0 as the fallback. Recycle returns
                    // the TypedArray to the framework, so it must not be used afterwards.
                    Android.Content.Res.TypedArray backgroundAttributes = Context.ObtainStyledAttributes(attrs, Resource.Styleable.CustomRatingLayout);
                    tmpColor = backgroundAttributes.GetColor(Resource.Styleable.CustomRatingLayout_atStarsInactiveColor, 0);
                    backgroundAttributes.Recycle();
                }
                catch (NullPointerException) { return; }
            }

            if (tmpColor != new Color())
            {
                _star1.SetTextColor(tmpColor);
                _star2.SetTextColor(tmpColor);
                _star3.SetTextColor(tmpColor);
                _star4.SetTextColor(tmpColor);
                _star5.SetTextColor(tmpColor);
            }

            // _currentRating is still 0 here, so all five stars start inactive.
            ManageStarsSelection();

            // Each star's handler sets the rating to that star's position, redraws, and raises
            // RatingBarChange with this layout as sender. Tapping star 3 when the rating is
            // already 3 still raises the event.
            _star1.Click += (sender, args) =>
            {
                _currentRating = 1;
                ManageStarsSelection();
                if (RatingBarChange != null)
                {
                    RatingBarChange(this, System.EventArgs.Empty);
                }
            };
            _star2.Click += (sender, args) =>
            {
                _currentRating = 2;
                ManageStarsSelection();
                if (RatingBarChange != null)
                {
                    RatingBarChange(this, System.EventArgs.Empty);
                }
            };
            _star3.Click += (sender, args) =>
            {
                _currentRating = 3;
                ManageStarsSelection();
                if (RatingBarChange != null)
                {
                    RatingBarChange(this, System.EventArgs.Empty);
                }
            };
            _star4.Click += (sender, args) =>
            {
                _currentRating = 4;
                ManageStarsSelection();
                if (RatingBarChange != null)
                {
                    RatingBarChange(this, System.EventArgs.Empty);
                }
            };
            _star5.Click += (sender, args) =>
            {
                _currentRating = 5;
                ManageStarsSelection();
                if (RatingBarChange != null)
                {
                    RatingBarChange(this, System.EventArgs.Empty);
                }
            };
        }

        /// <summary>
        /// Worked case: a rating of 2 shows stars 1 and 2 active and stars 3 to 5 inactive, and a
        /// rating of 0 shows all five inactive.
        /// </summary>
        private void ManageStarsSelection()
        {
            switch (_currentRating)
            {
                case 0:
                    SetInactiveStar(_star1);
                    SetInactiveStar(_star2);
                    SetInactiveStar(_star3);
                    SetInactiveStar(_star4);
                    SetInactiveStar(_star5);
                    break;
                case 1:
                    SetActiveStar(_star1);
                    SetInactiveStar(_star2);
                    SetInactiveStar(_star3);
                    SetInactiveStar(_star4);
                    SetInactiveStar(_star5);
                    break;
                case 2:
                    SetActiveStar(_star1);
                    SetActiveStar(_star2);
                    SetInactiveStar(_star3);
                    SetInactiveStar(_star4);
                    SetInactiveStar(_star5);
                    break;
                case 3:
                    SetActiveStar(_star1);
                    SetActiveStar(_star2);
                    SetActiveStar(_star3);
                    SetInactiveStar(_star4);
                    SetInactiveStar(_star5);
                    break;
                case 4:
                    SetActiveStar(_star1);
                    SetActiveStar(_star2);
                    SetActiveStar(_star3);
                    SetActiveStar(_star4);
                    SetInactiveStar(_star5);
                    break;
                case 5:
                    SetActiveStar(_star1);
                    SetActiveStar(_star2);
                    SetActiveStar(_star3);
                    SetActiveStar(_star4);
                    SetActiveStar(_star5);
                    break;
            }

        }

        /// <summary>
        /// Both star helpers load the same icon font and differ only in the glyph text they assign.
        /// </summary>
        private void SetActiveStar(TextView textView)
        {
            var tf = FontsLoader.LoadTypeface(textView.Context, "icon_fonts.ttf");
            textView.SetTypeface(tf, TypefaceStyle.Normal);
            textView.Text = "B";
            textView.SetTextColor(Resources.GetColor(Resource.Color.bk_base));
        }

        private void SetInactiveStar(TextView textView)
        {
            var tf = FontsLoader.LoadTypeface(textView.Context, "icon_fonts.ttf");
            textView.SetTypeface(tf, TypefaceStyle.Normal);
            textView.Text = "C";
            textView.SetTextColor(Resources.GetColor(Resource.Color.bk_base));
        }
    }
}
