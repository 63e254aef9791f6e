/*
 * Asks the server for a digital code that matches a scanned QR string and shows it for a loyalty
 * card. Sending and parsing sit inside a catch-all, so a network, empty-reply or parse failure
 * leaves the response null. That failure becomes a generic 'function unavailable' message instead
 * of an exception. On success the code is stored on the card given to the constructor and shown by
 * the frontend; the loading indicator is hidden on both paths.
 */
namespace BackendLibrary.Backend.TasksFolder {
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.Backend.EngineFolder.Network;
    using BackendLibrary.Backend.Exceptions;
    using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
    using BackendLibrary.Backend.Network.Requests;
    using BackendLibrary.Backend.Network.Responses;
    using BackendLibrary.LogFolder;
    using BackendLibrary.Utils.i18n;
    using TorriDor;

    public class GetDigitalCodeForQrCodeTask : Task {
        private readonly string _qrString;
        private readonly LoyaltyCard _card;

        public GetDigitalCodeForQrCodeTask(string qrString, LoyaltyCard card) : base("", false) {
            _qrString = qrString;
            _card = card;
        }

        public override void ExecuteTask() {
            var generator = new GetDigitalCodeForQrCodeRequest(_qrString);
            var data = generator.GenerateRequestAndCatchExceptions();

            if (string.IsNullOrWhiteSpace(data)) {
                // This check is outside the try, so an empty generated request still throws out of
                // ExecuteTask.
                throw new LpEmptyRequestException();
            }

            Response response = null;
            try {
                var requestResult = ServerRequester.SendPostRequest(data, "get-digital-code-for-qrcode", 1, null, false, true);
                var stringResponse = requestResult.Result;

                if (string.IsNullOrWhiteSpace(stringResponse)) {
                    // Thrown only to reach the empty catch below, which turns it into the
                    // unavailable message.
                    throw new LpNoResponseException();
                }
                response = new GetDigitalCodeForQrCodeResponse(stringResponse);
            } catch {
            }

            // The type test is false for null too, so this branch handles every failure from the
            // try block.
            if (!(response is GetDigitalCodeForQrCodeResponse)) {
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                return;
            }

            LpBackend.Instance.Frontend.HideLoadingIndicator();
            // The code is kept on the card before it is shown, so code that reads
            // DigitalCodeForCurrentQrCode sees the value on screen.
            _card.DigitalCodeForCurrentQrCode = (response as GetDigitalCodeForQrCodeResponse).Code;
            LpBackend.Instance.Frontend.ShowDigitalLoyaltyCardCode((response as GetDigitalCodeForQrCodeResponse).Code);
        }
    }
}
