/*
 * Central reaction to failures reported by the engine, the network layer and server error
 * responses. Most handlers follow one pattern: record a NetworkState, stop the engine (sending
 * logs when a log text is given), delete selected cache files, then show a message chosen by
 * whether the initial loading is still in progress. The network and error-code handlers return
 * early when the engine is not running, while the cache, wipe and user-action handlers work
 * regardless. HandleErrorResponse dispatches server error types to these handlers, and
 * ApplyWipeError turns wipe flags into DeleteFilesInCache calls.
 */
using System;
using System.Linq;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using Plugin.Messaging;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.CacheFolder;

using BackendLibrary.LogFolder;
using BackendLibrary.Utils;
using BackendLibrary.Utils.i18n;
using TorriDor;
using TorriDor.Modules;
using TorriDor.Modules.DigitalOrdering.Tasks;

namespace BackendLibrary.Backend.EngineFolder
{
	public static class FailEventsHandler
	{
		public static void OnNecessaryTaskFailed (Task task, string log)
		{
			// Model and every image cache are removed before the engine stops; the log text is
			// forwarded so an emergency log is sent when it is non-empty.
			DeleteFilesInCache (deleteModel: true, deleteCardsImages: true, deleteSectionsImages: true);
			StopEngineAndSendEmergencyLogIfNeeded (log);

			if (Engine.IsInitialLoading()) {
				MessagesConstructor.CreateFirstLaunchFailedUpMessage();
			} else {
				MessagesConstructor.CreatePleaseRestartAppMessage();
			}
		}


		/// <summary>
		/// No log text is passed, so the engine stops without sending logs; a non-blank reason is
		/// shown to the user, otherwise the generic first-launch failure appears.
		/// </summary>
		public static void OnRegistrationRejected(string reason) {
			
			DeleteFilesInCache (deleteModel: true, deleteCardsImages: true, deleteSectionsImages: true);
			StopEngineAndSendEmergencyLogIfNeeded ();

			if (!string.IsNullOrWhiteSpace(reason)) {
				MessagesConstructor.CreateRegistrationRejectedMessage(reason);
				return;
			}

			MessagesConstructor.CreateFirstLaunchFailedUpMessage();

		}


		// NORMAL CONNECTION 
		// - NetworkState == Normal

		public static void OnNoInternet()
		{
			// When the engine is not running, nothing changes: neither NetworkState nor any
			// message.
			if (!Engine.IsRunning())
				return;
			


			// The state is recorded in both phases; the engine is only stopped during the initial
			// loading.
			Engine.NetworkState = NetworkState.NoInternetConnection;
			if (Engine.IsInitialLoading())
			{
				// LOADING

				StopEngineAndSendEmergencyLogIfNeeded();
				// The message grows one line per hint: a proxy connection gets only the proxy
				// hint; otherwise Wi-Fi suggests mobile data or vice versa, plus a line about
				// internal memory when installed on an SD card. Example: Wi-Fi and SD card give
				// three lines.
				var message = I18N.FIRST_LAUNCH_NO_INTERNET;

				if (LpBackend.Instance.PlatformConfiguration.IsConnectedViaProxy())
				{
					message += "\n" + I18N.FIRST_LAUNCH_NO_INTERNET_PROXY;
				} else
				{
					if (LpBackend.Instance.PlatformConfiguration.IsConnectedViaWiFi())
					{
						message += "\n" + I18N.TRY_USE_MOBILE_CONNECTION;
					} else
					{
						message += "\n" + I18N.TRY_USE_WIFI_CONNECTION;
					}

					if (LpBackend.Instance.PlatformConfiguration.IsAndroidInstalledOnSdCard)
					{
						message += "\n" + I18N.TRY_MOVE_TO_INTERNAL_MEMORY;
					}
				}

				MessagesConstructor.CreateFirstLaunchNoInternetMessage(message);
			} else
			{
				// AFTER LOADING
				MessagesConstructor.CreateNoInternetMessage();
			}
		}

		public static void OnNoResponse()
		{
			// A missing response is handled exactly like having no internet.
			OnNoInternet();
		}


		/// <summary>
		/// After the initial loading only the state changes; the engine keeps running and no
		/// message is shown.
		/// </summary>
		public static void OnErrorResponseStatus()
		{
			if (!Engine.IsRunning())
				return;

			Engine.NetworkState = NetworkState.HasInternetButServiceUnvaliable;
			if (Engine.IsInitialLoading())
			{
				// LOADING

				StopEngineAndSendEmergencyLogIfNeeded("Error server status in response");
				MessagesConstructor.CreateServiceUnavailableFirstLaunchMessage();
			}
		}



