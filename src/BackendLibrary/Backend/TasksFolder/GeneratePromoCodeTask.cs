/*
 * Asks the server for an invite-a-friend promo code and stores it, with its expiration, in the
 * model. It runs as a non-necessary task and uses the default log level. Errors such as an empty
 * request or empty reply propagate to the caller.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.Backend.ModelFolder.Internal;

namespace BackendLibrary.Backend.TasksFolder
{
    public class GeneratePromoCodeTask : Task
    {
        public GeneratePromoCodeTask() : base("GeneratePromoCodeTask", false)
        {
        }

        public override void ExecuteTask()
        {
            try
            {
                var request = new GenerateInviteFriendPromoCodeRequest();
                var requestContent = request.GenerateRequestAndCatchExceptions();
                if (string.IsNullOrWhiteSpace(requestContent))
                {
                    throw new LpEmptyRequestException();
                }

                var result = ServerRequester.SendPostRequest(requestContent, "generate-invite-friend-promo-code").Result;

                if (string.IsNullOrWhiteSpace(result))
                {
                    throw new LpNoResponseException();
                }

                var response = new GenerateInviteFriendPromoCodeResponse(result);
                // The save is scheduled and the share view refreshed while Model.Lock is still
                // held.
                lock (Model.Lock)
                {
                    ApplyResponseToModel(response);
                    Engine.ScheduleSaveModelImmediately();
                    LpBackend.Instance.Frontend.UpdateSharePromoCode();
                }
            }
            finally
            {
                // The loading indicator is hidden on success and on any exception, including the
                // empty-request and empty-reply cases.
                LpBackend.Instance.Frontend.HideLoadingIndicator();
            }
        }

        private void ApplyResponseToModel(GenerateInviteFriendPromoCodeResponse response)
        {
            // The code and its expiration timestamp replace any earlier invite code as one new
            // object.
            Engine.Instance.Model.InviteFriendPromoCode = new InviteFriendPromoCode(response.Code, response.ExpirationTimestamp);
        }
    }
}
