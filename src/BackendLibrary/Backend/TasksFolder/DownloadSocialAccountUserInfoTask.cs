/*
 * Refreshes a social account's user info from its network and saves the model. It runs as a
 * non-necessary task named after the network type.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.SocialNetworks;

namespace BackendLibrary.Backend.TasksFolder
{
    public class DownloadSocialAccountUserInfoTask : Task
    {
        private readonly SocialAccount _socialAccount;

        public DownloadSocialAccountUserInfoTask(SocialAccount socialAccount) : base($"DownloadSocialAccountUserInfoTask: {socialAccount.NetworkType}", false)
        {
            _socialAccount = socialAccount;
        }

        public override void ExecuteTask()
        {
            // Nothing is fetched when the account's network is not logged in or there is no
            // internet connection; the task then ends without saving.
            if (!LpBackend.Instance.IsLoggedIn(_socialAccount.NetworkType))
            {
                return;
            }
            if (Engine.NetworkState == NetworkState.NoInternetConnection)
            {
                return;
            }

            SocialAccount.DownloadUserInfo(_socialAccount);
            // The save is scheduled only after the download call has returned.
            Engine.ScheduleSaveModelImmediately();
        }
    }
}
