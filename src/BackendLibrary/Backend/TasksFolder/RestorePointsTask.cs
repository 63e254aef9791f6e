/*
 * Asks the server to restore a user's points from an email or phone and reports the outcome
 * through messages. ExecuteTask checks that some identifier exists, posts the request while
 * blocking on the send, parses the reply and applies it under the model lock. ApplyResponseToModel
 * first hides the loading indicator, then shows one of three messages: success, a retry by email
 * when only a phone was given, or a tech-support message.
 */
using System.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;

namespace BackendLibrary.Backend.TasksFolder
{
    public class RestorePointsTask : Task
    {
        private readonly string _email;
        private readonly string _phone;

        public RestorePointsTask(string email, string phone, bool isNecessaryTask = false) : base("RestorePointsTask", isNecessaryTask)
        {
            _email = email;
            _phone = phone;
        }

        public override void ExecuteTask()
        {
            // Gives up only when all five identifiers are empty: the email, the phone and the ids
            // of the three linked social accounts. Any one of them lets the request go ahead,
            // although the request below is built from the email and phone alone.
            if (string.IsNullOrEmpty(_email) && string.IsNullOrEmpty(_phone) &&
                string.IsNullOrEmpty(Engine.Instance.Model.VkontakteAccount.Id) &&
                string.IsNullOrEmpty(Engine.Instance.Model.FacebookAccount.Id) &&
                string.IsNullOrEmpty(Engine.Instance.Model.GoogleAccount.Id))
            {
                LpLogger.LOG_W("No fields for restoring account");
                LpBackend.Instance.Frontend.ShowMainScreen();
                return;
            }
            
            var restoreAccountRequest = new RestoreAccountRequest(_email, _phone);
            string requestToServer = restoreAccountRequest.GenerateRequestAndCatchExceptions();
            if (string.IsNullOrWhiteSpace(requestToServer))
                throw new LpEmptyRequestException();
            // .Result blocks this thread until the post completes.
            var responseFromServer = ServerRequester.SendPostRequest(requestToServer, "restore-account", 1).Result;
            
            if (string.IsNullOrWhiteSpace(responseFromServer))
                throw new LpNoResponseException();
            
            var restorePointsResponse = new RestorePointsResponse(responseFromServer);
            
            // The reply is applied while holding Model.Lock, so the message calls in
            // ApplyResponseToModel also run under the lock.
            lock (Model.Lock)
            {
                ApplyResponseToModel(restorePointsResponse);
            }
        }

        private void ApplyResponseToModel(RestorePointsResponse response)
        {
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            
            if (response.Success)
            {
                TorriDor.MessagesConstructor.CreateOkMessage(response.ResultText, () =>
                {
                    LpBackend.Instance.Frontend.ShowMainScreen();
                }, ApplicationScreenType.Default);
                return;
            }
            
            //when we have only preferred phone
            if (!string.IsNullOrEmpty(_phone) && string.IsNullOrEmpty(_email))
            {
                //show restore by email message
                foreach (var question in Engine.Instance.Model.PartnerInfo.Questions.Where(q => q.Subtype == ControlSubtype.Email))
                {
                    // The loop body returns on its first pass, so only the first question of email
                    // subtype gets a message.
                    TorriDor.MessagesConstructor.ShowRestoreAccountEmailMessage((QuestionField)question, I18N.CANT_FIND_PHONE_IN_DATABASE + "\n\n" + I18N.MOVE_POINTS_BY_EMAIL, true);
                    
                    return;
                }

                // Reached only when the partner info has no email question.
                TorriDor.MessagesConstructor.CreateRestoreTechsupportMessage(I18N.MOVE_POINTS_BY_TECHSUPPORT2);
            }
            //when we have only email
            else TorriDor.MessagesConstructor.CreateRestoreTechsupportMessage(I18N.CANT_FIND_EMAIL_IN_DATABASE + "\n\n" + I18N.MOVE_POINTS_BY_TECHSUPPORT2);
        }
    }
}
