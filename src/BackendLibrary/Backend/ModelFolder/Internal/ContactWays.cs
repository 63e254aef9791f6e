namespace BackendLibrary.Backend.ModelFolder.Internal
{
    /// <summary>
    /// Contact type for contact ways
    /// </summary>
    public enum ContactType
    {
        /// <summary>
        /// Default is 7, not 0, so an unset ContactType reads as Twitter. Values are explicit and
        /// must not be renumbered.
        /// </summary>
        Twitter = 0,
        Facebook = 1,
        Vkontakte = 2,
        Instagram = 3,
        Odnoklassniki = 4,
        Foursquare = 5,
        Tripadvisor = 6,
        Default = 7,
        Email = 8
    }
}
