namespace BackendLibrary.Backend.EngineFolder.Network
{
    /// <summary>
    /// Current state of the network
    /// </summary>
    public enum NetworkState
    {
        /// <summary>
        /// Values follow declaration order, 0 to 3; inserting a member renumbers those after it.
        /// </summary>
        HasInternetButServiceUnvaliable,
        NoInternetConnection,
        NormalConnection,
        NotYetDetected
    }
}
