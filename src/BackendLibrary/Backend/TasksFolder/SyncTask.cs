/*
 * Runs one sync round trip with the server and folds the reply into the shared model. The sync
 * request is built under Model.Lock, posted, and then blocks until the reply or a timeout arrives.
 * If the reply arrives after the dispatcher has released this thread, it is dropped. Otherwise
 * ApplyResponseToModel and its helpers update the model in a second locked section. Values
 * snapshotted at the start (push-subscription flag, feedback count, promo code) let that step skip
 * clearing anything the user changed during the round trip. The points total is settled last,
 * outside the lock, from the server amount plus Engine.PointsSyncDelta.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.CacheFolder;
using BackendLibrary.LogFolder;
using TorriDor;
using TorriDor.Modules.DigitalOrdering.Tasks;
using TorriDor.Utils;

namespace BackendLibrary.Backend.TasksFolder
{
	public class SyncTask : Task
	{
		/// <summary>
		/// Invoked after a successful apply and also on the late-response early return. It is not
		/// invoked when an exception is thrown.
		/// </summary>
		private readonly Action _continuationAction;
		/// <summary>
		/// These three snapshots are taken before the request body is generated. After the reply,
		/// ApplyResponseToModel compares them with the live model. An unchanged value means the
		/// server saw the current state, so local pending data can be cleared.
		/// </summary>
		private bool _isSubscriptionToPushChangedAtSyncStart;
		private int _feedbackRecordsCountAtSyncStart;
		private int _promoCodeAtSyncStart;

		public SyncTask(bool isNecessaryTask = false, Action continuationAction = null)
			: base("SyncTask", isNecessaryTask)
		{
			_continuationAction = continuationAction;
		}

		public override void ExecuteTask()
		{
			// The flag is cleared on every exit path: the late-response return, the normal end and
			// the catch block.
			Engine.IsSyncProcessing = true;
			try
			{
				_isSubscriptionToPushChangedAtSyncStart = Engine.Instance.Model.IsSubscriptionToPushChanged;
				_feedbackRecordsCountAtSyncStart = Engine.Instance.Model.FeedbackRecords.Count;
				_promoCodeAtSyncStart = Engine.Instance.Model.EnteredPromoCode;
				// An empty or whitespace body counts as a failure and is turned into
				// LpEmptyRequestException below.
				var requestBodyMaybeEmpty = "";
				lock(Model.Lock)
				{
					// создание реквеста в блокировке на модель
					var syncRequest = new SyncRequest();
					requestBodyMaybeEmpty = syncRequest.GenerateRequestAndCatchExceptions();
				}

				if(String.IsNullOrWhiteSpace(requestBodyMaybeEmpty))
				{
					throw new LpEmptyRequestException();
				}

				// Necessary syncs pass a multiplier of 3 to the requester, so they wait up to
				// three times longer than ordinary ones.
				var timeoutMultiplier = IsNecessaryTask ? 3 : 1;
				var responseBodyMaybeEmpty = ServerRequester.SendPostRequest(
					requestBodyMaybeEmpty,
					"sync",
					timeoutMultiplier,
					null,
					false,
					true).Result; // блокировка задачи из TaskDispatcher-а до получения ответа от сервера (или таймаута)

				// On this path the response is never parsed or applied, but the continuation still
				// runs so that callers waiting on it are released.
				if(!TaskDispatcher.Instance().IsThreadAvailable())
				{
					// ответ пришел так поздно, что поток уже освободился, Dispatcher создал новый
					// и обработка данного таска перестала быть уникальной
					Engine.IsSyncProcessing = false;
					_continuationAction?.Invoke();
					return;
				}

				if(String.IsNullOrWhiteSpace(responseBodyMaybeEmpty))
				{
					throw new LpNoResponseException();
				}

				// The response is parsed outside the lock; only the model mutation below happens
				// under Model.Lock.
				var response = new SyncResponse(responseBodyMaybeEmpty);
				bool needToCallUpdateMainScreen;
				lock(Model.Lock)
				{
					// в блокировке на модель
					needToCallUpdateMainScreen = ApplyResponseToModel(response);
					// The local sync timestamp and the save are done even when
					// ApplyResponseToModel returned early after a wipe.
					Engine.Instance.Model.LastSyncTimestamp = LpDateTime.Now;

					Engine.ScheduleSaveModelImmediately();
					LpBackend.Instance.Frontend.UpdatePoints();
					if(needToCallUpdateMainScreen)
					{
						LpBackend.Instance.Frontend.UpdateMainScreen(true);
					}
				}

				// Вызвать коллбэки, которые должны произойти после синка
				if(_continuationAction != null)
				{
					// The continuation runs after the lock is released, so it can take Model.Lock
					// itself.
					_continuationAction();
				}

				// если приложение - цифровой заказ
				if(LpBackend.Instance.GetShowMenuCard() != null && LpBackend.Instance.GetShowMenuCard().IsDigitalOrdering)
				{
					// если cинк необходимый всегда обновляем или обычный и есть сохраненные заказы
					if(IsNecessaryTask || (Engine.Instance.DOEngine != null
						&& Engine.Instance.DOEngine.Orders != null && Engine.Instance.DOEngine.Orders.Count > 0))
					{
						new UpdateOrdersTask().Execute(0, 1, -1);
					}
				}

				Engine.IsSyncProcessing = false;
				// The flag is cleared before the points are applied, and this runs outside
				// Model.Lock.
				SafeApplyPointsAmount(response.PointsAmount);
			}
			catch
			{
				// при ошибке дельта очков сбрасывается
				Engine.PointsSyncDelta = 0;
				Engine.IsSyncProcessing = false;
				throw;
			}
		}

		/// <summary>
		/// Combines the server total with the local delta that accumulated during the sync. For
		/// example, server 100 plus delta 20 gives 120. If the model already shows 120 nothing is
		/// logged; otherwise a warning is written. The delta is then zeroed and the model is set to
		/// the combined value.
		/// </summary>
		private void SafeApplyPointsAmount(int pointsAmount)
		{
			var realPointsAmount = pointsAmount + Engine.PointsSyncDelta;
			if(realPointsAmount != Engine.Instance.Model.GetPointsAmount())
			{
				LpLogger.LOG_W("Warning: possible negative points amount! Sync: " + pointsAmount + " | current: "
					+ Engine.Instance.Model.GetPointsAmount() + " | " + Engine.PointsSyncDelta);
			}
			Engine.PointsSyncDelta = 0;
			Engine.Instance.Model.SetPointsAmount(realPointsAmount);
			LpBackend.Instance.Frontend.UpdatePoints();
		}

		/// <summary>
		/// Writes every part of the response into the model and returns whether the main screen
		/// needs a refresh. It must be called under Model.Lock. When a wipe requests a restart it
		/// returns false right away and nothing after the wipe is applied.
		/// </summary>
		private bool ApplyResponseToModel(SyncResponse response)
		{
			var model = Engine.Instance.Model;
			// Server time is corrected first, before any other field of the response is used.
			EngineUtils.CorrectTime(response.CurrentServerTimestamp);

			if(response.Wipe != Wipe.Nothing)
			{
				// ApplyWipe returns true only for the Model or All bits. In that case the restart
				// message is shown and the rest of the response is skipped.
				if(ApplyWipe(response.Wipe))
				{
					FailEventsHandler.OnWipeWithRestartMessage();
					return false;
				}
			}

			model.LogLevel = response.LogLevel;
			LpLogger.MinLevelToServer = (int)response.LogLevel;
			// The list is sorted before the SequenceEqual check, so the comparison is done on
			// sorted order. If either list is missing, or no current server is set, the server
			// counts as changed. The current server becomes the first entry after sorting, but
			// only when the new list is non-empty; otherwise the old current server is kept.
			response.ImageServers?.Sort(ImageServer.PriorityComparator);
			bool isCurrentImageServerChanged = Engine.CurrentImageServer == null
				|| Engine.Instance.Model.ImageServers == null || response.ImageServers == null
				|| !Engine.Instance.Model.ImageServers.SequenceEqual(response.ImageServers);
			Engine.Instance.Model.ImageServers = response.ImageServers;
			if(isCurrentImageServerChanged && response.ImageServers != null && response.ImageServers.Count > 0)
			{
				Engine.CurrentImageServer = Engine.Instance.Model.ImageServers[0];
			}
			// A non-blank PPServer creates the payment module if it does not exist yet. The next
			// block can then set its URL and minimum amount and save them.
			if(!String.IsNullOrWhiteSpace(response.PPServer) && PaymentModule.Instance == null)
			{
				// чтобы инит модуля Payment случился в любом случае
				Engine.Instance.AddModule(PaymentModule.Initialize());
			}
			if(!String.IsNullOrWhiteSpace(response.PPServer))
			{
				PaymentModule.Instance.PPServerUrl = response.PPServer;
				PaymentModule.Instance.PPServerGateMinAmount = response.PPServerGateMinAmount;
				PaymentModule.Instance.Save();
			}
			Engine.Instance.Model.UserDataServerAddress = response.UserDataServerAddress;
			Engine.Instance.Model.UserDataLastEditTimestamp = response.UserDataLastEditTimestamp;
			// There are three outcomes. None clears all pending user-data flags. Client with
			// unsent personal info keeps the local answers and leaves the flags set. Server, or
			// Client with nothing unsent, applies the server answers and schedules a resend to the
			// user-data server when one is configured.
			var questionsChanges = WereChangesInEnteredAnswers(response.EnteredAnswers);
			if(questionsChanges == QuestionChangesTypes.None)
			{
				// ничего не поменялось, игнорируем обработку ответов
				Engine.Instance.Model.HasUnsentPersonalInfo = false;
				Engine.Instance.Model.NeedToSendUserDataInSync = false;
				Engine.Instance.Model.NeedToSendUserDataOnPisServer = false;
			}
			else if(questionsChanges == QuestionChangesTypes.Client && Engine.Instance.Model.HasUnsentPersonalInfo)
			{
				// если на клиенте самый актуальный вариант - то ответы с сервера игнорируем
			}
			else
			{
				// в остальных случаях применяем ответы с сервера и перепосылаем их
				Model.ApplyEnteredAnswers(response.EnteredAnswers, true);

				Engine.Instance.Model.NeedToSendUserDataInSync = false;
				Engine.Instance.Model.NeedToSendUserDataOnPisServer = false;
				if(!String.IsNullOrWhiteSpace(Engine.Instance.Model.UserDataServerAddress))
				{
					Engine.Instance.Model.NeedToSendUserDataOnPisServer = true;
					//запланировать отсылку
					Engine.ScheduleTaskImmediately(new SendUserDataTask(null));
				}
			}

			// The comparison is on the changed flag, not on the subscription value itself.
			if(model.IsSubscriptionToPushChanged == _isSubscriptionToPushChangedAtSyncStart)
			{
				// предотвращение гонок с пользователем, который может выключить/включить пуши, пока выполняется sync
				model.SubscriptionToPush = response.SubscriptionToPush;
				model.IsSubscriptionToPushChanged = false;
			}
			else
			{
				LpLogger.LOG_W("Subscription to push status was changed while sending sync. Correct value will be sent next time");
			}

			// The check is by count only: if the number of records equals the count at sync start,
			// every record is cleared.
			if(model.FeedbackRecords.Count == _feedbackRecordsCountAtSyncStart)
			{
				// предотвращение гонок с пользователем, который мог добавить запись, пока выполняется sync
				model.FeedbackRecords.Clear(); // было отправлено на сервер - очищаем
			}
			else
			{
				LpLogger.LOG_W("Feedback records was added while sending sync. They will be sent next time");
			}

			model.ApplyPendingResponses(response.PendingResponses);
			model.CanUseStartPresentNow = response.CanUseStartPresentNow;
			model.CantUseStartPresentReason = response.CantUseStartPresentReason;
			model.UserValidatedPresent = response.UserValidatedPresent;
			model.UserValidatedBonusCard = response.UserValidatedBonusCard; 
			model.AskToLeaveMarketFeedback = response.AskToLeaveMarketFeedback;
			// Social posts are replaced with an empty list on every sync.
			model.UserSocialPosts = new List<SocialNetworks.SocialPost>();
			// чтобы не затереть то, что пришло по пушу
			if(response.InviteFriendPromoCode != null)
			{
				model.InviteFriendPromoCode = response.InviteFriendPromoCode;
			}

			var needToCallUpdatePointsAmount = false;
			// This comparison uses the model total before SafeApplyPointsAmount runs, so any
			// change from the server triggers a main screen refresh.
			if(model.GetPointsAmount() != response.PointsAmount)
			{
				needToCallUpdatePointsAmount = true;
			}
			// Any non-empty balance list counts as a change; it is not compared with the previous
			// balances.
			var isBalancesChanged = response.Balances != null && response.Balances.Count > 0;
			Engine.Instance.Model.Balances = response.Balances;
			Engine.Instance.Model.Discounts = response.Discounts;

			// Cards are applied before messages because CanOpenCardFromMessage looks cards up
			// among the shown cards, and new cards must already be there.
			var cardsWereChanged = ApplyCards(response, model);
			ApplyMessages(response, model);

			var sectionsWereChanged = ApplySections(response, model);
			// This runs after both cards and sections are applied; it only logs cards whose
			// section is missing.
			CheckSectionsAndCards();

			// The preview is looked up after ApplyCards, so a start present delivered in this same
			// response is already in the model.
			if(model.StartPresentId != response.StartPresentId)
			{
				model.StartPresentId = response.StartPresentId;
				// Предзагружаем превьюшку стартового подарка
				var card = model.GetCard(model.StartPresentId);
				if(card != null)
				{
					Engine.ScheduleHighPriorityLoadLpImage(card.PreviewImage);
				}
			}
			model.LastSyncTimestampServer = response.CurrentServerTimestamp;
			var enteredPromoCode = model.EnteredPromoCode;
			// As with feedback, the promo code is cleared only if it equals the one snapshotted
			// when the request was built.
			if(_promoCodeAtSyncStart == enteredPromoCode)
			{
				model.ClearPromoCode(); // было отправлено на сервер - очищаем
			}
			else
			{
				LpLogger.LOG_W("New promo code entered by user while we were sending old promo code to server in sync request. New code ("
						+ model.EnteredPromoCode + ") will be sent in next sync.");
			}

			model.PromoCodeEnabled = response.PromoCodeEnabled;
			model.TextToEnterPromoCode = response.TextToAskPromoCode;
			model.TextToAskPromoCode = response.TextDoYouHavePromoCode;

			var featuresChanged = false;
			// A null feature list leaves the features and the gift-certificate module untouched.
			// Otherwise each direction is checked. For example, model {a, b} against response {a}:
			// the first loop finds nothing new, the second finds b missing, so the features count
			// as changed.
			if(response.Features != null)
			{
				foreach(var feature in response.Features)
				{
					if(!model.Features.Contains(feature))
					{
						featuresChanged = true;
						break;
					}
				}
				foreach(var oldFeature in model.Features)
				{
					if(!response.Features.Contains(oldFeature))
					{
						featuresChanged = true;
						break;
					}
				}
				model.Features = response.Features;

				// The gift-certificate module's running state follows the feature flag on every
				// sync that carries features.
				if(!model.IsFeatureActive("gift-certificates"))
				{
					// Остановить модуль, если он есть
					if(GiftCertificatesModule.IsInitialized())
					{
						GiftCertificatesModule.Instance.Dispose();
					}
				}
				else
				{
					// Запустить модуль, если он не запущен
					if(!GiftCertificatesModule.IsInitialized())
					{
						GiftCertificatesModule.Initialize();
					}
				}
				LpLogger.LOG_D("Features updated.");
			}

			// The trigger card id is reset to 0 on each applied sync.
			model.OpenUrlTriggerCardId = 0;

			model.LastOutletId = response.LastOutletId;
			if(response.NeedToUpdateTexts)
			{
				Engine.ScheduleUpdateTexts();
			}

			Engine.Instance.Model.NeedToUpdateProcesses = response.NeedToUpdateProcesses;

			// A partner info update also queues another sync.
			if(response.NeedToUpdatePartnerInfo)
			{
				Engine.ScheduleUpdatePartnerInfo();
				Engine.ScheduleSync();
			}

			// The menu is refreshed only from a necessary sync, even when the server asks for it.
			if(response.NeedToUpdateMenu && IsNecessaryTask)
			{
				Engine.Instance.WaitingForUpdateMenu = true;
				Engine.ScheduleTaskImmediately(new SyncMenuTask(IsNecessaryTask));
			}

			if(response.NeedToUpdateGiftCertificates)
			{
				Engine.ScheduleTaskImmediately(new SyncGiftCertificatesTask(IsNecessaryTask));
			}

			if(response.NeedToUpdateGeozones)
			{
				Engine.ScheduleTaskImmediately(new SyncGeofencesTask());
			}

			Engine.Instance.MessageCenter.ShowNextMessage();

			// Image preloading is skipped for necessary syncs, matching the preview loading that
			// ApplyCards skips.
			if(!IsNecessaryTask)
			{
				Engine.ScheduleLoadMainScreenImages();
				Engine.ScheduleDownloadMissingHighPriorityImagesInBackground();
			}

			if(response.UpdateInfo != null)
			{
				Engine.OnPoliteUpdateCame(response.UpdateInfo);
			}

			Engine.Instance.Model.PhoneConfirmation = response.PhoneConfirmation;
			Engine.Instance.Model.TimeZoneOffset = response.TimeZoneOffset;

			// A blank log server in the response leaves the stored address unchanged.
			if(!String.IsNullOrWhiteSpace(response.LogServer))
			{
				Engine.Instance.Model.LogServer = response.LogServer;
			}

			// Any one of these changes makes ExecuteTask call UpdateMainScreen(true).
			return needToCallUpdatePointsAmount || cardsWereChanged 
				|| sectionsWereChanged || featuresChanged || isBalancesChanged;
		}

		/// <summary>
		/// Walks only the client's partner questions and returns at the first difference. Server
		/// answers for questions the client does not have are not examined. A missing server answer
		/// where the client has one gives Client; the reverse gives Server. Any exception is logged
		/// and treated as None.
		/// </summary>
		private QuestionChangesTypes WereChangesInEnteredAnswers(List<EnteredAnswer> enteredAnswers)
		{
			try
			{
				if(Engine.Instance.Model.PartnerInfo == null || Engine.Instance.Model.PartnerInfo.Questions == null)
				{
					return QuestionChangesTypes.None;
				}

				// перепроверить на клиенте, есть ли изменения в enteredAnswers
				foreach(var question in Engine.Instance.Model.PartnerInfo.Questions)
				{					
					var enteredAnswerOnServer = enteredAnswers.FirstOrDefault(enteredAnswer=>enteredAnswer.QuestionId==question.Id); //то, что пришло с сервера
					if(enteredAnswerOnServer == null && question.EnteredAnswer != null)
					{
						LpLogger.LOG_I("no answer from server on this question but client has: "+question.EnteredAnswer.Value);
						return QuestionChangesTypes.Client;
					}
					else if(enteredAnswerOnServer != null && question.EnteredAnswer == null)
					{
						LpLogger.LOG_I("new answer from server on this question but client not have it: "+enteredAnswerOnServer.Value);
						return QuestionChangesTypes.Server;
					}
					else if(enteredAnswerOnServer != null && question.EnteredAnswer != null)
					{
						//Сравнение для дат. Важно! "дд-ММ-гггг" и "гггг-мм-дд" невозможно сранивать прямыми сравнениями строк. Поэтому парсим в дату и сравниваем. 
						if(enteredAnswerOnServer.Field.Type == ControlType.Date)
						{
							DateTime datOnServer, datOnClient;
							if(DateTime.TryParse(enteredAnswerOnServer.ToString(), out datOnServer) && DateTime.TryParse(question.EnteredAnswer.ToString(), out datOnClient))
							{
								if(datOnClient!=datOnServer)
								{
									LpLogger.LOG_I("compare two dates failed: "+enteredAnswerOnServer+" "+question.EnteredAnswer);
									return QuestionChangesTypes.Client;
								}

								continue;
							}
							else
							{
								LpLogger.LOG_I("failed parse dates: "+enteredAnswerOnServer+" "+question.EnteredAnswer);
							}
						}

						if(enteredAnswerOnServer.ToString() != question.EnteredAnswer.ToString())
						{
							LpLogger.LOG_I("compare two answers failed: "+enteredAnswerOnServer+" "+question.EnteredAnswer);
							return QuestionChangesTypes.Client;
						}
					}
				}

				return QuestionChangesTypes.None;
			}
			catch(Exception e)
			{
				LpLogger.LOG_W("Strange thing in WereChangesInEnteredAnswers", e);
			}
			return QuestionChangesTypes.None;
		}

		private static void ApplyMessages(SyncResponse response, Model model)
		{
			// Messages are collected first and added to the model and the message center together,
			// so both receive the same filtered list.
			var messagesToAdd = new List<ServerMessage>();
			foreach(var message in response.Messages)
			{
				if(message is TextWithCardMessage)
				{
					// A message that points to a card which cannot be opened is dropped entirely.
					if(!CanOpenCardFromMessage((message as TextWithCardMessage).CardId))
					{
						LpLogger.LOG_W("No card " + (message as TextWithCardMessage).CardId + " from message in model. Message will be ignored");
						continue;
					}

					var card = model.GetCard((message as TextWithCardMessage).CardId);
					if(card is Coupon)
					{
						(card as Coupon).WasUsedInMessageWithCard = true;
					}
					if(card != null)
					{
						// загружаем изображение сразу, чтобы оно отобразилось без моргания при открытии сообщения
						if(ImagesCache.ImageExists(card.PreviewImage))
						{
							LpLogger.LOG_I("[MSG_WITH_CARD] Load card image from cache");
							// Wait blocks this thread, which still holds Model.Lock, until the
							// image has loaded from cache or from the network.
							System.Threading.Tasks.Task.Run(() => new LoadImagesFromCacheTask(card.PreviewImage).DoTaskAndCatchExceptions()).Wait();
						}
						else
						{
							LpLogger.LOG_I("[MSG_WITH_CARD] Load card image from imageserver");
							System.Threading.Tasks.Task.Run(() => new DownloadImageFromInetTask(card.PreviewImage, true).DoTaskAndCatchExceptions()).Wait();
						}
						LpLogger.LOG_I("[MSG_WITH_CARD] Image is loaded");
					}
				}
				
				messagesToAdd.Add(message);
			}

			foreach(var message in messagesToAdd)
			{
				model.Messages.Add(message);
			}

			Engine.Instance.MessageCenter.AddMessages(messagesToAdd);
		}
		
		/// <summary>
		/// Applies hidden-card changes first, then shown-card changes. Any non-empty list marks the
		/// cards as changed, without checking what the model actually did with each card.
		/// </summary>
		private bool ApplyCards(SyncResponse response, Model model)
		{
		    var cardsWereChanged = false;

			LpLogger.LOG_D("Applying cards to model");

			foreach(var card in response.HiddenAddCards)
			{
			    model.AddCardToHidden(card);
			    cardsWereChanged = true;
			}

			foreach(var card in response.HiddenRemoveCards)
			{
			    model.RemoveCardFromHidden(card.Id);
			    cardsWereChanged = true;
			}

			foreach(var card in response.HiddenUpdateCards)
			{
			    model.UpdateCardInHidden(card);
			    cardsWereChanged = true;
			}

			foreach(var card in response.FromHiddenToShownCards)
			{
			    model.MoveCardFromHiddenToShown(card);
			    cardsWereChanged = true;
			}

			foreach(var card in response.ShownAddCards)
			{
			    model.AddCardToShown(card);
				// Preview downloads are queued only for ordinary syncs.
				if(!IsNecessaryTask)
				{
					Engine.ScheduleHighPriorityLoadLpImage(card.PreviewImage);
				}
			    cardsWereChanged = true;
			}

			foreach(var card in response.ShownRemoveCards)
			{
			    model.RemoveCardFromShown(card.Id);
			    cardsWereChanged = true;
			}

			foreach(var card in response.ShownUpdateCards)
			{
			    model.UpdateCardInShown(card);
			    cardsWereChanged = true;
			}

			foreach(var card in response.FromShownToHiddenCards)
			{
			    model.MoveCardFromShownToHidden(card);
			    cardsWereChanged = true;
			}

			// All three setters are called and their results are combined, so a change to any
			// special card marks the cards as changed.
			var bonusCardChanged = model.SetBonusCard(response.BonusCard);
			var discountCardChanged = model.SetDiscountCard(response.DiscountCard);
			var payWithPointsCardChanged = model.SetPayWithPointsCard(response.PayWithPointsCard);
			cardsWereChanged |= bonusCardChanged | discountCardChanged | payWithPointsCardChanged;

			return cardsWereChanged;
		}

		/// <summary>
		/// Sections are removed, then added, then updated, and finally sorted, so the model ends up
		/// in sorted order whatever order the server used.
		/// </summary>
		private static bool ApplySections(SyncResponse response, Model model)
		{
			var sectionsWereChanged = false;

			LpLogger.LOG_D("Applying sections to model");

			model.WindowsPhoneFixedSectionId = response.WindowsPhoneFixedSectionId;
			model.OffersSectionId = response.OffersSectionId;
			model.PresentsSecionId = response.PresentsSecionId;

			foreach(Section section in response.SectionsToRemove)
			{
				model.RemoveSection(section.Id);
				sectionsWereChanged = true;
			}

			foreach(Section section in response.SectionsToAdd)
			{
				model.AddSection(section);
				sectionsWereChanged = true;
			}

			foreach(Section section in response.SectionsToUpdate)
			{
				model.UpdateSection(section);
				sectionsWereChanged = true;
			}

			model.SortSections();

			return sectionsWereChanged;
		}

		/// <summary>
		/// Diagnostic only: it logs an error for each card whose section id resolves to no section,
		/// and changes nothing.
		/// </summary>
		public static void CheckSectionsAndCards()
		{
			foreach(Card card in Engine.Instance.Model.AllCards)
			{
				if(Section.GetSectionById(card.SectionId) == null)
				{
					LpLogger.LOG_E("No section for card: " + card);
				}
			}
		}

		/// <summary>
		/// The wipe value is treated as bit flags, so one response can trigger several deletions in
		/// a single call. The return value is true when the Model or All bits are set; the caller
		/// then shows the restart message and skips the rest of the sync.
		/// </summary>
		public static bool ApplyWipe(Wipe wipe)
		{
			var needToSendSyncInFiveSeconds = false;

			if((wipe & Wipe.Keychain) == Wipe.Keychain)
			{
				FailEventsHandler.DeleteFilesInCache(false, false, false, false, false, false, true);
				LpLogger.LOG_W("wipe-keychain came. Keychain will be deleted.");
			
			}
			if((wipe & Wipe.Logs) == Wipe.Logs)
			{
				FailEventsHandler.DeleteFilesInCache(false, false, false, true, false, false);
				LpLogger.LOG_W("wipe-logs came. Logs and blackbox deleted.");
			}
			if((wipe & Wipe.Model) == Wipe.Model)
			{
				FailEventsHandler.DeleteFilesInCache(true, false, false, false, false, false);
				LpLogger.LOG_W("wipe-model came. Model file deleted.");
				needToSendSyncInFiveSeconds = true;
			}
			if((wipe & Wipe.CardsImages) == Wipe.CardsImages)
			{
				FailEventsHandler.DeleteFilesInCache(false, true, false, false, false, false);
				LpLogger.LOG_W("wipe-cards-images came. All previews & big-card-images deleted. We will redownload them.");
			}
			if((wipe & Wipe.SectionsImages) == Wipe.SectionsImages)
			{
				FailEventsHandler.DeleteFilesInCache(false, false, true, false, false, false);
				LpLogger.LOG_W("wipe-sections-images came. All images deleted.");
			}
			if((wipe & Wipe.All) == Wipe.All)
			{
				FailEventsHandler.DeleteFilesInCache(true, true, true, true, true, true);
				LpLogger.LOG_W("wipe-all came. All cache cleared.");
				needToSendSyncInFiveSeconds = true;
			}
			
			return needToSendSyncInFiveSeconds;
		}

		/// <summary>
		/// Возвращает можно ли открывать карточку: она есть среди показанных или является пунктом меню не типа MenuItem
		/// </summary>
		/// <returns><c>true</c>, if the card from the message can be opened, <c>false</c> otherwise.</returns>
		/// <param name="cardId">Card identifier.</param>
		private static bool CanOpenCardFromMessage(int cardId)
		{
			// A card shown in the model is enough; otherwise the menu must contain the id with a
			// type other than MenuItem.
			if(Engine.Instance.Model.GetCardFromShown(cardId) != null)
			{
				return true;
			}

			if(Engine.Instance.Model.Menu != null && Engine.Instance.Model.Menu.FindMenuItemById(cardId) != null
				&& Engine.Instance.Model.Menu.FindMenuItemById(cardId).MenuCardType != MenuCardType.MenuItem)
			{
				return true;
			}

			return false;
		}
		
		private enum QuestionChangesTypes
		{
			Server, // сервер прислал более актуальный список ответов
			Client, // клиенту нужно переделать ответы на сервере (возможно, только часть на сервере устарела!)
			None // никаких изменений
		}
	}
}
