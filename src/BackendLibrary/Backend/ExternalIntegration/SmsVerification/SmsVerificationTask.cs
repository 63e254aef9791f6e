/*
 * Submits the SMS code the user entered for a phone number and acts on the server's verdict.
 * ExecuteTask serializes an SmsVerificationRequest, throws LpEmptyRequestException on a null or
 * blank body, and blocks on EIServerRequester.SendPostRequest. Blank replies and the ERROR marker
 * show the same messages as the other registration tasks. A parsed reply either schedules
 * follow-up engine work or reports a wrong code.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.Utils.i18n;
using TorriDor;

namespace BackendLibrary.Backend.ExternalIntegration.SmsVerification
{
    public class SmsVerificationTask : Task, IExternalRegistrationTask
    {
        private readonly string _phone;
        private readonly string _smsCode;

        public SmsVerificationTask(string phone, string smsCode) : base("SmsVerificationTask", true)
        {
            _phone = phone;
            _smsCode = smsCode;
        }

        public override void ExecuteTask()
        {
            var request = new SmsVerificationRequest(_phone, _smsCode);
            var serializedRequest = request.GenerateRequestAndCatchExceptions();

            if (string.IsNullOrWhiteSpace(serializedRequest))
                throw new LpEmptyRequestException();

            var result = EIServerRequester.SendPostRequest(serializedRequest, "sms-verification").Result;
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

            var savedData = new SmsVerificationResponse(result);
            // On acceptance the loading indicator stays up and control passes to
            // Engine.ScheduleAfterSmsVerificationNecessaryTasks. Only the rejection path hides the
            // indicator.
            if (savedData.Accepted)
            {
                Engine.ScheduleAfterSmsVerificationNecessaryTasks();
                return;
            }

            // The server's Message is not used here, and the user sees the fixed WRONG_CODE text.
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            MessagesConstructor.CreateOkMessage(I18N.WRONG_CODE);
        }
    }
}
