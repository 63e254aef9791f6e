/*
 * Sends the entered promo code for checking and reacts to the server's verdict. The three
 * continuation actions lead back to the caller. The accepted one runs after the loading-screen
 * images have been loaded. The rejected one runs when the user dismisses the message. The fail one
 * runs when anything in ExecuteTask throws.
 */
using System.Collections.Generic;

using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.Backend.TasksFolder;

using TorriDor;

namespace BackendLibrary.Backend.TasksFolder
{
    public class CheckPromoCodeTask : Task
    {
        private readonly System.Action _acceptedContinuationAction;

        private readonly System.Action _rejectedContinuationAction;

        private readonly System.Action _failContinuationAction;

        public CheckPromoCodeTask(bool isNecessaryTask, System.Action acceptedContinuationAction, System.Action rejectedContinuationAction, System.Action failContinuationAction) : base("CheckPromoCodeTask", isNecessaryTask)
        {
            _acceptedContinuationAction = acceptedContinuationAction;
            _rejectedContinuationAction = rejectedContinuationAction;
            _failContinuationAction = failContinuationAction;
        }

        public override void ExecuteTask()
        {
            // Every exception, including ones thrown while applying the verdict, is swallowed here
            // and turned into the fail continuation, which may be null.
            try
            {

                var request = new CheckPromoCodeRequest();
                var requestContent = request.GenerateRequestAndCatchExceptions();
                if (string.IsNullOrWhiteSpace(requestContent))
                {
                    throw new LpEmptyRequestException();
                }

                var logLevel = IsNecessaryTask ? 3 : 1;
                var result = ServerRequester.SendPostRequest(requestContent, "check-promo-code", logLevel).Result;

                if (string.IsNullOrWhiteSpace(result))
                {
                    throw new LpNoResponseException();
                }

                var response = new CheckPromoCodeResponse(result);
                lock (Model.Lock)
                {
                    ApplyResponseToModel(response);
                }
            } catch
            {
                if (_failContinuationAction != null)
                {
                    _failContinuationAction();
                }
            }            
        }

        /// <summary>
        /// PhoneConfirmation is updated for every verdict. A result string other than the three
        /// below changes nothing else and shows no message.
        /// </summary>
        private void ApplyResponseToModel(CheckPromoCodeResponse response)
        {
            Engine.Instance.Model.PhoneConfirmation = response.PhoneConfirmation;
            switch (response.Result)
            {
                // Accepted and rejected both stop the promo code prompt for good, in the model and
                // in Engine, and save at once.
                case "accepted":
                    Engine.Instance.Model.DoNotAskUserAboutPromoCodeAnymore = true;
                    Engine.DoNotAskUserAboutPromoCodeAnymore = true;
                    Engine.ScheduleSaveModelImmediately();

                    var children = new List<Task>(2);
                    // Image loading is wrapped in a SyncTask and queued with high priority instead
                    // of running here, and the accepted continuation is handed to it. The loading
                    // indicator stays visible in this branch.
                    children.Add(new SyncTask(false, async () =>
                    {
                        var task = new LoadImagesOnLoadingScreenTask(true, _acceptedContinuationAction);
                        await task.DoTaskAndCatchExceptions();
                    }));

                    TaskDispatcher.Instance().AddHighPriorityListOfTasks(children);

                    break;
                // Retry leaves the flags alone, so the user can enter another code.
                case "retry":
                    LpBackend.Instance.Frontend.HideLoadingIndicator();
                    MessagesConstructor.CreateWrongPromoCodeMessage(response.ResultText);
                    return;
                case "rejected":
                    Engine.Instance.Model.DoNotAskUserAboutPromoCodeAnymore = true;
                    Engine.DoNotAskUserAboutPromoCodeAnymore = true;
                    Engine.ScheduleSaveModelImmediately();

                    LpBackend.Instance.Frontend.HideLoadingIndicator();
                    // The rejected continuation runs only after the user confirms the message.
                    MessagesConstructor.CreateOkMessage(response.ResultText, () => _rejectedContinuationAction(), ApplicationScreenType.Default);
                    return;
            }
        }
    }
}
