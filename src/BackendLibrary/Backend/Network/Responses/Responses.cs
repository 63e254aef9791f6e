namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>
    /// Error types, common in all questions.
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// Default is last (6) rather than 0, so an unset ErrorType reads as BadRequest, not
        /// Default. Adding a member before Default shifts its number.
        /// </summary>
        BadRequest,
        ForceUpdate,
        InternalError,
        NotRegistered,
        BadServer,
        Wipe,
        /// <summary>
        /// This is for default cases, where we do not expect server errors.
        /// </summary>
        Default
    }

    /// <summary>
    /// Known reasons for a rejected pending update.
    /// </summary>
    public enum PendingRejectedReason
    {
        /// <summary>
        /// An unset reason is Error (0).
        /// </summary>
        Error,
        LowCredit,
        NotFound
    }
}
