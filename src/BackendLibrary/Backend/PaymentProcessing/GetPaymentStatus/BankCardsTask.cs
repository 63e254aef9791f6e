/*
 * Fetches the client's saved bank cards from the payment processing server and turns the JSON
 * bankCards array into BankCard objects. On no reply, or on any parse error, it returns the cards
 * PaymentModule already holds, so the caller gets the previous cards back rather than an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;
using Newtonsoft.Json.Linq;
using TorriDor;

namespace BackendLibrary.Backend.PaymentProcessing.GetPaymentStatus
{
    /// <summary>
    /// Загружает с сервера процессинга сохранённые карты клиента (bound-bank-cards).
    /// Запрос: {"clientId": publicId, "clientLogin": clientId}
    /// Ответ: {"bankCards": [{"id", "mask", "brand", "token", "need3ds"}]}
    /// </summary>
    public class BankCardsTask : IPaymentProcessingTask
    {
        public async Task<List<BankCard>> Execute()
        {
            var request = new JObject
            {
                ["clientId"] = Engine.Instance.Model.PublicId,
                ["clientLogin"] = Engine.Instance.Model.ClientId
            };

            var response = await PPServerRequester.SendPostRequest(request.ToString(), RequestsConstants.BoundBankCards, "bankCards");
            if (response == null)
            {
                LpLogger.LOG_W("Cannot get bank cards, cached cards are kept");
                return PaymentModule.Instance.BankCards;
            }

            try
            {
                var cards = new List<BankCard>();
                // A missing bankCards array casts to a null JArray and the foreach throws, which
                // the catch below turns into the cached list.
                foreach (JToken card in (JArray)JObject.Parse(response)["bankCards"])
                {
                    // The id arrives as text and is converted to int; every synced card gets true
                    // for the fifth argument, and need3ds defaults to false when absent.
                    cards.Add(new BankCard(
                        Convert.ToInt32((string)card["id"]),
                        (string)card["mask"],
                        BankCard.GetTypeByString((string)card["brand"]),
                        (string)card["token"],
                        true,
                        card["need3ds"] != null && (bool)card["need3ds"]));
                }
                LpLogger.LOG_I("Bank cards were synced. Count: " + cards.Count);
                return cards;
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Cannot parse bank cards", ex);
                return PaymentModule.Instance.BankCards;
            }
        }
    }
}
