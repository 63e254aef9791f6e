/*
 * Implements a text form field: a TextInputLayout wrapping an EditText, used for plain,
 * capitalized, email, phone, password, multiline and numeric answers. The Field constructor
 * inflates the layout and prefills the phone prefix for an unanswered phone field. It clears the
 * error on every edit, calls the virtual Init so subclasses can customize, and then adds the root
 * view. The input type is not set during construction; callers apply it afterwards through
 * SetInputTypeBySubtype or SetInputTypeByType. A phone subtype also installs PhoneInputFilter,
 * which validates the text each edit would produce.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.FormProxy;

using Random = Java.Util.Random;

namespace Modules.NativeForms
{
    public class FormTextInput : FrameLayout, IFormProxy
    {
        protected Field Field;
        protected EditText EditText;
        protected TextInputLayout TextInputLayout;

        protected FormTextInput(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public FormTextInput(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public FormTextInput(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FormTextInput(Context context) : base(context)
        {
        }

        public FormTextInput(Context context, Field field) : base(context)
        {
            Field = field;
            BaseInit(context);
        }

        /// <summary>
        /// Kept so SetInputTypeBySubtype can change the root height. It is assigned only by the
        /// Field constructor.
        /// </summary>
        private View _root;

        private void BaseInit(Context context)
        {
            // Inflating with this as parent but not attaching gives _root layout parameters
            // generated by this FrameLayout. AddView then attaches it after Init.
            _root = LayoutInflater.From(context).Inflate(Resource.Layout.form_text, this, false);
            TextInputLayout = _root.FindViewById<TextInputLayout>(Resource.Id.textInputLayout);
            EditText = TextInputLayout.EditText;
            if (Field.EnteredAnswer == null && Field.Subtype == ControlSubtype.Phone) {
                // SetText is virtual, so a subclass override runs here, before Init and before the
                // subclass constructor body.
                SetText(LpBackend.Instance.PhonePrefix);
            }

            // Any edit clears the error, including the one set by HightlightWrongAnswer.
            EditText.TextChanged += (sender, args) => { TextInputLayout.Error = ""; };
            Init(context);
            AddView(_root);
        }

        protected virtual void Init(Context context)
        {
            TextInputLayout.Hint = Field.Title;
            // On gaining or losing focus, the cursor moves to the end of the text.
            EditText.FocusChange += (sender, args) => { EditText.SetSelection(EditText.Text.Length); };
        }

        public virtual EnteredAnswer GetAnswer()
        {
            // Returns the raw text, which for an untouched phone field is just the prefix.
            return new EnteredAnswer(Field, EditText.Text);
        }

        public Field GetField()
        {
            return Field;
        }

        public void HightlightWrongAnswer()
        {
            // A single space is non-empty, so the layout shows its error state without any visible
            // message. The next edit clears it.
            TextInputLayout.Error = " ";
        }

        public void SetFocusToAnswer()
        {
            EditText.RequestFocus();
        }

        public void SetInputTypeBySubtype(ControlSubtype fieldSubtype)
        {
            // Subtypes without a case leave the input type unchanged.
            switch (fieldSubtype) {
                case ControlSubtype.Plain: {
                    EditText.InputType = InputTypes.ClassText;
                    EditText.SetLines(1);
                    break;
                }
                case ControlSubtype.CamelCase: {
                    EditText.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
                    EditText.SetLines(1);
                    break;
                }
                case ControlSubtype.Email: {
                    EditText.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
                    EditText.SetLines(1);
                    break;
                }
                case ControlSubtype.Phone: {
                    EditText.InputType = InputTypes.ClassPhone;
                    // SetFilters replaces any filters already on the EditText with the phone
                    // filter alone.
                    EditText.SetFilters(new IInputFilter[] { new PhoneInputFilter() });
                    EditText.SetLines(1);
                    break;
                }
                case ControlSubtype.Password: {
                    EditText.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                    EditText.SetLines(1);
                    break;
                }
                case ControlSubtype.Multiline: {
                    EditText.InputType = InputTypes.ClassText | InputTypes.TextFlagMultiLine;
                    // Multiline allows up to 999 lines and lets the root grow with its content
                    // instead of fixing it to one line.
                    EditText.SetMaxLines(999);
                    _root.LayoutParameters.Height = LayoutParams.WrapContent;
                    break;
                }
            }
        }

        public void SetInputTypeByType(ControlType number)
        {
            // Only ControlType.Number changes anything. Other values leave the current input type.
            if (number == ControlType.Number) {
                EditText.InputType = InputTypes.ClassNumber;
                EditText.SetLines(1);
            }
        }

        protected void SetTextWithoutAnimation(string s)
        {
            // With hint animation off, the floating hint moves straight to its collapsed position
            // when text is set programmatically, and animation is restored afterwards.
            TextInputLayout.HintAnimationEnabled = false;
            EditText.Text = s;
            TextInputLayout.HintAnimationEnabled = true;
        }

        public virtual void SetText(string s)
        {
            SetTextWithoutAnimation(s);
        }
    }

    /// <summary>
    /// Builds the text that would result from an edit, made of dest before dstart, the inserted
    /// source range and dest after dend, and checks it with RegularExpressions.InputPhoneNumber.
    /// For example, typing "3" at the end of "+12" checks "+123". Returning null accepts the edit
    /// unchanged, and returning an empty string drops the inserted characters. Deletions, where end
    /// equals start, are always accepted.
    /// </summary>
    class PhoneInputFilter : Java.Lang.Object, IInputFilter
    {
        public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            //Here we must guarantee not empty string request
            if (end > start) {
               string s= dest.ToString();
                 //Concatenating string to validate resulting string not source one
                if (RegularExpressions.InputPhoneNumber(s.Substring(0,dstart)+Java.Lang.ICharSequenceExtensions.SubSequence(source,start,end)+ s.Substring(dend))) {
                    return null;
                }
                return new Java.Lang.String("");
            }
            return null;
        }
    }
}
