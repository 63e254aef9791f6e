namespace Frontend.Activities.DigitalOrdering
{
    /// <summary>
    /// Типы обновлений ("UPDATE_TYPE" в OnContentUpdated) для экранов цифрового заказа: Arg1 сообщений LpFrontend
    /// </summary>
    public static class EventTypes
    {
        /// <summary>
        /// These codes share the UPDATE_TYPE space with ServerQuestionTypes (104) and the main
        /// screen's 102/103, so new values must not reuse any of them.
        /// </summary>
        public static class UpdateStatus
        {
            /// <summary> UpdateDOCategoryPreviewImage: загружена картинка категории </summary>
            public const int CardUpdate = 118;

            /// <summary> UpdateDOPositionPreviewImage: загружена картинка позиции меню (CARD_ID - id позиции) </summary>
            public const int ImageLoaded = 119;
        }
    }
}
