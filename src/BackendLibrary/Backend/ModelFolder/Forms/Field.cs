namespace BackendLibrary.Backend.ModelFolder.Forms
{
    /// <summary>
    /// Defines element visual presentation/behavior
    /// </summary>
    public enum ControlSubtype : int
    {
        /// <summary>
        /// Later members are numbered implicitly in order, so inserting one anywhere but the end
        /// changes the number of every member after it.
        /// </summary>
        Plain = 0,
        CamelCase,
        Email,
        Number,
        Phone,
        Password,
        Multiline,
        Spinner,
        Dropdown,
        Radio,
        RadioWithText,
        Multiselect,

        Header,
        Paragraph,
        SimpleHtml,
        Checkbox,
        SingleLine
    }

    /// <summary>
    /// Field control type
    /// </summary>
    public enum ControlType
    {
        Text,
        Number,
        Date,
        Time,
        Select,
        TextBlock
    }

    /// <summary>
    /// Determines the type of field, so that we can chceck it, while validating the form.
    /// </summary>
    public enum QuestionFieldMeta
    {
        Default = 0,
        Name = 1,
        Surname = 2,
        Birthday = 3,
        Phone = 4,
        Email = 5,
        Zip = 6
    }

    /// <summary>
    /// Enum that determines the behavior of the question.
    /// </summary>
    public enum QuestionFieldType
    {
        /// <summary>
        /// Numbers are explicit. QuestionField maps each type to a control type and subtype, and
        /// unmapped types fall back to Text and Plain.
        /// </summary>
        EditPhone = 0,
        EditEmail = 1,
        EditNumber = 2,
        EditText = 3,
        Date = 4,
        Toggle = 5,
        Combobox = 6,
        Password = 7,
        MutliLineEditText = 8,
        Time = 9,
        TextOnly = 10
    }

    /// <summary>
    /// Determines when question have to be shown
    /// </summary>
    public enum WhenShow
    {
        /// <summary>Always</summary>
        Default,
        FirstLaunch,
        SecondLaunch,
        AfterValidation,
        MessageBoxInsteadOfScreen,
        Never
    }
}
