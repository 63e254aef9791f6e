/*
 * Submits the answers of one form card and reports the server's verdict. The post blocks on
 * .Result, and the loading indicator is hidden as soon as it returns. The parsed reply then
 * chooses the message: on success an OK message whose callback returns to the main screen,
 * followed by a scheduled sync, and otherwise the server's result text alone.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Network;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;

namespace BackendLibrary.Backend.TasksFolder
{
    public class SendFormCardAnswersTask : Task
    {
        private readonly BackendLibrary.Backend.ModelFolder.Cards.Coupons.FormCard _formCard;
        
        public SendFormCardAnswersTask(BackendLibrary.Backend.ModelFolder.Cards.Coupons.FormCard formCard) : 
            base("SendFormCardAnswersTask", false)
        {
            _formCard = formCard;
        }

        public override void ExecuteTask()
        {
            var data = new SubmitFormRequest(_formCard).GenerateRequestAndCatchExceptions();
            if (string.IsNullOrWhiteSpace(data))
                throw new LpEmptyRequestException();
            var response = ServerRequester.SendPostRequest(data, "submit-form").Result;
            // Hidden before the empty check, so the indicator is gone even when
            // LpNoResponseException is thrown next.
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            if (string.IsNullOrWhiteSpace(response))
                throw new LpNoResponseException();
            ApplyResponseToModel(new SubmitFormResponse(response));
        }

        private void ApplyResponseToModel(SubmitFormResponse response)
        {
            if (response.Success)
            {
                TorriDor.MessagesConstructor.CreateOkMessage(response.ResultText, () =>
                {
                    LpBackend.Instance.Frontend.ShowMainScreen();
                }, ApplicationScreenType.Default);
                // Scheduled only on success; a failed submission triggers no sync.
                Engine.ScheduleUberSync();
            }
            else
            {
                TorriDor.MessagesConstructor.CreateOkMessage(response.ResultText);
            }
        }
    }
}
