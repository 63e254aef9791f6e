/*
 * Asks the external integration server to send a new SMS code to a phone number. ExecuteTask
 * serializes an SmsCodeRequestRequest, posts it through EIServerRequester and blocks on .Result.
 * Blank replies show the internet-required message, and the ERROR marker shows the first-launch
 * failure message. A parsed reply hides the loading indicator, then either restarts the SMS
 * authorization timer or shows the server's message.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ExternalIntegration.SmsCodeRequest;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.Utils.i18n;
using TorriDor;

namespace BackendLibrary.Backend.ExternalIntegration.SmsCodeRequest
{
    public class SmsCodeRequestTask : Task, IExternalRegistrationTask
    {
        private readonly string _phone;

        public SmsCodeRequestTask(string phone) : base("SmsCodeRequestTask", true)
        {
            _phone = phone;
        }

        public override void ExecuteTask()
        {
            var request = new SmsCodeRequestRequest(_phone);
            var serializedRequest = request.GenerateRequestAndCatchExceptions();

            // This check rejects an empty or whitespace-only body as well as null, throwing
            // LpEmptyRequestException.
            if (string.IsNullOrWhiteSpace(serializedRequest))
                throw new LpEmptyRequestException();

            var result = EIServerRequester.SendPostRequest(serializedRequest, "sms-code-request").Result;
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

            var savedData = new SmsCodeRequestResponse(result);
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            if (savedData.Result)
            {
                // Success only restarts the SMS authorization timer, and no screen change is
                // requested.
                LpBackend.Instance.Frontend.RestartSmsAuthorizationTimer();
                return;
            }

            MessagesConstructor.CreateCallToTechsupportMessage(savedData.Message);
        }
    }
}
