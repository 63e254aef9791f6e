/*
 * Vertical block of a QR image followed by a hint line and a digit line. The QrCodeType setter
 * alone switches the two text lines: QrCodeWithText shows both, and OnlyQrCode hides them (Gone).
 * SetHintText and SetDigits change only the text, so the lines stay hidden until the type allows
 * them.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Frontend.Customviews
{
    /// <summary>
    /// Validation block of a card screen: the QR code and, for presents, the digital code under it
    /// </summary>
    public class QrCodeValidation : LinearLayout
    {
        public enum ValidationType
        {
            OnlyQrCode,
            QrCodeWithText
        }

        private ValidationType _qrCodeType;

        public ImageView QrCode { get; private set; }
        public TextView CodeDigitalText { get; private set; }
        public TextView CodeDigitalHintText { get; private set; }

        protected QrCodeValidation(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public QrCodeValidation(Context context) : base(context)
        {
            Init(context);
        }

        public QrCodeValidation(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(context);
        }

        /// <summary>
        /// The order of the children fixes the layout: image, then hint, then digits.
        /// </summary>
        private void Init(Context context)
        {
            Orientation = Orientation.Vertical;
            QrCode = new ImageView(context);
            CodeDigitalHintText = new TextView(context);
            CodeDigitalText = new TextView(context);
            AddView(QrCode);
            AddView(CodeDigitalHintText);
            AddView(CodeDigitalText);
            // Assigned through the property after the text views exist, because the setter changes
            // their visibility; the block therefore starts out showing only the QR image.
            QrCodeType = ValidationType.OnlyQrCode;
        }

        public ValidationType QrCodeType
        {
            get { return _qrCodeType; }
            set
            {
                _qrCodeType = value;
                var textVisibility = value == ValidationType.QrCodeWithText ? ViewStates.Visible : ViewStates.Gone;
                CodeDigitalText.Visibility = textVisibility;
                CodeDigitalHintText.Visibility = textVisibility;
            }
        }

        public void SetHintText(string text)
        {
            CodeDigitalHintText.Text = text;
        }

        public void SetDigits(string digits)
        {
            CodeDigitalText.Text = digits;
        }
    }
}
