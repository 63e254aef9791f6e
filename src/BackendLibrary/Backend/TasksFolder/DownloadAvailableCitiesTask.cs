/*
 * Downloads the list of cities and districts, stores it in the model and settles the selected
 * city. A saved selection that still exists is restored and a single choice is picked
 * automatically. Otherwise the user is asked to choose, and cancelling exits the application. The
 * continuation action runs afterwards whether or not a message was shown.
 */
using System.Linq;

using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;

using TorriDor;

namespace BackendLibrary.Backend.TasksFolder
{
    public class DownloadAvailableCitiesTask : Task
    {
        private readonly System.Action _continuationAction;

        public DownloadAvailableCitiesTask(bool isNecessaryTask = true, System.Action continuationAction = null) : base("DownloadAvailableCitiesTask", isNecessaryTask)
        {
            _continuationAction = continuationAction;
        }

        public override void ExecuteTask()
        {
            var request = new GetCitiesRequest();
            var requestContent = request.GenerateRequestAndCatchExceptions();
            if (string.IsNullOrWhiteSpace(requestContent))
            {
                throw new LpEmptyRequestException();
            }

            var logLevel = IsNecessaryTask ? 3 : 1;
            var result = ServerRequester.SendPostRequest(requestContent, "get-cities", logLevel).Result;

            // If the dispatcher has no free thread, the reply is dropped and neither the model nor
            // the continuation is touched.
            if (!TaskDispatcher.Instance().IsThreadAvailable())
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(result))
            {
                throw new LpNoResponseException();
            }

            var response = new GetCitiesResponse(result);
            lock (Model.Lock)
            {
                ApplyResponseToModel(response);
            }

            _continuationAction?.Invoke();
        }

        private void ApplyResponseToModel(GetCitiesResponse response)
        {
            Engine.Instance.Model.TextToAskCity = response.TextToAskCity;
            Engine.Instance.Model.Cities = response.Cities;
            Engine.Instance.Model.Districts = response.Districts;

            // In the newer multicity mode, an empty district list leaves nothing to choose from.
            // The error is logged and the regular first-launch tasks are scheduled instead of
            // asking for a city.
            if (Engine.Instance.Model.Districts.Count == 0 && !Engine.Instance.IsOldMulticityFeature)
            {
                LpLogger.LOG_E("Multicity enabled, but districts list is empty. Continue loading like multicity is turned off.");
                Engine.ScheduleFirstLaunchNecessaryTasks();
                return;
            }

            // Zero means no city was saved. A saved id is accepted if it matches either a city or
            // a district, whichever mode is active. Example: saved id 7 with cities 3 and 7
            // restores 7 and reports it as selected; with only 3 and 5 it falls through and is
            // reset.
            if (Engine.Instance.PersistenceFields.SelectedCityId != 0)
            {
                if ((Engine.Instance.Model.Cities != null && Engine.Instance.Model.Cities.Any(arg => arg.Id == Engine.Instance.PersistenceFields.SelectedCityId)) ||
                    (Engine.Instance.Model.Districts != null && Engine.Instance.Model.Districts.Any(arg => arg.Id == Engine.Instance.PersistenceFields.SelectedCityId)))
                {
                    Engine.Instance.Model.SelectedCityId = Engine.Instance.PersistenceFields.SelectedCityId;
                    LpBackend.Instance.OnSelectedOnSelectCityMessage(Engine.Instance.PersistenceFields.SelectedCityId);
                    return;
                }
            }

            // A missing or stale selection is cleared in both the persisted fields and the model
            // before a new one is made.
            Engine.Instance.PersistenceFields.SelectedCityId = 0;
            Engine.Instance.Model.SelectedCityId = 0;

            if (Engine.Instance.IsOldMulticityFeature)
            {
                // With exactly one entry no question is shown, and that entry is selected
                // directly.
                if (response.Cities.Count == 1)
                {
                    LpBackend.Instance.OnSelectedOnSelectCityMessage(response.Cities[0].Id);
                    return;
                }

                MessagesConstructor.CreateOldSelectCityMessage(response.TextToAskCity, response.Cities, I18N.CONTINUE, "", () => LpBackend.Instance.Frontend.ExitApplication());
            } else
            {
                // The newer mode offers districts rather than cities, with the same one-entry
                // shortcut.
                if (response.Districts.Count == 1)
                {
                    LpBackend.Instance.OnSelectedOnSelectCityMessage(response.Districts[0].Id);
                    return;
                }

                MessagesConstructor.CreateSelectCityMessage(response.TextToAskCity, response.Districts, "", () => LpBackend.Instance.Frontend.ExitApplication(), true);
            }
        }

    }
}
