/*
 * Sends a new client's phone, name and surname to the external integration server and routes the
 * UI on the answer. ExecuteTask serializes a RegisterNewClientRequest, throws
 * LpNoResponseException if that yields null, and blocks on EIServerRequester.SendPostRequest.
 * Blank replies show the internet-required message, and the ERROR marker shows the first-launch
 * failure message. A parsed reply hides the loading indicator and branches on Accepted.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ExternalIntegration.RegisterNewClient;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.Utils.i18n;
using TorriDor;

namespace BackendLibrary.Backend.ExternalIntegration.RegisterNewClient
{
    public class RegisterNewClientTask : Task, IExternalRegistrationTask
    {
        private readonly string _phone;
        private readonly string _name;
        private readonly string _surname;

        public RegisterNewClientTask(string phone, string name, string surname) : base("RegisterNewClientTask", true)
        {
            _phone = phone;
            _name = name;
            _surname = surname;
        }

        public override void ExecuteTask()
        {
            var request = new RegisterNewClientRequest(_phone, _name, _surname);
            var serializedRequest = request.GenerateRequestAndCatchExceptions();
            if (serializedRequest == null)
                throw new LpNoResponseException();

            var result = EIServerRequester.SendPostRequest(serializedRequest, "register-new-client").Result;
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

            var savedData = new RegisterNewClientResponse(result);
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            if (savedData.Accepted)
            {
                // On acceptance the SMS authorization screen opens with the raw _phone, because
                // this task holds no separate display form of the number.
                LpBackend.Instance.Frontend.ShowSmsAuthorizationScreen(_phone);
                return;
            }

            // A rejection shows the server's Message, which is an empty string when the reply had
            // no message element.
            MessagesConstructor.CreateCallToTechsupportMessage(savedData.Message);
        }
    }
}
