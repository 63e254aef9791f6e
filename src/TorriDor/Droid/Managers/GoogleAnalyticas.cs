namespace TorriDor.Droid.Managers
{
    /// <summary>Ключи сервисов аналитики партнёра (пустой ключ - сервис не подключается)</summary>
    public static class GoogleAnalyticas
    {
        /// <summary>
        /// Both stay null until something assigns them.
        /// </summary>
        public static string TrackingId { get; set; }
        public static string AppsFlyerDeveloperKey { get; set; }
    }
}
