/*
 * EditText subclass whose only extra behaviour is SetLpPhoneStyle, which turns it into a phone
 * number field.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Widget;

namespace Frontend.Customviews
{
    /// <summary>
    /// EditText of the app's style; SetLpPhoneStyle makes it a phone number input
    /// </summary>
    public class StyledEditText : EditText
    {
        protected StyledEditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public StyledEditText(Context context) : base(context)
        {
        }

        public StyledEditText(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Sets the phone input class, which brings up a phone keypad, and keeps the text on one
        /// line.
        /// </summary>
        public void SetLpPhoneStyle()
        {
            InputType = InputTypes.ClassPhone;
            SetSingleLine(true);
        }
    }
}