		public static void OnWiFiCaptivePortalDetected()
		{
			if (!Engine.IsRunning())
				return;

			// A captive portal counts as no internet connection, with its own message in each
			// phase.
			Engine.NetworkState = NetworkState.NoInternetConnection;
			if (Engine.IsInitialLoading())
			{
				// LOADING

				StopEngineAndSendEmergencyLogIfNeeded();
				MessagesConstructor.CreateCafeWiFiInternetAtFirstLaunchMessage();
			} else
			{
				// AFTER LOADING

				MessagesConstructor.CreateCafeWiFiInternetNotAtFirstLaunchMessage();
			}
		}

		public static void OnCantPingLpServerButHasInternet ()
		{
			if (!Engine.IsRunning())
				return;

			// Internet works but the server does not answer, so the state differs from the
			// no-internet handlers.
			Engine.NetworkState = NetworkState.HasInternetButServiceUnvaliable;
			if (Engine.IsInitialLoading())
			{
				// LOADING

				StopEngineAndSendEmergencyLogIfNeeded();
				MessagesConstructor.CreateServiceUnavailableFirstLaunchMessage();
			} else
			{
				// AFTER LOADING

				MessagesConstructor.CreateServiceUnavaliableNotFirstLaunchMessage();
			}
		}


		public static void OnNoAvailableNetworks()
		{
			if (!Engine.IsRunning())
				return;
			
			Engine.NetworkState = NetworkState.NoInternetConnection;
			if (Engine.IsInitialLoading())
			{
				// LOADING

				StopEngineAndSendEmergencyLogIfNeeded();
				MessagesConstructor.CreateCheckConnectionSettingsAtFirstLaunchMessage();
			} else
			{
				// AFTER LOADING

				MessagesConstructor.CreateCheckConnectionSettingsNotAtFirstLaunchMessage();
			}
		}


		// ERRORS


		public static void OnNotRegisteredCame()
		{
			// The selected city and language are reset to 0 and saved before the engine stops; the
			// model and both engine start counters are then deleted.
			if (!Engine.IsRunning())
				return;

			// error stops all engine

			Engine.NetworkState = NetworkState.NormalConnection;
			Engine.Instance.PersistenceFields.SelectedCityId = 0;
			Engine.Instance.PersistenceFields.SelectedLanguageId = 0;
			PersistenceCache.SavePersistenceFields();

			StopEngineAndSendEmergencyLogIfNeeded(log: "Not registered came");

			DeleteFilesInCache(deleteModel: true);

			Cache.DeleteFile("EngineInitializationsCount");
			Cache.DeleteFile("EngineSuccessfullyStartsCount");

			if (Engine.IsInitialLoading())
			{
				MessagesConstructor.CreateFirstLaunchFailedUpMessage();
			} else
			{
				MessagesConstructor.CreatePleaseRestartAppMessage();
			}
		}

		public static void OnInternalErrorCame()
		{
			// After the initial loading an internal error only resets the state to normal; the
			// engine keeps running.
			if (!Engine.IsRunning())
				return;

			// critical error stops all engine

			Engine.NetworkState = NetworkState.NormalConnection;
			if (Engine.IsInitialLoading())
			{
				// LOADING here

				StopEngineAndSendEmergencyLogIfNeeded(log: "Internal error came");
				MessagesConstructor.CreateFirstLaunchFailedUpMessage();
			}
		}



		public static void OnBadRequest(Task task)
		{
			if (!Engine.IsRunning())
				return;

			Engine.NetworkState = NetworkState.NormalConnection;
			// A bad request to a SyncTask stops the engine and deletes the model in either phase;
			// other tasks only stop the engine during the initial loading.
			if (task is SyncTask) {
				// LOADING HERE
				StopEngineAndSendEmergencyLogIfNeeded(log: "Bad request came to sync");
				DeleteFilesInCache(deleteModel: true);
				MessagesConstructor.CreatePleaseRestartAppMessage();
				return;
			}
			if (Engine.IsInitialLoading())
			{
				StopEngineAndSendEmergencyLogIfNeeded(log: "Bad request came");
				MessagesConstructor.CreateFirstLaunchFailedUpMessage();
			}
		}


		public static void OnBadServer(string serverRoot)
		{
			if (!Engine.IsRunning())
				return;


			// error stops all engine

			Engine.NetworkState = NetworkState.NormalConnection;
			Engine.DoNotAskUserAboutPromoCodeAnymore = false;

			// The new server root is written to the persistence fields and saved before the engine
			// stops and the model is deleted.
			Engine.Instance.PersistenceFields.ServerUrl = serverRoot;
			PersistenceCache.SavePersistenceFields();

			StopEngineAndSendEmergencyLogIfNeeded(log: "Bad server came");

			DeleteFilesInCache(deleteModel: true);

			if (Engine.IsInitialLoading())
			{
				MessagesConstructor.CreateFirstLaunchFailedUpMessage();
			} else
			{
				MessagesConstructor.CreatePleaseRestartAppMessage();
			}
		}

