/*
 * Sends filled-in user answers to a separate user-data server, then hands the data over to the
 * regular sync. It returns early unless the model asks for sending, partner info is loaded and at
 * least one question has an answer. Exceptions are logged as warnings instead of being rethrown,
 * and the continuation runs through finally on every path, including the early returns.
 */
using System;
using System.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.TasksFolder
{
    public class SendUserDataTask : Task
    {
        private readonly Action _continuationAction;

        public SendUserDataTask(Action continuationAction = null) : base("SendUserDataTask", false)
        {
            _continuationAction = continuationAction;
        }

        public override void ExecuteTask()
        {
            try
            {
                if (!Engine.Instance.Model.NeedToSendUserDataOnPisServer)
                    return;
                
                //information hasn't downloaded yet
                if (Engine.Instance.Model.PartnerInfo == null)
                    return;
                
                //check that there is something to fill in
                if (Engine.Instance.Model.PartnerInfo.Questions.Count(q => !q.HasAnswer()) == Engine.Instance.Model.PartnerInfo.Questions.Count)
                    return;
                                    
                var addDeliveryOrderRequest = new SendUserDataRequest();
                var requestToServer = addDeliveryOrderRequest.GenerateRequestAndCatchExceptions();
                if (string.IsNullOrWhiteSpace(requestToServer))
                    throw new LpEmptyRequestException();
                // Posts to the model's UserDataServerAddress instead of the default server.
                var responseFromServer = ServerRequester.SendPostRequest(requestToServer, "send-user-data", 1, Engine.Instance.Model.UserDataServerAddress).Result;
                if (string.IsNullOrWhiteSpace(responseFromServer))
                    throw new LpNoResponseException();
                var response = new SendUserDataResponse(responseFromServer);
                
                ApplyResponseToModel(response);
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Cannot send user data because of exception: " + e.Message);
            }
            finally
            {
                _continuationAction?.Invoke();
            }
            
        }
        
         private void ApplyResponseToModel(SendUserDataResponse response)
        {
            if (!response.Result)
            {
                //we cannot show nor additional file nor error message
                LpLogger.LOG_W("Server does not accept user data");
            }
            // The flags change even when the server rejected the data, so later runs return early
            // and the next sync carries the user data instead.
            Engine.Instance.Model.NeedToSendUserDataOnPisServer = false;
            Engine.Instance.Model.NeedToSendUserDataInSync = true;
            Engine.ScheduleSync();
        }
    }
}
