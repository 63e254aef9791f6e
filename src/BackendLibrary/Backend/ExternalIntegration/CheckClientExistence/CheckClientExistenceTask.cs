/*
 * Asks the external integration server whether a phone number already belongs to a client, then
 * moves the UI to the next registration step. ExecuteTask serializes a
 * CheckClientExistenceRequest, posts it through EIServerRequester and blocks on .Result. A null or
 * blank reply shows the internet-required message, and the ERROR marker shows the first-launch
 * failure message. Otherwise the loading indicator is hidden and the parsed Found flag picks the
 * screen.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ExternalIntegration.RegisterNewClient;
using BackendLibrary.Backend.ExternalIntegration.SmsCodeRequest;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.Utils.i18n;
using TorriDor;

namespace BackendLibrary.Backend.ExternalIntegration.CheckClientExistence
{
    public class CheckClientExistenceTask : Task, IExternalRegistrationTask
    {
        private readonly string _phone;
        private readonly string _phoneToShow;
        private readonly bool _checkboxIsChecked;

        /// <summary>
        /// _phone is what gets sent to the server. _phoneToShow is only passed to the UI calls.
        /// </summary>
        public CheckClientExistenceTask(string phone, string phoneToShow, bool checkboxIsChecked = true) : base("CheckClientExistenceTask", true)
        {
            _phone = phone;
            _phoneToShow = phoneToShow;
            _checkboxIsChecked = checkboxIsChecked;
        }

        public override void ExecuteTask()
        {
            var request = new CheckClientExistenceRequest(_phone);
            var serializedRequest = request.GenerateRequestAndCatchExceptions();
            if (serializedRequest == null)
                throw new LpNoResponseException();

            var result = EIServerRequester.SendPostRequest(serializedRequest, "check-client-existence").Result;
            if (string.IsNullOrWhiteSpace(result))
            {
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
                return;
            }

            if (result == EIServerRequester.ERROR)
            {
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                MessagesConstructor.CreateFirstLaunchFailedUpMessage();
                return;
            }

            var savedData = new CheckClientExistenceResponse(result);
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            if (savedData.Found)
            {
                LpBackend.Instance.Frontend.ShowSmsAuthorizationScreen(_phoneToShow);
                return;
            }

            // When no client matches, a checked box (the default) shows a phone-not-found message,
            // and an unchecked one opens the registration form directly.
            if (_checkboxIsChecked)
                MessagesConstructor.CreateExternalRegistrationPhoneNotFoundMessage(_phoneToShow);
            else
                LpBackend.Instance.Frontend.ShowExternalRegistrationFormScreen(_phoneToShow);
        }
    }
}