		// User sees this task just if he won't have enough space

		public static void OnFullIsolatedStorage()
		{
			// Logs are deleted too, and the first-launch failure message is shown in either phase.
			if (!Engine.IsRunning())
				return;

			// Memory isn't enough - stops engine, deletes cache, shows failed launch message.

			Engine.NetworkState = NetworkState.NormalConnection;
			Engine.DoNotAskUserAboutPromoCodeAnymore = false;

			StopEngineAndSendEmergencyLogIfNeeded(log: "Full isolated storage");

			DeleteFilesInCache(deleteModel: true, deleteCardsImages: true, deleteSectionsImages: true, deleteLogs: true);

			MessagesConstructor.CreateFirstLaunchFailedUpMessage();
		}



		/// <summary>
		/// There is no IsRunning check here; besides model and images this also deletes logs and
		/// the persistence fields, so city, language and server settings are cleared.
		/// </summary>
		public static void OnEngineInitializationFailed (Exception exception)
		{
			LpLogger.LOG_E ("Engine can't start or init", exception);

			// Engine can't start due to some reasons its started, but its internal content is null

			StopEngineAndSendEmergencyLogIfNeeded (log: "Engine can't start or init: " + exception.Message);	
			Engine.DoNotAskUserAboutPromoCodeAnymore = false;

			DeleteFilesInCache (deleteModel: true, deleteCardsImages: true, deleteSectionsImages: true, deleteLogs: true, deletePersistenceFields: true);

			if (Engine.IsInitialLoading ())
			{
				MessagesConstructor.CreateFirstLaunchFailedUpMessage ();
			} else
			{
				MessagesConstructor.CreatePleaseRestartAppMessage ();
			}
		}




		/// <summary>
		/// Order matters: city and language are reset and saved before the engine stops, then
		/// files, start counters, profile image, push cache and client id are deleted before the
		/// frontend clears its own cache and the restart message is shown.
		/// </summary>
		public static void ClearCacheFromDebug ()
		{
			LpLogger.LOG_W("Cache was cleared from Debug");

			Engine.Instance.PersistenceFields.SelectedCityId = 0;
			Engine.Instance.PersistenceFields.SelectedLanguageId = 0;

			Engine.Instance.DisposeAllModules();
			Engine.Instance.DOEngine = null;
			DOCache.DeleteMenu();

			PersistenceCache.SavePersistenceFields();

			StopEngineAndSendEmergencyLogIfNeeded();

			DeleteFilesInCache(deleteModel: true, deleteCardsImages: true, deleteSectionsImages: true, deleteLogs: true);
			Cache.DeleteFile("EngineInitializationsCount");
			Cache.DeleteFile("EngineSuccessfullyStartsCount");
			LpBackend.Instance.DeleteUserProfileImage();
			PushCache.DeleteAll();

			ModelCache.DeleteClientId();
			Engine.DoNotAskUserAboutPromoCodeAnymore = false;

			LpBackend.Instance.Frontend.ClearCacheFromDebug();

			MessagesConstructor.CreatePleaseRestartAppMessage();
		}

		public static void OnWipeWithRestartMessage()
		{
			LpLogger.LOG_W("Restart app dialog shown after wipe");
			// No files are deleted here; ApplyWipeError has already removed whatever the wipe
			// flags asked for.
			StopEngineAndSendEmergencyLogIfNeeded();
			Engine.DoNotAskUserAboutPromoCodeAnymore = false;

			Cache.DeleteFile("EngineInitializationsCount");
			Cache.DeleteFile("EngineSuccessfullyStartsCount");

			MessagesConstructor.CreatePleaseRestartAppMessage();
		}


		public static void OnFailedDuringInitialLoading()
		{
			DeleteFilesInCache(deleteModel: true);
			Engine.DoNotAskUserAboutPromoCodeAnymore = false;

			StopEngineAndSendEmergencyLogIfNeeded();

			MessagesConstructor.CreatePleaseRestartAppMessage();
		}


		public static void OnEmptyClientIdDetected()
		{
			DeleteFilesInCache(deleteModel: true);
			Engine.DoNotAskUserAboutPromoCodeAnymore = false;

			StopEngineAndSendEmergencyLogIfNeeded();

			Cache.DeleteFile("EngineInitializationsCount");
			Cache.DeleteFile("EngineSuccessfullyStartsCount");

			MessagesConstructor.CreatePleaseRestartAppMessage();
		}


