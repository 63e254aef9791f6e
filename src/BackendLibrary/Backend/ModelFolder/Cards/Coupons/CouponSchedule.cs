namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
    /// <summary>
    /// Определяет вид расписания
    /// </summary>
    public enum PeriodType
    {
        /// <summary>
        /// Привязанный к интервалу дат
        /// </summary>
        Interval,
        /// <summary>
        /// Привязанный к дням недели
        /// </summary>
        DaysOfWeek
    }
}
