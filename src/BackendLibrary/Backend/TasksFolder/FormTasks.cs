/*
 * Loads and submits server forms as background tasks. GetFormTask fetches one form with get-form,
 * swaps it into the shared model's form list under the model lock, schedules a save and then opens
 * the form screen. SumbitFormTask sends the filled form with submit-form and shows the server's
 * answer in a message. Both hide the loading indicator once the request is over, and both block in
 * ExecuteTask on their async method's Result.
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
    /// <summary>
    /// Loads a form (get-form) into Model.Forms; scheduled from an lpform:// button it then opens the form screen
    /// </summary>
    public class GetFormTask : Task
    {
        private readonly int _id;
        private readonly long _version;

        public GetFormTask(int id, long version) : base("GetFormTask")
        {
            _id = id;
            _version = version;
        }

        public override void ExecuteTask()
        {
            Form form;
            try
            {
                // Blocking on Result wraps any thrown exception in an AggregateException; the
                // finally still hides the indicator, and the exception means the form screen is
                // not opened.
                form = GetForm().Result;
            }
            finally
            {
                LpBackend.Instance.Frontend.HideLoadingIndicator();
            }
            // The screen is opened with the version that came back, which may differ from the one
            // requested.
            LpBackend.Instance.Frontend.ShowFormScreen(form.Id, form.Version);
        }

        public async System.Threading.Tasks.Task<Form> GetForm()
        {
            var data = new GetFormRequest(_id).GenerateRequestAndCatchExceptions();
            if (string.IsNullOrWhiteSpace(data))
            {
                throw new LpEmptyRequestException();
            }

            var response = await ServerRequester.SendPostRequest(data, "get-form");
            if (string.IsNullOrWhiteSpace(response))
            {
                throw new LpNoResponseException();
            }

            var form = new GetFormResponse(response).Form;
            if (form == null)
            {
                throw new LpNoResponseException();
            }
            // A version mismatch is only logged; the received form is still stored and returned.
            if (form.Version != _version)
            {
                LpLogger.LOG_W("Form " + _id + " came with version " + form.Version + " instead of " + _version);
            }

            // Removing every form with this id before adding leaves exactly one form with that id,
            // and the lock keeps other users of the list from seeing it half replaced.
            lock (Model.Lock)
            {
                Engine.Instance.Model.Forms.RemoveAll(oldForm => oldForm.Id == form.Id);
                Engine.Instance.Model.Forms.Add(form);
            }
            Engine.ScheduleSaveModelImmediately();
            return form;
        }
    }

    /// <summary>
    /// Sends the entered answers of a form (submit-form) and shows the server's result text
    /// </summary>
    public class SumbitFormTask : Task
    {
        private readonly Form _form;

        public SumbitFormTask(Form form) : base("SumbitFormTask")
        {
            _form = form;
        }

        public override void ExecuteTask()
        {
            var response = SumbitForm().Result;
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            // A null result covers a failed request build, a send error and an empty reply, and
            // all three show the generic unavailable message.
            if (response == null)
            {
                TorriDor.MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
            }
            else if (response.Success)
            {
                // On success the main screen opens only after the user confirms the message, while
                // ScheduleUberSync is called right away without waiting for the tap.
                TorriDor.MessagesConstructor.CreateOkMessage(response.ResultText, () =>
                {
                    LpBackend.Instance.Frontend.ShowMainScreen();
                }, ApplicationScreenType.Default);
                Engine.ScheduleUberSync();
            }
            else
            {
                TorriDor.MessagesConstructor.CreateOkMessage(response.ResultText);
            }
        }

        /// <summary>Result of the server, null when there was no answer</summary>
        public async System.Threading.Tasks.Task<SubmitFormResponse> SumbitForm()
        {
            var data = new SubmitFormRequest(_form).GenerateRequestAndCatchExceptions();
            if (string.IsNullOrWhiteSpace(data))
            {
                LpLogger.LOG_E("Can't generate submit-form request for form " + _form.Id);
                return null;
            }

            string response;
            try
            {
                // Send failures are caught here, so ExecuteTask sees null instead of an exception.
                response = await ServerRequester.SendPostRequest(data, "submit-form");
            }
            catch (System.Exception e)
            {
                LpLogger.LOG_W("submit-form failed", e);
                return null;
            }
            if (string.IsNullOrWhiteSpace(response))
            {
                return null;
            }
            return new SubmitFormResponse(response);
        }
    }
}
