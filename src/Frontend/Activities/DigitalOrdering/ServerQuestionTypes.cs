namespace Frontend.Activities.DigitalOrdering
{
    /// <summary>
    /// UPDATE_TYPE codes of screen updates caused by the server's answers (beside 102/103 of the main screen)
    /// </summary>
    public enum ServerQuestionTypes
    {
        /// <summary>The digital ordering menu was checked against the server and changed</summary>
        ValidatingNodeConsistency = 104
    }
}
