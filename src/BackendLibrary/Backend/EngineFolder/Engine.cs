/*
 * Coordinates the app's backend lifecycle: it starts, stops and restarts loading, and queues every
 * background job on the shared TaskDispatcher. A single instance, created by Initialize, holds the
 * model, persistence fields, message center and analytics. The engine moves through the
 * EngineState values. Start picks either the initial-loading sequence or the common-loading
 * sequence and queues tasks in order, each followed by a progress-bar task, while
 * OnLoadingCompleted finishes the start and decides where navigation goes. Resume and minimize
 * handlers cancel queued tasks and then restart or reschedule, depending on the static state and
 * the initial-loading flag. The static Schedule helpers pick a dispatcher lane (normal, high
 * priority, fast cache or duplicate-checked) and walk the model's sections, cards and menu under
 * the class-wide Model.Lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.EngineFolder.Tasks;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.CacheFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.UtilsFolder;
using TorriDor;
using ZXing;
using BackendLibrary.Backend.ModelFolder.Geofencing;

namespace BackendLibrary.Backend.EngineFolder
{
    public class Engine
    {
        /// <summary>
        /// Set only by Initialize, so Instance returns null until Initialize has succeeded; the
        /// static helpers below dereference Instance without checking.
        /// </summary>
        private static Engine _instance;

        public static Engine Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Shared by all instances. InitEngine, PerformCommonLoadingAsync and OnApplicationResumed
        /// reset it to NormalConnection, and SetConnectionType also pauses or resumes the
        /// dispatcher's internet workers.
        /// </summary>
        public static BackendLibrary.Backend.EngineFolder.Network.NetworkState NetworkState;

        public string FacebookLikeIosString;

        public Model Model;
        public PersistenceFields PersistenceFields;
        public MessageCenter MessageCenter;
        public Analytics Analytics;

        public static GeofencingModule GeofencingModule;


        /// <summary>
        /// Cached copy of the persisted initial-loading flag, read in Start and set in
        /// OnLoadingCompleted. _isFirstLaunch is its negation taken once in Start and not updated
        /// afterwards, so it stays true for the whole session in which the first loading ran.
        /// </summary>
        private static bool _isInitialLoadingCompleted = false;
        private static bool _isFirstLaunch = true;

        public static Pending LastPending = null;
        public static bool IsOnValidationScreen = false;
        /// <summary>
        /// Server-UTC milliseconds taken at the top of Start; OnLoadingCompleted subtracts it to
        /// log how long the start took.
        /// </summary>
        public static long StartTimestamp = 0;

        public static string ModelHash = "";
        public static int PointsSyncDelta = 0;

        public static bool IsSyncProcessing = false;
        
        /// <summary>
        /// If the constructor throws, the exception is only logged and _instance keeps whatever
        /// value it had before.
        /// </summary>
        public static void Initialize()
        {
            try
            {
                _instance = new Engine();
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Cant initialize Engine", e);
            }

        }

        /// <summary>
        /// Returns NoInternetConnection only when cellular data and Wi-Fi are both reported
        /// disabled; one enabled interface is enough for NormalConnection, and reachability is not
        /// tested here.
        /// </summary>
        public static BackendLibrary.Backend.EngineFolder.Network.NetworkState GetNetworkStateFromForeground()
        {
            bool cellNetworkIsActive = LpBackend.Instance.PlatformConfiguration.IsCellularDataEnabled();
            bool wifiNetworkIsActive = LpBackend.Instance.PlatformConfiguration.IsWiFiEnabled();

            if (cellNetworkIsActive == false && wifiNetworkIsActive == false)
            {
                return NetworkState.NoInternetConnection;
            }

            return NetworkState.NormalConnection;
        }


        public static bool DoNotAskUserAboutPromoCodeAnymore { get; set; }

        /// <summary>
        /// True when there are no districts (null or empty) but at least one city. For example, 0
        /// districts and 3 cities gives true, while 2 districts and 3 cities gives false.
        /// </summary>
        public bool IsOldMulticityFeature
        {
            get { return (Model.Districts == null || Model.Districts.Count == 0) && (Model.Cities != null && Model.Cities.Count != 0); }
        }

        public static int MulticodeSimpleCardsCountToValidateWithBonusCard { get; set; }

        private List<IModule> _modules = new List<IModule>();
        
        /// <summary>
        /// Deduplicates by exact runtime type: a second module of the same class is ignored and the
        /// first one is kept, but a subclass counts as a different type.
        /// </summary>
        public void AddModule(IModule module)
        {
            if (_modules.FirstOrDefault(arg => arg.GetType() == module.GetType()) == null)
            {
                _modules.Add(module);
            }
        }

        /// <summary>
        /// Modules stay in the list after disposal, so AddModule still sees them and won't accept
        /// another module of the same type.
        /// </summary>
        public void DisposeAllModules()
        {
            foreach (IModule module in _modules)
            {
                module.Dispose();
            }
        }

        public Billing Billing { get; set; }

        public bool WaitingForUpdateMenu { get; set; }

        public enum EngineState
        {
            Stopped = 0,
            Initializing,
            Starting,
            Started
        }
        
        /// <summary>
        /// Public and static, so any code can move the state. IsRunning and IsInitialLoading derive
        /// all their answers from this value together with _isInitialLoadingCompleted.
        /// </summary>
        public static EngineState _state = EngineState.Stopped;

        public DOEngine DOEngine { get; set; }

        public Engine()
        {
        }

        /// <summary>
        /// With the four enum values this is the same as "not Stopped".
        /// </summary>
        public static bool IsRunning()
        {
            return _state == EngineState.Started || _state == EngineState.Starting || _state == EngineState.Initializing;
        }

        /// <summary>
        /// Builds fresh model, persistence, message and analytics objects, so anything loaded
        /// earlier is dropped. It must run before any task that reads Model.
        /// </summary>
        public void InitEngine()
        {
            _state = EngineState.Initializing;
            LpLogger.LOG_D("Trying to initialize Engine");
            Model = new Model();
            PersistenceFields = new PersistenceFields();
            MessageCenter = new MessageCenter();
            MessageCenter.IsMessageShowing = false;
            Analytics = new Analytics();
            NetworkState = NetworkState.NormalConnection;
            TaskDispatcher.Instance().Start();
            IsOnValidationScreen = false;
            // Despite its name, this variable holds the current build number. If that build was
            // never recorded, the cached model, the build list and the persistence fields are
            // wiped before the build is saved, so a model cached by another build is never loaded.
            int previousForegroundBuild = LpBackend.Instance.PlatformConfiguration.BuildVersion;
            // The returned flag only chooses which of the two log messages is written.
            bool printBuilds = ApplicationInfoCache.PrintAllPreviousBuilds();
            if (!ApplicationInfoCache.HasBuild(previousForegroundBuild))
            {
                LpLogger.LOG_I(printBuilds ? "No such build in cache. It is update" : "No such build in cache at all. It is first installation");
                ModelCache.DeleteModel();
                ApplicationInfoCache.DeleteAllBuilds();
                PersistenceCache.DeletePersistenceFields();
                ApplicationInfoCache.SaveBuild(previousForegroundBuild);
            }
            // After a build change this goes to the else branch, because the fields were just
            // deleted.
            if (PersistenceCache.PersistenceFieldsExist())
            {
                PersistenceCache.LoadPersistenceFields();
                LpLogger.LOG_D("Loaded persistence fields from cache");
            }
            else
            {
                PersistenceCache.SavePersistenceFields();
                LpLogger.LOG_D(
                    "No persistence fields in cache were found. Current configuration was saved successfully");
            }
        }

        /// <summary>
        /// StartTimestamp is set and the initialization counter is incremented before the IsRunning
        /// check. A repeated Start while running therefore still resets the timer and raises the
        /// count, but schedules nothing.
        /// </summary>
        public void Start()
        {
            StartTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow);
            try
            {
                ApplicationInfoCache.IncrementEngineInitializationCount();

                if (IsRunning())
                {
                    return;
                }

                InitEngine();
                _isInitialLoadingCompleted = ApplicationInfoCache.IsInitialLoadingCompleted();
                _isFirstLaunch = !_isInitialLoadingCompleted;
                _state = EngineState.Starting;
                LpLogger.LOG_D("Trying to start Engine");
                // State is Starting at this point, so this is true exactly when the persisted
                // initial-loading flag is false.
                if (IsInitialLoading())
                {
                    LpLogger.LOG_I("Will perform first loading..");
                    LpBackend.Instance.Frontend.SetLoadingScreenProgressBarValue(5);

                    // Each progress task is queued directly behind its work task, so the bar moves
                    // to 10, 20 and 30 as the ping, registration and text download are dequeued in
                    // turn.
                    ScheduleTaskWithProgressbarValue(new SmartPingTask(true), 10);
                    ScheduleTaskWithProgressbarValue(new RegisterTask(), 20);
                    ScheduleTaskWithProgressbarValue(new GetI18NTask(true), 30);

                    ImagesCache.DeleteGarbage();
                }
                else
                {
                    LpLogger.LOG_I("Will perform common loading..");
                    LpBackend.Instance.Frontend.SetLoadingScreenProgressBarValue(10);

                    // Common loading reads the model, images and texts from the cache (bar 40, 60,
                    // 70), forces the bar to 100 and queues the finishing task. It then queues
                    // ping, user data, sync, main-screen refresh, cache save and log upload.
                    ScheduleTaskWithProgressbarValue(new LoadModelFromCacheTask(), 40);
                    ScheduleTaskWithProgressbarValue(new LoadImagesOnLoadingScreenTask(false), 60);
                    ScheduleTaskWithProgressbarValue(new LoadI18NTask(), 70);
                    ScheduleTask(new SetProgressBarTask(100));
                    ScheduleTask(new EngineLoadingFinishedTask());
                    ScheduleTask(new SmartPingTask(false));
                    ScheduleTask(new SendUserDataTask());
                    ScheduleTask(new SyncTask());
                    ScheduleTask(new RefreshMainScreenTask());
                    ScheduleTask(new SaveModelToCacheTask());
                    ScheduleTask(new SendLogsTask(true));
                }
            }
            catch (Exception e)
            {
                FailEventsHandler.OnEngineInitializationFailed(e);
            }
        }

        /// <summary>
        /// This method will be called inside Task, so thread will be blocked until 
        /// all loading actions will be performed
        /// </summary>
        public void PerformCommonLoadingAsync()
        {
            // InitEngine already sets NetworkState and starts the dispatcher; the three loading
            // tasks then run synchronously on the calling thread, each catching its own
            // exceptions.
            InitEngine();
            NetworkState = NetworkState.NormalConnection;
            TaskDispatcher.Instance().Start();


            new LoadModelFromCacheTask().DoTaskAndCatchExceptions();
            new LoadI18NTask().DoTaskAndCatchExceptions();
            new EngineLoadingFinishedTask().DoTaskAndCatchExceptions();
            // The state becomes Started directly, without going through Starting, and only then
            // are the network and cache tasks queued for the dispatcher.
            _state = EngineState.Started;
            ScheduleTask(new LoadImagesOnLoadingScreenTask(true));
            ScheduleTask(new SmartPingTask(false));
            ScheduleTask(new SendUserDataTask());
            ScheduleTask(new SyncTask());
            ScheduleTask(new RefreshMainScreenTask());
            ScheduleTask(new SaveModelToCacheTask());
            ScheduleTask(new SendLogsTask(false));
        }

        public void OnApplicationResumed()
        {
            try
            {
                // Queued work from before minimizing is dropped first, so each branch below starts
                // from an empty queue.
                TaskDispatcher.Instance().CancelTasks();
                // Three cases. During initial loading, Restart is attempted. When Started, only
                // ping, sync, refresh, save and logs are queued. Otherwise (common loading in
                // progress) Stop and Start rerun the common sequence from scratch.
                if (IsInitialLoading())
                {
                    LpLogger.LOG_W("Application is resuming during initial loading. Engine will be restarted.");
                    Restart();
                }
                else if (_state == EngineState.Started)
                {
                    LpLogger.LOG_I("Application is resumed");
                    NetworkState = NetworkState.NormalConnection;
                    ScheduleTask(new SmartPingTask(false));
                    ScheduleUberSync();
                    ScheduleSendLogs(false);
                }
                else
                {
                    LpLogger.LOG_I("Application is resuming during common loading on loading screen. Engine will be restarted.");
                    Stop();
                    Start();
                }
            }
            catch (Exception)
            {
                // Any exception from these branches is reported as a failure during initial
                // loading, whichever branch threw.
                FailEventsHandler.OnFailedDuringInitialLoading();
            }
        }

        public void OnApplicationMinimized()
        {
            TaskDispatcher.Instance().CancelTasks();
            // Stopping here sets the state to Stopped while the initial flag is still false, so
            // IsInitialLoading stays true and a later resume takes the Restart branch.
            if (IsInitialLoading())
            {
                Stop();
                LpLogger.LOG_W("Application was minimized during initial loading. Engine will be restarted at next launch.");
            }
            else
            {
                LpLogger.LOG_I("Application was minimized.");
            }
        }

        public void Stop()
        {
            // Repeated calls are harmless: once stopped, it only logs a warning.
            if (!IsRunning())
            {
                LpLogger.LOG_W("Trying to stop Engine, but Engine is already stopped");
                return;
            }
            _state = EngineState.Stopped;
            LpLogger.LOG_I("Trying to stop Engine");
            TaskDispatcher.Instance().Stop();
            EngineUtils.DumpLogsAndBlackBox();
        }

        public void Restart()
        {
            // Restart acts only from Stopped. For example, after minimizing during initial loading
            // the state is Stopped, so this asks the frontend to restart and then calls Start.
            if (IsRunning())
            {
                LpLogger.LOG_W("Trying to restart Engine, but Engine is already running: " + _state);
                return;
            }
            LpLogger.LOG_W("Engine will be restarting now");
            LpBackend.Instance.Frontend.RestartApplication();
            Start();
        }

        public void OnLoadingCompleted()
        {
            // Only the first successful load persists the initial-loading flag; later loads only
            // set Started and update counters.
            if (IsInitialLoading())
            {
                _isInitialLoadingCompleted = true;
                ApplicationInfoCache.SetInitialLoadingCompleted();
            }
            _state = EngineState.Started;
            ApplicationInfoCache.IncrementEngineSuccessfullyStartsCount();
            Analytics.SET_VALUE(AnalyticsOption.AnalyticsValues.PublicClientId, this.Model.PublicId);
            Analytics.SET_VALUE(AnalyticsOption.AnalyticsValues.PartnerId, LpBackend.Instance.PlatformConfiguration.PartnerId);
            // Integer division truncates to whole seconds. For example, with StartTimestamp
            // 1,000,000 and now 1,075,500, elapsedSeconds is 75, which triggers the slow-start
            // warning.
            long elapsedSeconds = (LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow) - StartTimestamp)/1000;
            LpLogger.LOG_D(Model.ToString());
            if (elapsedSeconds > 60)
            {
                LpLogger.LOG_W("Engine was started in more than 1 minute");
            }

            LpLogger.LOG_I(
                "Engine was started in " + elapsedSeconds + " s. " + 
                "Starts count initial = " + ApplicationInfoCache.GetEngineInitializationCount() + ", succesfully = " + ApplicationInfoCache.GetEngineSuccessfullyStartsCount());
            
            ScheduleLoadMainScreenImages();

            // The restore-points message replaces ContinueLoadingCompletedMethod on that path, so
            // navigation from the loading screen is left to that message flow.
            if (IsFirstLaunchInHistory() && Model.IsFeatureActive("ask-restore-points-at-first-install"))
            {
                MessagesConstructor.CreateAskRestorePointsAtFirstInstallMessage();
            }
            else
            {
                ContinueLoadingCompletedMethod();
            }

        }

        /// <summary>
        /// Public and static so it can be invoked after the restore-points question. Both branches
        /// end in the same choice: the slideshow on the first launch in history when that feature
        /// is active, otherwise normal navigation away from the loading screen.
        /// </summary>
        public static void ContinueLoadingCompletedMethod()
        {
            if (NeedToAskPromoCode() && Instance.Model.PromoCodeEnabled)
            {
                // The callback sets both the model flag and the static flag, so NeedToAskPromoCode
                // returns false from then on, and it requests an immediate model save before
                // navigating.
                MessagesConstructor.CreateAskPromoCodeMessage(Instance.Model.TextToAskPromoCode, () =>
                {
                    Instance.Model.DoNotAskUserAboutPromoCodeAnymore = true;
                    DoNotAskUserAboutPromoCodeAnymore = true;
                    ScheduleSaveModelImmediately();
                    if (Instance.Model.IsFeatureActive("welcome-screen-slideshow") && IsFirstLaunchInHistory())
                    {
                        LpBackend.Instance.Frontend.ShowSlideshowScreen();
                    }
                    else
                    {
                        EngineUtils.NavigateFromLoadingScreen();
                    }
                });
            }
            else
            {
                if (Instance.Model.IsFeatureActive("welcome-screen-slideshow") && IsFirstLaunchInHistory())
                {
                    LpBackend.Instance.Frontend.ShowSlideshowScreen();
                }
                else
                {
                    EngineUtils.NavigateFromLoadingScreen();
                }
            }
        }

        static bool NeedToAskPromoCode()
        {
            // Asks only within one hour (3,600,000 ms) of the first install. For example, an
            // install 30 minutes ago gives a diff of 1,800,000, so the flags decide; both must be
            // false to ask.
            long diff = LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow) - Instance.Model.FirstInstallTimestamp;
            if (diff > 3600000)
            {
                LpLogger.LOG_D("No need to ask promo-code because of too big diff in timestamps");
                return false;
            }
            LpLogger.LOG_D("Promo-code flags: Model = " + Instance.Model.DoNotAskUserAboutPromoCodeAnymore + " Engine = " + DoNotAskUserAboutPromoCodeAnymore);
            return (!Instance.Model.DoNotAskUserAboutPromoCodeAnymore && !DoNotAskUserAboutPromoCodeAnymore);
        }


        public static bool IsFirstLaunchInHistory()
        {
            // The success counter has already been incremented in OnLoadingCompleted, so it equals
            // 1 during the very first successful start, and the server must also mark the launch
            // as first.
            return ApplicationInfoCache.GetEngineSuccessfullyStartsCount() == 1 && Instance.Model.IsFirstLaunchFromServer;
        }

        public static void ScheduleFirstLaunchNecessaryTasks()
        {
            // Continues the first-launch progress bar from 50 to 100; the finishing task is queued
            // last among the loading steps, and logs are queued as necessary sends.
            ScheduleTaskWithProgressbarValue(new GetPartnerInfoTask(true), 50);
            ScheduleTaskWithProgressbarValue(new SyncTask(true), 55);
            ScheduleTaskWithProgressbarValue(new SaveModelToCacheTask(), 60);
            ScheduleTaskWithProgressbarValue(new LoadImagesOnLoadingScreenTask(true), 90);
            ScheduleTaskWithProgressbarValue(new EngineLoadingFinishedTask(), 100);
            ScheduleSendLogs(true);
        }

        public static void ScheduleAfterSmsVerificationNecessaryTasks()
        {
            // Same steps as the first-launch sequence, without progress-bar updates.
            ScheduleTask(new SyncTask(true));
            ScheduleTask(new SaveModelToCacheTask());
            ScheduleTask(new LoadImagesOnLoadingScreenTask(true));
            ScheduleTask(new EngineLoadingFinishedTask());
            ScheduleSendLogs(true);
        }

        public static void ScheduleDownloadAvailableLanguagesTaskFirstLaunch()
        {
            ScheduleTaskWithProgressbarValue(new DownloadAvailableLanguagesTask(true), 30);
        }

        public static void ScheduleDownloadAvailableCitiesTaskFirstLaunch()
        {
            ScheduleTaskWithProgressbarValue(new DownloadAvailableCitiesTask(true), 40);
        }

        /// <summary>
        /// Sync, refresh and save are queued in this order, so the refresh and the cache save see
        /// the synced model.
        /// </summary>
        public static void ScheduleUberSync()
        {
            ScheduleTask(new SyncTask());
            ScheduleTask(new RefreshMainScreenTask());
            ScheduleTask(new SaveModelToCacheTask());
        }

        public static void ScheduleThreeSyncWithSleep()
        {
            // Produces three syncs and three 5,000 ms sleeps. The first sync goes through the
            // high-priority lane and has no refresh or save; the second and third are full uber
            // syncs in the normal queue.
            for (int i = 0; i < 3; i++)
            {
                if (i == 0)
                {
                    ScheduleTaskImmediately(new SyncTask());
                }
                else
                {
                    ScheduleUberSync();
                }
                ScheduleTask(new SleepTask(5*1000));
            }
        }

        /// <summary>
        /// Normal queue of the dispatcher; all the Schedule helpers above end up here unless they
        /// use a special lane.
        /// </summary>
        public static void ScheduleTask(Task task)
        {
            TaskDispatcher.Instance().AddTask(task);
        }

        /// <summary>
        /// The progress task is queued right after its work task, not before, so the bar reflects
        /// completed steps.
        /// </summary>
        public static void ScheduleTaskWithProgressbarValue(Task task, int percent)
        {
            ScheduleTask(task);
            ScheduleTask(new SetProgressBarTask(percent));
        }

        public static void ScheduleUpdateTexts()
        {
            ScheduleTask(new GetI18NTask());
        }

        public static void ScheduleUpdatePartnerInfo()
        {
            ScheduleTask(new GetPartnerInfoTask());
        }

        public static void ScheduleSync()
        {
            ScheduleTask(new SyncTask());
        }

        public static void ScheduleSendLogs(bool necessarySend)
        {
            ScheduleTask(new SendLogsTask(necessarySend));
        }

        public static void ScheduleSyncImmediately()
        {
            ScheduleTaskImmediately(new SyncTask());
        }

        public static void ScheduleTaskImmediately(Task task)
        {
            TaskDispatcher.Instance().AddHighPriorityTask(task);
        }

        /// <summary>
        /// Queues the save only when the dispatcher reports its thread available; otherwise nothing
        /// is queued and this request is dropped.
        /// </summary>
        public static void ScheduleSaveModelImmediately()
        {
            if (TaskDispatcher.Instance().IsThreadAvailable())
            {
                TaskDispatcher.Instance().AddFastCacheTask(new SaveModelToCacheTask());
            }
        }

        public static void ScheduleLoadModelImmediately()
        {
            if (TaskDispatcher.Instance().IsThreadAvailable())
            {
                TaskDispatcher.Instance().AddFastCacheTask(new LoadModelFromCacheTask());
            }
        }

        /// <summary>
        /// Cached images go to the fast cache lane; the rest are downloaded through the
        /// duplicate-checked queue, so repeated requests for one image queue one download.
        /// </summary>
        public static void ScheduleLoadLpImage(LPImage image)
        {
            if (ImagesCache.ImageExists(image))
            {
                TaskDispatcher.Instance().AddFastCacheTask(new LoadImagesFromCacheTask(image));
            } 
            else
            {
                TaskDispatcher.Instance().AddWithDuplicateCheck(new DownloadImageFromInetTask(image));
            }
        }

        /// <summary>
        /// Same split as ScheduleLoadLpImage, but downloads go to the high-priority lane, which has
        /// no duplicate check.
        /// </summary>
        public static void ScheduleHighPriorityLoadLpImage(LPImage image)
        {
            if (ImagesCache.ImageExists(image))
            {
                TaskDispatcher.Instance().AddFastCacheTask(new LoadImagesFromCacheTask(image));
            }
            else
            {
                TaskDispatcher.Instance().AddHighPriorityTask(new DownloadImageFromInetTask(image));
            }
        }

        /// <summary>
        /// Already loaded images are skipped. Cache hits are queued one by one, while all downloads
        /// are handed to the dispatcher as one high-priority batch in the list's order.
        /// </summary>
        public static void ScheduleHighPriorityLoadLpImages(List<LPImage> images)
        {
            List<Task> tasksToAdd = new List<Task>(images.Count);
            foreach (LPImage image in images)
            {
                if (!image.IsLoaded() )
                {
                    if (ImagesCache.ImageExists(image))
                    {
                        TaskDispatcher.Instance().AddFastCacheTask(new LoadImagesFromCacheTask(image));
                    }
                    else
                    {
                        tasksToAdd.Add(new DownloadImageFromInetTask(image));
                    }
                }
            }
            TaskDispatcher.Instance().AddHighPriorityListOfTasks(tasksToAdd);
        }

        public static void ScheduleDownloadImageFromInetInBackground(LPImage image)
        {
            // Null, already loaded or cached images return early, so only real downloads are
            // queued in the background.
            if (image == null || image.IsLoaded() || ImagesCache.ImageExists(image))
            {
                return;
            }
            TaskDispatcher.Instance().AddWithDuplicateCheck(new DownloadImageFromInetTask(image, false));
        }

        public static void ScheduleLoadMainScreenImages()
        {
            // Model.Lock is a member of the Model class, not of the engine's Model field; holding
            // it keeps the sections and card lists from changing while they are walked.
            lock (Model.Lock)
            {
                if (Instance.Model.SortedSections == null)
                {
                    return;
                }
                foreach (Section section in Instance.Model.SortedSections)
                {
                    if (section is ChildSection && (section as ChildSection).NeedToShowImage)
                    {
                        ScheduleLoadLpImage(section.HeaderImage);
                    }
                }

                foreach (ParentSection section in Instance.Model.SortedSections.OfType<ParentSection>())
                {
                    // All cards count when the small slideshow is on or the section has child
                    // sections; otherwise only the visible ones. For example, CardsCountToShow 4
                    // with 10 cards and no child sections loads 4 previews, and with child
                    // sections it loads 10.
                    int cardsNumberToLoad;
                    if (section.IsSmallSlideshowEnabled())
                    {
                        cardsNumberToLoad = section.Cards.Count;
                    }
                    else
                    {
                        cardsNumberToLoad = Math.Min(section.CardsCountToShow, section.Cards.Count);
                    }
                    if (section.ChildSections.Count > 0)
                    {
                        cardsNumberToLoad = section.Cards.Count;
                    }
                    for (int i = 0; i < cardsNumberToLoad; i++)
                    {
                        ScheduleLoadLpImage(section.Cards[i].PreviewImage);
                    }
                }

            }
        }

        public static void ScheduleDownloadMissingHighPriorityImagesInBackground()
        {
            lock (Model.Lock)
            {
                // Headers and visible images go through ScheduleLoadLpImage, which queues them
                // even if already loaded; the other images use the background path, which skips
                // loaded or cached ones.
                if (Instance.Model != null && Instance.Model.SortedSections != null)
                {
                    foreach (Section section in Instance.Model.SortedSections)
                    {
                        if (section is ChildSection && (section as ChildSection).NeedToShowImage)
                        {
                            ScheduleLoadLpImage(section.HeaderImage);
                        }
                    }

                    foreach (Section section in Instance.Model.SortedSections)
                    {
                            foreach (AbstractCard card in section.Cards)
                            {
                                ScheduleDownloadImageFromInetInBackground(card.PreviewImage);
                            }
                    }

                    foreach (ParentSection section in Instance.Model.SortedSections.OfType<ParentSection>())
                    {
                        // Here only the child-section rule widens the count; the small slideshow
                        // setting does not apply in this method.
                        int cardsNumberToLoad = Math.Min(section.CardsCountToShow, section.Cards.Count);
                        if (section.ChildSections.Count > 0)
                        {
                            cardsNumberToLoad = section.Cards.Count;
                        }
                        for (int i = 0; i < cardsNumberToLoad; i++)
                        {
                            ScheduleDownloadImageFromInetInBackground(section.Cards[i].BigImage);
                        }
                    }
                }

                // Each of these model reads runs whether or not the null check above succeeded.
                InviteFriendCard inviteFriendCard = Instance.Model.ShownCards.FirstOrDefault(card => card is InviteFriendCard) as InviteFriendCard;
                if (inviteFriendCard != null)
                {
                    ScheduleLoadLpImage(inviteFriendCard.BigImage);
                }
                
                if (Instance.Model.PartnerInfo.InfoScreenImage != null)
                {
                    ScheduleLoadLpImage(Instance.Model.PartnerInfo.InfoScreenImage);                    
                }

                if (Instance.Model != null && Instance.Model.Menu != null )
                {
                    // Sorts the categories in place while the lock is held, before their header
                    // images are queued.
                    Instance.Model.Menu.SortCategories();   
                    foreach (MenuCategory category in Instance.Model.Menu.Categories)
                    {
                        ScheduleDownloadImageFromInetInBackground(category.HeaderImage);
                    }
                }

                // Full-size images of every section card are fetched only on Wi-Fi, to keep large
                // downloads off cellular data.
                if (LpBackend.Instance.PlatformConfiguration.IsConnectedViaWiFi())
                {
                    if (Instance.Model != null && Instance.Model.SortedSections != null)
                    {
                        foreach (Section section in Instance.Model.SortedSections)
                        {
                            foreach (AbstractCard card in section.Cards)
                            {
                                ScheduleDownloadImageFromInetInBackground(card.BigImage);    
                            }
                            
                        }
                    }
                }

            }
        }

        public static void ScheduleDownloadAllMissingImagesInBackground()
        {
            // Unlike the high-priority variant, this has no Wi-Fi check. It queues previews before
            // big images so the smaller files come first, and covers menu cards too.
            lock (Model.Lock)
            {
                if (Instance.Model != null && Instance.Model.SortedSections != null)
                {
                    foreach (Section section in Instance.Model.SortedSections)
                    {
                        if (section is ChildSection && (section as ChildSection).NeedToShowImage)
                        {
                            ScheduleLoadLpImage(section.HeaderImage);
                        }
                    }

                    foreach (Section section in Instance.Model.SortedSections)
                    {
                        foreach (AbstractCard card in section.Cards)
                        {
                            ScheduleDownloadImageFromInetInBackground(card.PreviewImage);
                        }
                    }

                    foreach (Section section in Instance.Model.SortedSections)
                    {
                        foreach (AbstractCard card in section.Cards)
                        {
                            ScheduleDownloadImageFromInetInBackground(card.BigImage);
                        }
                    }
                }

                if (Instance.Model != null && Instance.Model.Menu != null )
                {
                    Instance.Model.Menu.SortCategories();   
                    foreach (MenuCategory category in Instance.Model.Menu.Categories)
                    {
                        ScheduleDownloadImageFromInetInBackground(category.HeaderImage);
                    }
                    
                    // Card images come from SortedCategories, while headers are taken from
                    // Categories after SortCategories.
                    foreach (MenuCategory category in Instance.Model.Menu.SortedCategories)
                    {
                        foreach (AbstractCard card in category.Cards)
                        {
                            ScheduleDownloadImageFromInetInBackground(card.PreviewImage);
                        }
                    }

                    foreach (MenuCategory category in Instance.Model.Menu.SortedCategories)
                    {
                        foreach (AbstractCard card in category.Cards)
                        {
                            ScheduleDownloadImageFromInetInBackground(card.BigImage);
                        }
                    }
                }

                if (Instance.Model.PartnerInfo.InfoScreenImage != null)
                {
                    ScheduleLoadLpImage(Instance.Model.PartnerInfo.InfoScreenImage);
                }
            }
        }

        public static void ScheduleHighPriorityLoadMenuCategoriesImages()
        {
            lock (Model.Lock)
            {
                if (Instance.Model.Menu == null)
                {
                    return;
                }
                // Null categories list is not checked here; only a null Menu returns early.
                ScheduleHighPriorityLoadLpImages(Instance.Model.Menu.Categories.Select(category => category.HeaderImage).ToList());
            }
        }

        public static void ScheduleHighPriorityLoadGiftCertificateImages()
        {
            lock (Model.Lock)
            {
                if (Instance.Model.GiftCertificateImages == null)
                {
                    return;
                }
                // Sorts the model's list in place so the downloads are queued in priority order;
                // this mutation is one reason the lock is held.
                Instance.Model.GiftCertificateImages.Sort(AbstractCard.PriorityComparator);
                ScheduleHighPriorityLoadLpImages(Instance.Model.GiftCertificateImages.Select(image => image.PreviewImage).ToList());
            }
        }

        public static void ScheduleLoadMenuCardsPreviewImages(MenuCategory category)
        {
            lock (Model.Lock)
            {
                // The Menu check guards nothing the body reads, since the cards come from the
                // category argument.
                if (Instance.Model.Menu == null)
                {
                    return;
                }
                ScheduleHighPriorityLoadLpImages(category.Cards.Select(card => card.PreviewImage).ToList());
            }
        }

        public static void ScheduleHighPriorityLoadAbstractSectionPreviewImages(AbstractSection section)
        {
            lock (Model.Lock)
            {
                ScheduleHighPriorityLoadLpImages(section.Cards.Select(card => card.PreviewImage).ToList());
            }
        }

        public static void ScheduleHighPriorityLoadAllPreviewImages()
        {
            lock (Model.Lock)
            {
                // Only Present cards among the shown cards have their previews loaded.
                ScheduleHighPriorityLoadLpImages(Instance.Model.ShownCards.Where(card => card is Present).Select(card => card.PreviewImage).ToList());
            }
        }

        public static void OnPoliteUpdateCame(UpdateInfo updateInfo)
        {
            LpLogger.LOG_I("Polite update from build " + LpBackend.Instance.PlatformConfiguration.BuildVersion + " to build " + updateInfo.UpdateBuild + " came.");
            MessagesConstructor.CreatePoliteUpdateMessage(updateInfo);
        }

        public static void OnForceUpdateCame(UpdateInfo updateInfo)
        {
            // The dispatcher is stopped before the message is shown, so no queued task runs while
            // the force-update message is displayed.
            TaskDispatcher.Instance().Stop();
            MessagesConstructor.CreateForceUpdateMessage(updateInfo);
        }

        public static void AddFeedbackRecord(string text, int grade, FeedbackType feedbackType, int ccid, int orderId, int salesOutletId)
        {
            LpLogger.LOG_I("Adding feedback after BC. grade: " + grade + ", text:" + text);

            // Accepts grades 1 to 5 only; anything else is logged and dropped before any state
            // changes.
            if (grade < 1 || grade > 5)
            {
                LpLogger.LOG_W("Wrong feedback after BC grade: " + grade);
                return;
            }
            

            FeedbackRecord feedbackRecord = new FeedbackRecord(ccid, text, grade, feedbackType, orderId, salesOutletId);
            LastPending = null;
            lock (Model.Lock)
            {
                // The record is appended under the lock, then an immediate save (skipped if the
                // dispatcher thread is busy) and a high-priority sync are requested.
                Instance.Model.FeedbackRecords.Add(feedbackRecord);                
            }
            ScheduleSaveModelImmediately();
            ScheduleTaskImmediately(new SyncTask());
        }

        public static bool IsCorrectPromoCode(string enteredPromoCode)
        {
            try
            {
                // Convert.ToInt32 throws on non-numeric or out-of-range text and returns 0 for
                // null. So "42" and " 42 " pass, while "-3", "abc" and "99999999999" fail.
                int promoCode = Convert.ToInt32(enteredPromoCode);

                if (promoCode < 0)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }


        public static bool IsInitialLoadingCompleted()
        {
            return _isInitialLoadingCompleted;
        }

        public static bool IsFirstLaunch()
        {
            return _isFirstLaunch;
        }

        public static bool IsInitialLoading()
        {
            // True in any non-Started state while the initial flag is false. Once Started it is
            // false, even if the flag has not been set.
            return
                (_state == EngineState.Starting || _state == EngineState.Initializing || _state == EngineState.Stopped) &&
                !_isInitialLoadingCompleted;
        }

        /// <summary>
        /// Dumps only the static engine state, for logging; it reads no model data.
        /// </summary>
        public static string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("=================== CURRENT ENGINE ===================");
            builder.AppendLine(" - EngineState: " + _state);
            builder.AppendLine(" - IsFirstLaunch: " + IsFirstLaunch());
            builder.AppendLine(" - IsInitialLoading: " + IsInitialLoading());
            builder.AppendLine(" - IsInitialLoadingCompleted: " + IsInitialLoadingCompleted());
            builder.AppendLine("===================== END ENGINE =====================");

            return builder.ToString();
        }

        public static ImageServer CurrentImageServer;

        public static void SwitchImageServer()
        {
            // IndexOf gives -1 when the current server is null or not in the list, so the first
            // server is chosen. With 3 servers and current index 2, the choice wraps to index 0.
            // The list must hold at least one server, because index 0 is read.
            var currentIndex = Instance.Model.ImageServers.IndexOf(CurrentImageServer);
            var newIndex = (currentIndex + 1 < Instance.Model.ImageServers.Count) ? currentIndex + 1 : 0;
            CurrentImageServer = Instance.Model.ImageServers[newIndex];
        }


        public static void SetConnectionType(BackendLibrary.Backend.EngineFolder.Network.NetworkState state)
        {
            NetworkState = state;
            // No connection pauses the internet workers and cancels the main worker's current
            // task; any other state resumes the workers.
            if (NetworkState == BackendLibrary.Backend.EngineFolder.Network.NetworkState.NoInternetConnection)
            {
                TaskDispatcher.Instance().PauseInternetWorkers();
                TaskDispatcher.Instance().CancelCurrentTaskOfMainWorker();
            }
            else
            {
                TaskDispatcher.Instance().ResumeInternetWorkers();
            }
        }
    }
}
