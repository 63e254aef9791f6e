/*
 * Fragment that builds a vertical form from a list of Field definitions. A factory method stores
 * the form kind and its key in the arguments, and OnCreate uses them to fetch the fields from the
 * backend. OnCreateView maps each field's type and subtype to a form control and pre-fills any
 * entered answer. GetAnswers then gathers the controls that implement IFormProxy, in display
 * order. OnCreate must run before OnCreateView, and GetAnswers works only once the view exists.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using Modules.NativeForms;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.FormProxy;
using System.Collections.Generic;
using TorriDor.Modules.DigitalOrdering;

namespace Frontend.Fragments
{
    public class NativeFormFragment : Fragment
    {
        /// <summary>
        /// Values are stored as ints in the arguments, so reordering members changes how an
        /// existing bundle is read.
        /// </summary>
        public enum Type
        {
            PersonalInfo,
            DeliveryForm,
            FormCard,
            DigigitalOrdering,
            Questionnaire
        }

        /// <summary>
        /// Argument keys; each factory fills only the keys its form kind reads in OnCreate.
        /// </summary>
        public const string FormType = "FormType";
        public const string WhenShowFlag = "WhenShowFlag";
        public const string CardId = "CardId";
        public const string FormId = "FORM_ID";
        public const string FormVersion = "FORM_VERSION";
        private Type _type;

        private LinearLayout _rootView;
        /// <summary>
        /// Set in OnCreate; a stored int that matches no case leaves it null, and OnCreateView then
        /// throws.
        /// </summary>
        public IEnumerable<Field> Fileds { get; private set; }

        /// <summary>
        /// For FormCard: the form is looked up by id and version.
        /// </summary>
        public static NativeFormFragment NewInstance(Type type, int formId, long formVersion)
        {
            var result = new NativeFormFragment();
            var args = new Bundle();
            args.PutInt(FormType, (int)type);
            args.PutInt(FormId, formId);
            args.PutLong(FormVersion, formVersion);
            result.Arguments = args;
            return result;
        }

        /// <summary>
        /// Stores only the kind; fits DeliveryForm and DigigitalOrdering, which read no extra key.
        /// </summary>
        public static NativeFormFragment NewInstance(Type type)
        {
            var result = new NativeFormFragment();
            var args = new Bundle();
            args.PutInt(FormType, (int)type);
            result.Arguments = args;
            return result;
        }

        /// <summary>
        /// For PersonalInfo, which filters questions by the WhenShow value.
        /// </summary>
        public static NativeFormFragment NewInstance(Type type, WhenShow whenShow)
        {
            var result = new NativeFormFragment();
            var args = new Bundle();
            args.PutInt(FormType, (int)type);
            args.PutInt(WhenShowFlag, (int) whenShow);
            result.Arguments = args;
            return result;
        }

        /// <summary>
        /// For Questionnaire, which reads the card id from the CardId key.
        /// </summary>
        public static NativeFormFragment NewInstance(Type type, int cardId)
        {
            var result = new NativeFormFragment();
            var args = new Bundle();
            args.PutInt(FormType, (int)type);
            args.PutInt(CardId, cardId);
            result.Arguments = args;
            return result;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Bundle.GetInt returns 0 for a missing key, so a fragment created without arguments
            // from a factory is treated as PersonalInfo.
            _type = (Type) Arguments.GetInt(FormType);

            switch (_type)
            {
                case Type.PersonalInfo:
                    Fileds = LpBackend.Instance.GetPersonalInfoQuestions((WhenShow) Arguments.GetInt(WhenShowFlag));
                    break;
                case Type.DeliveryForm:
                    Fileds = LpBackend.Instance.Menu.GetDeliveryQuestions();
                    break;
                case Type.Questionnaire:
                    var formId = Arguments.GetInt(CardId);
                    // The card must be a FormCard, otherwise the cast throws.
                    var card = (FormCard) LpBackend.Instance.GetCard(formId);
                    Fileds = card.FormQuestions;
                    break;
                case Type.DigigitalOrdering:
                    // Takes the order that is current when the fragment is created.
                    DOOrder order = LpBackend.Instance.DOEngine.CurrentOrder;
                    Fileds = order.Form.Fields;
                    break;
                case Type.FormCard:
                    var form = LpBackend.Instance.GetFormFromModel(Arguments.GetInt(FormId), Arguments.GetLong(FormVersion));
                    Fileds = form.Fields;
                    break;
            }
        }

        /// <summary>
        /// Scans only direct children of the form, so the result follows field order; children that
        /// are not IFormProxy, such as labels, are skipped. Calling this before OnCreateView throws
        /// because _rootView is null.
        /// </summary>
        public List<IFormProxy> GetAnswers()
        {
            var result = new List<IFormProxy>();
            for (int i = 0; i < _rootView.ChildCount; ++i)
            {
                var childView = _rootView.GetChildAt(i);
                if (childView is IFormProxy)
                    result.Add((IFormProxy) childView);
            }
            return result;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Uses the parent's Context, so the fragment needs a container view.
            _rootView = new LinearLayout(container.Context) {Orientation = Orientation.Vertical};
            _rootView.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);


            foreach (var field in Fileds)
            {
                switch (field.Type)
                {
                    case ControlType.Text:
                        // A checkbox gets no pre-filled answer.
                        if (field.Subtype == ControlSubtype.Checkbox)
                        {
                            _rootView.AddView(new FormCheckbox(container.Context, field));
                        }
                        else
                        {
                            var textInput = new FormTextInput(container.Context, field);
                            textInput.SetInputTypeBySubtype(field.Subtype);
                            // Pre-fills only when the stored answer value is a string.
                            if (field.EnteredAnswer != null && field.EnteredAnswer.Value is string)
                            {
                                textInput.SetText(field.EnteredAnswer.Value as string);
                            }
                            _rootView.AddView(textInput);
                        }

                        break;
                    case ControlType.Number:
                        if (field.Subtype == ControlSubtype.Spinner)
                        {
                            // The spinner gets no pre-filled answer from this code.
                            var spinner = new FormNumberPicker(container.Context, field);

                            _rootView.AddView(spinner);
                        }
                        else
                        {
                            var textInput = new FormTextInput(container.Context, field);
                            // The input type is chosen from the control type (Number), not from
                            // the subtype.
                            textInput.SetInputTypeByType(field.Type);
                            _rootView.AddView(textInput);
                            if (null != field.EnteredAnswer)
                            {
                                // Uses the answer object's ToString() rather than its Value.
                                textInput.SetText(field.EnteredAnswer.ToString());
                            }
                        }
                        break;
                    case ControlType.Date:
                        var inputDatePicker = new FormInputDatePicker(container.Context, field);
                        _rootView.AddView(inputDatePicker);
                        // Date and time pickers pre-fill only from string values.
                        if (field.EnteredAnswer != null && field.EnteredAnswer.Value is string)
                        {
                            inputDatePicker.SetText(field.EnteredAnswer.Value as string);
                        }
                        break;
                    case ControlType.Time:
                        var inputTimePicker = new FormInputTimePicker(container.Context, field);
                        _rootView.AddView(inputTimePicker);
                        if (field.EnteredAnswer != null && field.EnteredAnswer.Value is string)
                        {
                            inputTimePicker.SetText(field.EnteredAnswer.Value as string);
                        }
                        break;
                    case ControlType.Select:
                        // Select fields with any other subtype add no control.
                        switch (field.Subtype)
                        {
                            case ControlSubtype.Radio:
                            case ControlSubtype.RadioWithText:
                                var radio = new FormSelectRadio(container.Context, field);
                                _rootView.AddView(radio);
                                break;
                            case ControlSubtype.Multiselect:
                                _rootView.AddView(new FormCheckboxMultiselect(container.Context, field));
                                break;
                            case ControlSubtype.Dropdown:
                                _rootView.AddView(new FormSelectSpinner(container.Context, field));
                                break;
                        }
                        break;
                    case ControlType.TextBlock:
                        var label = new FromTextLabel(container.Context, field);
                        // Other subtypes keep the label's default text appearance.
                        switch (field.Subtype)
                        {
                            case ControlSubtype.Multiline:
                                TextViewCompat.SetTextAppearance(label.Text, Resource.Style.TextAppearance_LPCard_MultilineText);
                                break;
                            case ControlSubtype.Header:
                                TextViewCompat.SetTextAppearance(label.Text, Resource.Style.TextAppearance_LPCard_Header);
                                break;
                        }
                        _rootView.AddView(label);
                        break;
                }
            }

            return _rootView;
        }

    }
}
