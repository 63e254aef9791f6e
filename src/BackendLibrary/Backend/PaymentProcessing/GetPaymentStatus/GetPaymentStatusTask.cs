/*
 * Polls the backend for the outcome of the current payment and drives the UI from the answer.
 * ExecuteTask records a start time, sends one get-payment-status request and passes the reply to
 * GetPaymentResultFromServer. That method either finishes on success, refusal, error, timeout or
 * no reply, or sleeps five seconds, resends the same request text and calls itself again. The
 * payment id is copied from PaymentModule when the task is built. Completion hooks on the shared
 * PaymentProcessingModel (AfterPaymentActions, FailedAction) replace the default screens when they
 * are set.
 */
using System;
using System.Threading;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using TorriDor.ModelFolder;
using TorriDor;

namespace BackendLibrary.Backend.PaymentProcessing.GetPaymentStatus
{
	public class GetPaymentStatusTask : Task, IPaymentProcessingTask
	{
		private readonly bool _needToRememberCard;
		private readonly int _paymentId;
		/// <summary>
		/// Milliseconds at the first request; the 100-second poll limit is measured from here, not
		/// from each retry.
		/// </summary>
		private long _startTimestamp;

		public GetPaymentStatusTask(bool needToRememberCard)
			: base("GetPaymentStatusTask")
		{
			_needToRememberCard = needToRememberCard;
			// Read at construction, so later changes to the model's PaymentId do not affect this
			// task's requests.
			_paymentId = PaymentModule.Instance.PaymentProcessingModel.PaymentId;
		}

		public override void ExecuteTask()
		{
			LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
			_startTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);

			GetPaymentStatusRequest paymentStatusRequest = new GetPaymentStatusRequest
			{
				ClientLogin = Engine.Instance.Model.ClientId,
				PublicClientId = Engine.Instance.Model.PublicId,
				PaymentId = _paymentId,
				RememberBankCard = _needToRememberCard
			};

			string paymentRequest = paymentStatusRequest.Generate();
			var result2 = PPServerRequester.SendPostRequest(paymentRequest, "get-payment-status", "result");
			// Blocks until the send completes; a null reply is handled by the next call as a
			// server error.
			string response2 = result2.Result;

			GetPaymentResultFromServer(response2, paymentRequest);
		}

