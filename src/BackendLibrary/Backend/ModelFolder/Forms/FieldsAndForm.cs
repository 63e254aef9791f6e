/*
 * Defines form fields, question fields and forms. Field holds the control type and subtype, the
 * options sorted by priority and the entered answer, and IsAnswerCorrect checks an answer against
 * them. QuestionField maps a question type onto a control type and subtype in its base constructor
 * call. Form sorts its fields by priority when built. After deserialization each field points its
 * EnteredAnswer back at itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Questions;

namespace BackendLibrary.Backend.ModelFolder.Forms
{
    /// <summary>
    /// A field of a form (get-form) or a question (partner info, form card): its control, title, options and entered answer
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(QuestionField))]
    public class Field
    {
        [DataMember] public int Id;
        [DataMember] public ControlType Type;
        [DataMember] public ControlSubtype Subtype;
        [DataMember] public string Title;
        [DataMember] public bool Required;
        [DataMember] public int Priority;
        [DataMember] public List<Answer> Answers;
        /// <summary>
        /// Null until the user answers; its Field is restored after deserialization.
        /// </summary>
        [DataMember] public EnteredAnswer EnteredAnswer;

        public Field(int id, ControlType type, ControlSubtype subtype, string title, bool required, int priority, List<Answer> answers)
        {
            Id = id;
            Type = type;
            Subtype = subtype;
            Title = title;
            Required = required;
            Priority = priority;
            // Options are kept highest priority first; a null list becomes empty.
            Answers = (answers ?? new List<Answer>()).OrderByDescending(answer => answer.Priority).ToList();
        }

        /// <summary>
        /// Restores the answer's back-reference to its field after deserialization.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (EnteredAnswer != null)
                EnteredAnswer.Field = this;
        }

        public bool HasAnswer()
        {
            // Whitespace-only text counts as no answer.
            return EnteredAnswer != null && !string.IsNullOrWhiteSpace(EnteredAnswer.ToString());
        }

        /// <summary>Higher priority first</summary>
        public static int PriorityComparator(Field first, Field second)
        {
            // Reversed comparison, so a field with priority 5 comes before one with 2.
            return second.Priority.CompareTo(first.Priority);
        }

        /// <summary>
        /// Checks the answer against the field: required, known options, e-mail/phone/number format, date (in the future if asked), time
        /// </summary>
        public bool IsAnswerCorrect(EnteredAnswer enteredAnswer, bool dateOnlyInFuture)
        {
            // Text blocks take no input and always pass.
            if (Type == ControlType.TextBlock)
                return true;
            // A missing answer passes only when the field is optional.
            if (enteredAnswer == null)
                return !Required;

            object value = enteredAnswer.Value;
            string text = enteredAnswer.ToString();

            // Checked before the text, so a required checkbox needs the value true itself; false
            // or a non-bool value fails.
            if (Subtype == ControlSubtype.Checkbox)
                return !Required || (value is bool && (bool) value);

            // Empty or whitespace text counts as no answer, so only required fields fail.
            if (string.IsNullOrWhiteSpace(text))
                return !Required;

            // no CDATA breaking in answers
            if (text.Contains("]]"))
                return false;

            if (Type == ControlType.Select)
            {
                // Takes a List<int> value, or a single int wrapped in a list.
                var ids = value as List<int> ?? (value is int ? new List<int> {(int) value} : null);
                if (ids == null)
                {
                    int id;
                    // Otherwise parses the text as comma-separated ids; a part that is not a
                    // number becomes int.MinValue, so it matches no option. Example: "3, 7" gives
                    // [3, 7].
                    ids = text.Split(',').Select(part => int.TryParse(part.Trim(), out id) ? id : int.MinValue).ToList();
                }
                // Every id must match an option; for example [3, 7] passes only when options 3 and
                // 7 both exist.
                return ids.Count > 0 && ids.All(id => Answers.Any(answer => answer.Id == id));
            }

            if (Type == ControlType.Date)
            {
                DateTime date;
                if (!LpDateTime.ParseFromServerDateFormat(text, out date))
                    return false;
                // Compares dates only, so today passes when dateOnlyInFuture is set.
                return !dateOnlyInFuture || date.Date >= LpDateTime.Now.Date;
            }

            if (Type == ControlType.Time)
            {
                TimeSpan time;
                return LpDateTime.ParseFromServerTimeFormat(text, out time);
            }

            // Format checks for email, phone and number subtypes apply to any control type that
            // reaches here.
            switch (Subtype)
            {
                case ControlSubtype.Email:
                    return RegularExpressions.IsEmailCorrect(text);
                case ControlSubtype.Phone:
                    return RegularExpressions.IsPhoneCorrect(text);
                case ControlSubtype.Number:
                    return RegularExpressions.IsNumberCorrect(text);
            }
            // A Number control is checked as a number unless its subtype is Spinner.
            if (Type == ControlType.Number && Subtype != ControlSubtype.Spinner)
                return RegularExpressions.IsNumberCorrect(text);

            // Everything else, such as plain text, passes once non-empty and free of "]]".
            return true;
        }

        public override string ToString()
        {
            return "Field " + Id + " " + Type + "/" + Subtype + " (" + Title + ")";
        }
    }

    /// <summary>
    /// A personal info / form card question (sync, partner info): question type, meta data, when to ask it
    /// </summary>
    [Serializable]
    [DataContract]
    public class QuestionField : Field
    {
        [DataMember] public QuestionFieldType QuestionType;
        [DataMember] public QuestionFieldMeta MetaData;
        [DataMember] public string Placeholder;
        [DataMember] public WhenShow WhenShow;

        /// <summary>
        /// The control type and subtype are derived from the question type before the base
        /// constructor runs.
        /// </summary>
        public QuestionField(int id, QuestionFieldType questionType, int priority, bool required, string title, List<Answer> answers,
            QuestionFieldMeta metaData, string placeholder, WhenShow whenShow)
            : base(id, ToControlType(questionType), ToControlSubtype(questionType), title, required, priority, answers)
        {
            QuestionType = questionType;
            MetaData = metaData;
            Placeholder = placeholder;
            WhenShow = whenShow;
        }

        public static ControlType ToControlType(QuestionFieldType type)
        {
            // Unlisted question types fall back to a plain Text control.
            switch (type)
            {
                case QuestionFieldType.EditNumber: return ControlType.Number;
                case QuestionFieldType.Date: return ControlType.Date;
                case QuestionFieldType.Time: return ControlType.Time;
                case QuestionFieldType.Combobox: return ControlType.Select;
                case QuestionFieldType.TextOnly: return ControlType.TextBlock;
                default: return ControlType.Text;
            }
        }

        public static ControlSubtype ToControlSubtype(QuestionFieldType type)
        {
            // EditNumber maps to both ControlType.Number and ControlSubtype.Number, so it is
            // checked in the subtype switch of IsAnswerCorrect.
            switch (type)
            {
                case QuestionFieldType.EditPhone: return ControlSubtype.Phone;
                case QuestionFieldType.EditEmail: return ControlSubtype.Email;
                case QuestionFieldType.EditNumber: return ControlSubtype.Number;
                case QuestionFieldType.Toggle: return ControlSubtype.Checkbox;
                case QuestionFieldType.Combobox: return ControlSubtype.Dropdown;
                case QuestionFieldType.Password: return ControlSubtype.Password;
                case QuestionFieldType.MutliLineEditText: return ControlSubtype.Multiline;
                case QuestionFieldType.TextOnly: return ControlSubtype.Paragraph;
                case QuestionFieldType.EditText: return ControlSubtype.SingleLine;
                default: return ControlSubtype.Plain;
            }
        }
    }

    /// <summary>
    /// A form loaded by get-form (lpform:// buttons, digital ordering processes), kept in Model.Forms by id and version
    /// </summary>
    [Serializable]
    [DataContract]
    public class Form
    {
        [DataMember] public int Id;
        [DataMember] public long Version;
        [DataMember] public string Header;
        [DataMember] public string SubmitButton;
        [DataMember] public string FormProcessingText;
        [DataMember] public List<Field> Fields;

        public Form(int id, long version, string header, string submitButton, string formProcessingText, List<Field> fields)
        {
            Id = id;
            Version = version;
            Header = header;
            SubmitButton = submitButton;
            FormProcessingText = formProcessingText;
            Fields = fields ?? new List<Field>();
            // Sorts the list passed in, so the caller's list is reordered too; List.Sort is not
            // stable, so fields with equal priority may change order.
            Fields.Sort(Field.PriorityComparator);
        }
    }
}
