/*
 * Chooser rows for payment methods. Each row shows the method header with a left icon: a
 * fixed-size background rectangle with a picture scaled and centred inside it. The picture depends
 * on the method type and, for app bank cards, on the card brand. Only app bank cards get a visible
 * delete button, which passes the card to PaymentModule. The chooser starts with the module's
 * current method as selected.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using TorriDor;
using System;
using System.Linq;
using static TorriDor.PaymentModule;
using Frontend.Activities;
using Frontend.Activities.Viewhelpers;
using Frontend.Customviews;
using Android.Support.V4.Content;
using Frontend.Messages;
using static Android.Views.View;

namespace Modules.PaymentProcessing
{
    public class PaymentList : AbstactDialogChooser<PaymentMethod>
    {
        private readonly int _imageSize;
        private readonly int _imageInterPadding;

        /// <summary>
        /// Pixel sizes are read once here and shared by every row's icon layout.
        /// </summary>
        public PaymentList(Context context) : base(context)
        {
            _imageSize = Context.Resources.GetDimensionPixelSize(Resource.Dimension.payment_method_size);
            _imageInterPadding = Context.Resources.GetDimensionPixelSize(Resource.Dimension.payment_method_inter_padding);
            CurrentMethod = PaymentModule.Instance.GetCurrentPaymentMethod();
        }

        /// <summary>
        /// A null drawable from GetDrawable leaves the row without an icon. SetCompoundDrawables
        /// uses the drawables' own bounds, which is why GetDrawable sets them.
        /// </summary>
        protected override void SetupMethodText(TextView paymentText, PaymentMethod method)
        {
            paymentText.SetCompoundDrawables(GetDrawable(method, Resource.Drawable.RectangularIcon), null, null, null);
            paymentText.Text = method.Header;
        }

        /// <summary>
        /// The click handler captures this row's method, so a delete acts on that row's card.
        /// </summary>
        protected override void SetupDeleteButton(View deleteButton, PaymentMethod method)
        {
            if (method.Type == PaymentMethod.Types.BankCardApp)
            {
                deleteButton.Visibility = ViewStates.Visible;
                deleteButton.Click += (object sender, EventArgs args) =>
                {
                    PaymentModule.Instance.OnClickedDeleteBankCard(method.GetCard());
                };
            }
            else
            {
                deleteButton.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Returns null, meaning no icon, for unknown method types and for an app bank card whose
        /// card object is missing. Otherwise the result is a two-layer drawable of the rectangle
        /// under the picture, both sized to _imageSize.
        /// </summary>
        private Drawable GetDrawable(PaymentMethod method, int rectangleResource)
        {
            var rectangle = ContextCompat.GetDrawable(Context, rectangleResource);
            Drawable picture;
            switch (method.Type)
            {
                case PaymentMethod.Types.CacheCourier:
                    picture = ContextCompat.GetDrawable(Context, Resource.Drawable.Cash);
                    break;
                case PaymentMethod.Types.BankCardCourier:
                    picture = ContextCompat.GetDrawable(Context, Resource.Drawable.EmptyBankCard);
                    break;
                case PaymentMethod.Types.BankCardApp:
                    if (method.GetCard() != null)
                    {
                        switch (method.GetCard().Type)
                        {
                            case BankCard.Types.AmericanExpress:
                                picture = ContextCompat.GetDrawable(Context, Resource.Drawable.American_express);
                                break;
                            case BankCard.Types.DinersClub:
                                picture = ContextCompat.GetDrawable(Context, Resource.Drawable.Diners_club);
                                break;
                            case BankCard.Types.DiscoverCard:
                                picture = ContextCompat.GetDrawable(Context, Resource.Drawable.Discover);
                                break;
                            case BankCard.Types.Maestro:
                                picture = ContextCompat.GetDrawable(Context, Resource.Drawable.Maestro);
                                break;
                            case BankCard.Types.MasterCard:
                                picture = ContextCompat.GetDrawable(Context, Resource.Drawable.Mastercard);
                                break;
                            case BankCard.Types.Visa:
                                picture = ContextCompat.GetDrawable(Context, Resource.Drawable.Visa);
                                break;
                            // Card brands without their own image fall back to the empty card
                            // picture.
                            default:
                                picture = ContextCompat.GetDrawable(Context, Resource.Drawable.EmptyBankCard);
                                break;
                        }
                    }
                    else
                    {
                        picture = null;
                    }
                    break;
                case PaymentMethod.Types.AndroidPay:
                    picture = ContextCompat.GetDrawable(Context, Resource.Drawable.Android_pay);
                    break;
                case PaymentMethod.Types.AddNewCardB2PYD:
                    picture = ContextCompat.GetDrawable(Context, Resource.Drawable.EmptyBankCard);
                    break;
                default:
                    picture = null;
                    break;
            }

            if (picture != null)
            {
                var layerDrawable = new LayerDrawable(new Drawable[] { rectangle, picture });
                // The layer's bounds are set first; the picture's and rectangle's own bounds are
                // applied after it, so they are the last bounds those layers receive.
                layerDrawable.SetBounds(0, 0, _imageSize, _imageSize);

                FitIcon(picture, _imageSize);

                rectangle.SetBounds(0, 0, _imageSize, _imageSize);

                return layerDrawable;
            }

            return null;
        }

        /// <summary>
        /// Scales down only, never up. Padding is added to the longer side before comparing, so an
        /// icon fitting exactly still shrinks. Example: imageSize 48, icon 64x40, padding 8:
        /// maxSide 72, scale 0.667, size 42x26 after truncation, left (48-42)/2=3, top
        /// (48-26)/2=11, bounds (3,11,45,37). A 20x20 icon with the same padding (maxSide 28) keeps
        /// scale 1 and is centred at 14,14.
        /// </summary>
        private void FitIcon(Drawable drawable, int imageSize)
        {
            var scale = 1f;
            var maxSide = Math.Max(drawable.IntrinsicWidth, drawable.IntrinsicHeight) + _imageInterPadding;
            if (maxSide > imageSize)
            {
                scale = imageSize / (float)maxSide;
            }

            var iconWidth = (int)(drawable.IntrinsicWidth * scale);
            var iconHeight = (int)(drawable.IntrinsicHeight * scale);

            var topPos = (imageSize - iconHeight) / 2;
            var leftPos = (imageSize - iconWidth) / 2;

            drawable.SetBounds(leftPos, topPos, leftPos + iconWidth, topPos + iconHeight);
        }
    }
}