		public static void OnModelInCacheWasModifiedManually()
		{
			LpLogger.LOG_E("Model in cache was modified. Model will be deleted and app will be restarted.");
			DeleteFilesInCache(deleteModel: true);
			// Unlike the other handlers, this sets the promo-code flag to true rather than
			// resetting it.
			Engine.DoNotAskUserAboutPromoCodeAnymore = true;
			StopEngineAndSendEmergencyLogIfNeeded();

			MessagesConstructor.CreatePleaseRestartAppMessage();
		}

		public static void OnChangeCityOnInfoScreen()
		{
			
			LpLogger.LOG_I("Preparing to change city (user clicked ChangeCity on InfoScreen).");

			DOCache.DeleteMenu();
			Engine.Instance.DOEngine = null;

			// The model's flag is copied into the static Engine field before DeleteFilesInCache
			// deletes the model below.
			Engine.DoNotAskUserAboutPromoCodeAnymore = Engine.Instance.Model.DoNotAskUserAboutPromoCodeAnymore;

			DeleteFilesInCache(deleteModel: true, deleteCardsImages: true, deleteSectionsImages: true);

			StopEngineAndSendEmergencyLogIfNeeded();

			MessagesConstructor.CreatePleaseRestartAppMessage();
		}


		public static void OnChangeLanguageOnInfoScreen()
		{
			LpLogger.LOG_I("Preparing to change language (user clicked ChangeLanguage on InfoScreen).");

			DOCache.DeleteMenu();
			Engine.Instance.DOEngine = null;

			Engine.DoNotAskUserAboutPromoCodeAnymore = Engine.Instance.Model.DoNotAskUserAboutPromoCodeAnymore;

			DeleteFilesInCache(deleteModel: true, deleteCardsImages: true, deleteSectionsImages: true);

			StopEngineAndSendEmergencyLogIfNeeded();

			MessagesConstructor.CreatePleaseRestartAppMessage();
		}

		/// <summary>
		/// With a non-empty log the text is written as a warning and a SendLogsTask is started on
		/// the thread pool without awaiting it, so sending runs alongside the stop; a null or empty
		/// log only stops the engine.
		/// </summary>
		private static void StopEngineAndSendEmergencyLogIfNeeded(string log = null)
		{
			if (!string.IsNullOrEmpty(log))
			{
				LpLogger.LOG_W(log);

				System.Threading.Tasks.Task.Run(() =>
					new SendLogsTask(isNecessarySend: true).DoTaskAndCatchExceptions());
			}

			Engine.Instance.Stop();
		}



		// These functions might be called when Engine is not running, but we need to operate only with file system


		public static void DeleteFilesInCache(
			bool deleteModel = false,
			bool deleteCardsImages = false,
			bool deleteSectionsImages = false,
			bool deleteLogs = false,
			bool deletePersistenceFields = false,
			bool deleteCrashLogs = false,
			bool deleteKeychain = false)
		{
			// Each flag is handled on its own, so any combination can be passed; the keychain is
			// deleted only when asked for explicitly.
			if (deleteKeychain)
			{
				ModelCache.DeleteDeviceIdKeychain ();
			}

			if (deleteModel)
			{
				// Deleting the model also removes the forms cache, the initial-loading-completed
				// flag, the geofencing cache and the in-memory geofencing module.
				TorriDor.FormsCache.Delete();

				EngineUtils.DeleteModelFromRAMAndCache();

				ApplicationInfoCache.DeleteInitialLoadingCompleted();


				GeofencingCache.Delete();
				Engine.GeofencingModule = null;
			}

			if (deleteLogs)
			{
				LpLogger.DeleteAllLogs();
			}

			if (deleteCardsImages)
			{
				ImagesCache.DeleteAllCardsImages();
				ImagesCache.DeleteAllGiftCertificatesImages();

				// In-memory image references on every card are cleared along with the files.
				foreach (var card in Engine.Instance.Model.AllCards)
				{
					card.PreviewImage.Image = null;
					card.BigImage.Image = null;
				}
			}

			if (deleteSectionsImages)
			{
				ImagesCache.DeleteAllSectionsImages();

				foreach (var section in Engine.Instance.Model.Sections)
				{
					section.HeaderImage.Image = null;
				}
			}

			// Delivery images are tied to deleteCardsImages; menu categories and their cards are
			// only touched when a menu exists.
			if (deleteCardsImages) // deliverys images marked as deleteCardsImages
			{
				ImagesCache.DeleteAllDeliveryImages();

				if (Engine.Instance.Model.Menu != null)
				{
					foreach (var category in Engine.Instance.Model.Menu.Categories)
					{
						category.HeaderImage.Image = null;
					}
					foreach (var category in Engine.Instance.Model.Menu.Categories)
					{
						foreach (var card in category.Cards)
						{
							card.PreviewImage.Image = null;
							card.BigImage.Image = null;
						}
					}
				}
			}

			if (deletePersistenceFields)
			{
				PersistenceCache.DeletePersistenceFields();
			}
		}



