/*
 * Stores a user's social network account in the shared model under Model.Lock, one slot per
 * network, then asks the engine to save the model right away. ApplyTwitterId wraps a bare Twitter
 * id in a new account and goes through the same path.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.SocialNetworks;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// Аккаунты пользователя в социальных сетях, хранящиеся в модели.
    /// </summary>
    public static class SocialMethods
    {
        public static void AddAccount(SocialAccount account)
        {
            Model model = Engine.Instance.Model;
            lock (Model.Lock)
            {
                // A new account replaces any account already stored for the same network. A
                // network type not listed here is not stored, yet the save is still scheduled.
                switch (account.NetworkType)
                {
                    case SocialAccount.SocialNetworkType.Vkontakte: model.VkontakteAccount = account; break;
                    case SocialAccount.SocialNetworkType.Facebook: model.FacebookAccount = account; break;
                    case SocialAccount.SocialNetworkType.Google: model.GoogleAccount = account; break;
                    case SocialAccount.SocialNetworkType.Odnoklassniki: model.OdnoklassnikiAccount = account; break;
                    case SocialAccount.SocialNetworkType.Twitter: model.TwitterAccount = account; break;
                }
            }
            // Runs only after the lock has been released.
            Engine.ScheduleSaveModelImmediately();
        }

        public static void ApplyTwitterId(string id)
        {
            // The new account carries only the id, and it replaces any Twitter account already in
            // the model.
            AddAccount(new SocialAccount(SocialAccount.SocialNetworkType.Twitter) { Id = id });
        }
    }
}
