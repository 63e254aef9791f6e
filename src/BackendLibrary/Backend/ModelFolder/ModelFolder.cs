namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// None is 0, so an unset FeedbackType is None. Default (1) has to be assigned explicitly.
    /// </summary>
    public enum FeedbackType
    {
        /// <summary>No feedback</summary>
        None = 0,
        /// <summary>Default value (when not yet set)</summary>
        Default = 1,
        /// <summary>Feedback about the kitchen</summary>
        Kitchen = 2,
        /// <summary>Feedback about the service</summary>
        Service = 3,
    }

    /// <summary>
    /// Default sits at 7 with a real hint at 8 after it, so it is not a last-value marker. An unset
    /// HintType is MainScreenBonusCard (0).
    /// </summary>
    public enum HintType
    {
        MainScreenBonusCard = 0,
        MainScreenFirstPresent = 1,
        PresentScreenPoints = 2,
        PresentScreenHowToGetPresent = 3,
        SumScreenHowToUseBonusCard = 4,
        MainScreenDoNotForgetBonusCard = 5,
        IxteNixMainScreenHint = 6,
        Default = 7,
        DigitalQrCodeButtonHint = 8,
    }

    /// <summary>
    /// Values are implicit (Present 0, Offer 1, MenuItem 2), so inserting or reordering members
    /// changes them.
    /// </summary>
    public enum MenuCardType
    {
        /// <summary>Card is a present</summary>
        Present,
        /// <summary>Card is an offer</summary>
        Offer,
        /// <summary>Card is a menu item</summary>
        MenuItem
    }

    /// <summary>
    /// Numbers are explicit, and an unset PendingType is Present (0).
    /// </summary>
    public enum PendingType
    {
        Present = 0,
        BonusCard = 1,
        DiscountCard = 2,
        PayWithPointsCard = 3,
    }

    /// <summary>
    /// Next steps after clicking a rete app button on a market dialog
    /// </summary>
    public enum RateAppOnMarketAnswerType
    {
        /// <summary>
        /// Agree to rate the app on market
        /// </summary>
        Agree,

        /// <summary>
        /// Negative answer, do not disturb anymore
        /// </summary>
        DoNotDisturb,

        /// <summary>
        /// Maybe later answer
        /// </summary>
        Later
    }

    /// <summary>
    /// An unset UpdateType is Polite (0), so Force must be set explicitly.
    /// </summary>
    public enum UpdateType
    {
        Polite,
        Force
    }
}