		public static void HandleErrorResponse(ErrorResponse response, Task task)
		{
			// Error types without a case here are ignored.
			switch (response.ErrorType)
			{
			case ErrorType.NotRegistered:
				// NotRegistered coming back from a SendLogsTask is ignored; any other task
				// triggers OnNotRegisteredCame.
				if (!(task is SendLogsTask))
				{
					LpLogger.LOG_W("Not registered came", task: task.ToString());
					OnNotRegisteredCame();
				}
				break;
			case ErrorType.ForceUpdate:
				LpLogger.LOG_W("Force update from build " + LpBackend.Instance.PlatformConfiguration.BuildVersion + " to build " + response.UpdateInfo.UpdateBuild + " came.");
				// The update info is passed to the engine, stored on the model and then saved with
				// ModelCache.SaveModel.
				Engine.OnForceUpdateCame (response.UpdateInfo);
				Engine.Instance.Model.SavedForceUpdateInfo = response.UpdateInfo;
				ModelCache.SaveModel ();
				break;
			case ErrorType.InternalError:
				LpLogger.LOG_W("Internal Error came", task: task.ToString());

				OnInternalErrorCame();
				break;

			case ErrorType.BadRequest:
				LpLogger.LOG_E("Bad Request came", task: task.ToString());
				OnBadRequest(task);
				break;

			case ErrorType.Wipe:
				LpLogger.LOG_W("Wipe error type came", task: task.ToString());
				// Every wipe entry is applied before the single restart message.
				foreach (var wipe in response.Wipes)
				{
					ApplyWipeError(wipe);
				}
				OnWipeWithRestartMessage();
				break;
			case ErrorType.BadServer:
				LpLogger.LOG_W("Bad server came. Server changed to " + response.ServerRoot, task: task.ToString());
				OnBadServer(response.ServerRoot);
				break;
			}
		}

		/// <summary>
		/// Each flag is tested independently, so several deletions can run for one value; for
		/// example Logs combined with Model deletes logs, then the model, logging two warnings.
		/// </summary>
		public static void ApplyWipeError(BackendLibrary.Backend.EngineFolder.Wipe wipe)
		{
			if ((wipe & Backend.EngineFolder.Wipe.Keychain) == Backend.EngineFolder.Wipe.Keychain)
			{
				DeleteFilesInCache(false, false, false, false, false, false, true);
				LpLogger.LOG_W("wipe-keychain came. Keychain will be deleted.");
			}
			if ((wipe & Backend.EngineFolder.Wipe.Logs) == Backend.EngineFolder.Wipe.Logs)
			{
				DeleteFilesInCache(false, false, false, true, false, false, false);
				LpLogger.LOG_W("wipe-logs came. Logs and blackbox deleted.");
			}
			if ((wipe & Backend.EngineFolder.Wipe.Model) == Backend.EngineFolder.Wipe.Model)
			{
				DeleteFilesInCache(true, false, false, false, false, false, false);
				LpLogger.LOG_W("wipe-model came. Model file deleted.");
			}
			if ((wipe & Backend.EngineFolder.Wipe.CardsImages) == Backend.EngineFolder.Wipe.CardsImages)
			{
				DeleteFilesInCache(false, true, false, false, false, false, false);
				LpLogger.LOG_W("wipe-cards-images came. All previews & big-card-images deleted. We will redownload them.");
			}
			if ((wipe & Backend.EngineFolder.Wipe.SectionsImages) == Backend.EngineFolder.Wipe.SectionsImages)
			{
				DeleteFilesInCache(false, false, true, false, false, false, false);
				LpLogger.LOG_W("wipe-sections-images came. All images deleted.");
			}
			// The All branch passes false for the keychain, so the keychain is deleted only
			// through the Keychain flag.
			if ((wipe & Backend.EngineFolder.Wipe.All) == Backend.EngineFolder.Wipe.All)
			{
				DeleteFilesInCache(true, true, true, true, true, true, false);
				LpLogger.LOG_W("wipe-all came. All cache cleared.");
			}
		}

	}



}
