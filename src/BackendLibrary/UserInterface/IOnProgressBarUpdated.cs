/*
 * Groups the integer codes of UI update messages in a static class nested inside an otherwise
 * empty interface, so the code that sends messages and the activity handlers share one set of
 * numbers.
 */
namespace BackendLibrary.UserInterface
{
    public interface IOnProgressBarUpdated
    {
        /// <summary>Типы сообщений (Message.Arg1), которые LpFrontend шлёт в Handler активити</summary>
        public static class UpdateUiMessageTypes
        {
            /// <summary>
            /// Codes run from 100 to 119, with 106 absent. Each must stay unique, because a handler
            /// tells messages apart by this number alone.
            /// </summary>
            public const int ProgressBarUpdated = 100;
            public const int ServerUpdated = 101;
            public const int AppUpdated = 102;
            public const int CardChanged = 103;
            public const int BarcodeChanged = 104;
            public const int ScreenUpdated = 105;
            public const int LoyaltyCardActivation = 107;
            public const int Logout = 108;
            public const int CardsNotLoaded = 109;
            public const int BonusActivationIsAlreadyInProgressForError = 110;
            public const int ContentUpdateError = 111;
            public const int ShowProgressDialog = 112;
            public const int RemoveProgressDialog = 113;
            public const int GoogleSigninNotificationWithRecoverableError = 114;
            public const int BonusCardValidationModalDialogDismissed = 115;
            public const int ShowDigitalCodeOfBonusCardValidationTab = 116;
            public const int DisplayErrorText = 117;
            public const int ContentUpdateErrorWithHttpCode = 118;
            public const int CouldNotAddMoreCardsOfThatTypeError = 119;
        }
    }
}