		/// <summary>
		/// Each call handles one reply; an InProgress reply leads to a nested call with the next
		/// reply, so the call depth grows by one per poll.
		/// </summary>
		private async void GetPaymentResultFromServer(string responseString, string request)
		{
			if (responseString != null)
			{
				var getPaymentStatusResponse = new GetPaymentStatusResponse(responseString);

				switch (getPaymentStatusResponse.Status)
				{
					case GetPaymentStatusResponse.GetPaymentResponseStatus.Succeeded:
						Engine.Instance.Analytics.GoogleAnalytics.PAYMENT_PROCESSING_SUCCESSFUL_PAYMENT();
						LpLogger.LOG_I("Got success result in GetPaymentResultFromServer");
						// Saved cards are refetched and the payment method list is rebuilt before
						// any completion hook or screen runs.
						PaymentModule.Instance.BankCards = await new BankCardsTask().Execute();
						PaymentModule.Instance.UpdatePaymentMethods();
						// When a hook is set it replaces the default finish, and this branch does
						// not hide the loading indicator.
						if (PaymentModule.Instance.PaymentProcessingModel.AfterPaymentActions != null)
						{
							PaymentModule.Instance.PaymentProcessingModel.AfterPaymentActions();
						}
						else
						{
							LpBackend.Instance.Frontend.HideLoadingIndicator();
							// Only delivery and NV service orders reset the selected payment
							// option, empty the delivery cart and log ORDER_COMPLETED, reading the
							// order id through a DeliveryPaymentModel cast.
							if (PaymentModule.Instance.PaymentProcessingModel.Type == BasePaymentModel.PaymentTypes.DeliveryOrder ||
								PaymentModule.Instance.PaymentProcessingModel.Type == BasePaymentModel.PaymentTypes.NvServiceOrder)
							{
								Engine.Instance.Model.Menu.SelectedPaymentOption = PaymentMethod.Types.Default;
								Engine.Instance.Model.Menu.SetDeliveryCartEmpty();
								Engine.Instance.Analytics.CUSTOM_EVENT("ORDER_COMPLETED", new AnalyticsOption("order_id", (PaymentModule.Instance.PaymentProcessingModel as DeliveryPaymentModel).DeliveryOrderId), new AnalyticsOption("sum", PaymentModule.Instance.PaymentProcessingModel.Amount));
							}
							PaymentModule.Instance.Frontend.ShowPaymentStatusScreen(getPaymentStatusResponse.Message, LpBackend.Instance.Frontend.ShowMainScreen, true);
						}
						break;
					case GetPaymentStatusResponse.GetPaymentResponseStatus.NotAllowed:
					case GetPaymentStatusResponse.GetPaymentResponseStatus.Error:
						Engine.Instance.Analytics.GoogleAnalytics.PAYMENT_PROCESSING_ON_ERROR("GetPaymentStatusResponse error: " + getPaymentStatusResponse.Status);
						LpLogger.LOG_W("Got error result in GetPaymentResultFromServer: " + getPaymentStatusResponse.Status);
						LpBackend.Instance.Frontend.HideLoadingIndicator();
						if (PaymentModule.Instance.PaymentProcessingModel.FailedAction != null)
						{
							PaymentModule.Instance.PaymentProcessingModel.FailedAction(getPaymentStatusResponse.Message);
						}
						else
						{
							PaymentModule.Instance.Frontend.ShowPaymentStatusScreen(getPaymentStatusResponse.Message, LpBackend.Instance.Frontend.NavigateBackTwoScreens, false);
						}
						break;
					case GetPaymentStatusResponse.GetPaymentResponseStatus.InProgress:
						// Example: each round adds a 5-second sleep plus request time, so the
						// first InProgress answer that arrives 100 seconds or more after the first
						// request ends polling with the bank-error text.
						if (LpDateTime.DateTimeTotalMillis(LpDateTime.Now) - _startTimestamp >= 100 * 1000)
						{
							Engine.Instance.Analytics.GoogleAnalytics.PAYMENT_PROCESSING_ON_ERROR("Got timeout error result in GetPaymentResultFromServer");
							LpLogger.LOG_W("Got timeout error result in GetPaymentResultFromServer");
							LpBackend.Instance.Frontend.HideLoadingIndicator();
							if (PaymentModule.Instance.PaymentProcessingModel.FailedAction != null)
							{
								PaymentModule.Instance.PaymentProcessingModel.FailedAction(PaymentTexts.PAYMENT_PROCESS_FAILED_BANK_ERROR);
							}
							else
							{
								PaymentModule.Instance.Frontend.ShowPaymentStatusScreen(PaymentTexts.PAYMENT_PROCESS_FAILED_BANK_ERROR, LpBackend.Instance.Frontend.NavigateBackTwoScreens, false);
							}
							break;
						}
						// Blocks the current thread for five seconds. The request string is then
						// reused unchanged, so PaymentId and RememberBankCard stay fixed across
						// polls.
						Thread.Sleep(5000);
						var result3 = PPServerRequester.SendPostRequest(request, "get-payment-status", "result");
						responseString = result3.Result;
						GetPaymentResultFromServer(responseString, request);
						break;
				}
			}
			else
			{
				// No reply at all skips both hooks and shows an OK message that navigates back two
				// screens.
				LpBackend.Instance.Frontend.HideLoadingIndicator();
				MessagesConstructor.CreateOkMessage(PaymentTexts.PAYMENT_PROCESS_FAILED_SERVER_ERROR, () => LpBackend.Instance.Frontend.NavigateBackTwoScreens(), ApplicationScreenType.Default);
			}
		}
	}
}
