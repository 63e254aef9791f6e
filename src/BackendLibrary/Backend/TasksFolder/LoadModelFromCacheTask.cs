/*
 * Restores the saved model at startup and rebuilds engine state from it. If the dispatcher thread
 * is unavailable or no cached model loads, the task just returns. Otherwise it requires a
 * registered client and at least one image server, and fails this necessary task if either is
 * missing. Between those checks it copies the promo-code flag, drops expired cards, sorts
 * sections, sets logging, re-queues unshown messages and may reset the delivery cart. It ends by
 * picking the first image server, loading geofencing and the cached menu, and adding the payment
 * and gift certificate modules whose cache files exist.
 */
namespace BackendLibrary.Backend.TasksFolder {
    using System.Linq;
    using BackendLibrary.Backend.Blackbox;
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.Backend.Exceptions;
    using BackendLibrary.CacheFolder;
    using BackendLibrary.LogFolder;
    using TorriDor;
    using TorriDor.Modules.DigitalOrdering.Tasks;

    public class LoadModelFromCacheTask : Task {
        public LoadModelFromCacheTask() : base("LoadModelFromCacheTask", true) {
        }

        public override void ExecuteTask() {
            if (!TaskDispatcher.Instance().IsThreadAvailable()) {
                return;
            }

            // A false result means nothing was restored; the task ends without throwing.
            if (!ModelCache.LoadModel()) {
                return;
            }
            Engine.DoNotAskUserAboutPromoCodeAnymore = Engine.Instance.Model.DoNotAskUserAboutPromoCodeAnymore;

            // An empty client id or a public id of 0 counts as unregistered and fails the task.
            if (string.IsNullOrEmpty(Engine.Instance.Model.ClientId) || Engine.Instance.Model.PublicId == 0) {
                throw new LpNecessaryTaskFailedException("Empty clientId in loaded model");
            }
            EngineUtils.FilterExpiredCards();
            Engine.Instance.Model.SortSections();
            // The model's log level, cast to int, becomes the minimum level sent to the server.
            LpLogger.MinLevelToServer = (int)Engine.Instance.Model.LogLevel;
            LpLogger.IdentifyCrashAnalytics(Engine.Instance.Model.PublicId.ToString());
            CreateMessagesFromCached();

            // When delivery is active and a menu exists, each model load empties the cart, resets
            // the payment option to the default, and saves the model so the cleared state
            // persists.
            if (Engine.Instance.Model.IsFeatureActive("delivery") && Engine.Instance.Model.Menu != null) {
                Engine.Instance.Model.Menu.SetDeliveryCartEmpty();
                Engine.Instance.Model.Menu.SelectedPaymentOption = PaymentMethod.Types.Default;
                Engine.ScheduleSaveModelImmediately();
            }

            if (Engine.Instance.Model.ImageServers == null || Engine.Instance.Model.ImageServers.Count == 0) {
                throw new LpNecessaryTaskFailedException("No imageServer found in cache");
            }
            // The first listed server is used; the check above guarantees there is at least one.
            Engine.CurrentImageServer = Engine.Instance.Model.ImageServers[0];
            Engine.GeofencingModule = GeofencingCache.Load();
            DOCache.LoadMenu();
            // A module is added only when its cache file exists and it has no instance yet, so
            // running this task again does not add it twice.
            if (Cache.FileExists("PaymentModule") && PaymentModule.Instance == null) {
                Engine.Instance.AddModule(PaymentModule.Initialize());
            }
            if (Cache.FileExists("GiftCertificatesModule") && GiftCertificatesModule.Instance == null) {
                Engine.Instance.AddModule(GiftCertificatesModule.Initialize());
            }
        }

        private void CreateMessagesFromCached() {
            // Only messages not yet shown are rebuilt and handed to the message center, with true
            // as the second argument.
            foreach (var message in Engine.Instance.Model.Messages.Where(message => !message.WasShown)) {
                Engine.Instance.MessageCenter.Add(ServerMessage.CreateMessageFromCached(message), true);
            }
        }
    }
}
