/*
 * Registers a bank card with the payment server and returns the server's numeric card id, or 0
 * when any step fails. Each constructor sets a display mask, a brand and a save flag, either from
 * a mask and token or from raw card details. Execute first gets a token from a wallet payment
 * model, from the gateway selected in PaymentModule, or from the existing token. It then posts the
 * card, built by GenerateRequest, to "add-bank-card". The gateway requesters receive the raw card
 * fields, which only the raw-details constructor fills.
 */
using RestSharp;
using System;
using System.Threading.Tasks;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.PaymentProcessing;
using BackendLibrary.LogFolder;

namespace TorriDor {
    public class AddBankCardTask : IPaymentProcessingTask {

        String mask;
        BankCard.Types type;
        bool needToSave;

        String pan;
        int month;
        int year;
        string cvv;
        String existingToken;

        /// <summary>
        /// Leaves needToSave false and the token empty, so Execute depends on a wallet or gateway
        /// to supply a token.
        /// </summary>
        public AddBankCardTask(String mask,
                               BankCard.Types type) {
            this.type = type;
            this.mask = mask;
            this.needToSave = false;

        }

        /// <summary>
        /// Marks the card for saving; Execute starts from this token, but a wallet token or a
        /// successful gateway result replaces it.
        /// </summary>
        public AddBankCardTask(String mask, String existingToken, BankCard.Types type) {
            this.type = type;
            this.mask = mask;
            this.existingToken = existingToken;
            this.needToSave = true;
        }

        public AddBankCardTask(String pan, int month, int year, String cvv) {
            this.cvv = cvv;
            this.year = year;
            this.month = month;
            this.pan = pan;
            needToSave = true;

            // A blank PAN gets the placeholder mask, brand Other and no saving.
            if (String.IsNullOrWhiteSpace(pan)) {
                mask = "•••• 0000";
                needToSave = false;
                type = BankCard.Types.Other;
            } else {
                // Example: a 16-digit PAN ending in 4242 gives "•••• 4242". A PAN under 8
                // characters keeps the placeholder mask but still gets a brand from GetTypeByPan.
                if (pan.Length < 8) {
                    mask = "•••• 0000";
                } else {
                    String last = pan.Substring(pan.Length - 4, 4);
                    mask = "•••• " + last;
                }

                type = BankCard.GetTypeByPan(pan);
            }
        }

        /// <summary>
        /// Builds the JSON body for "add-bank-card" from the engine model's client ids and a nested
        /// bankCard object. A blank mask is first replaced by the placeholder, which also
        /// overwrites the field.
        /// </summary>
        private String GenerateRequest(String token) {
            JsonObject req = new JsonObject();
            req.Add("clientId", Engine.Instance.Model.PublicId);
            req.Add("clientLogin", Engine.Instance.Model.ClientId);
            JsonObject card = new JsonObject();
            if (String.IsNullOrWhiteSpace(mask)) {
                mask = "•••• 0000";
            }
            card.Add("mask", mask);
            card.Add("brand", BankCard.GetTypeString(type));
            card.Add("token", token);

            card.Add("needToSave", needToSave);


            req.Add("bankCard", card);

            return req.ToString();
        }

#pragma warning disable 1998
        public async Task<int> Execute() {
            LpLogger.LOG_I("Add new card started: " + mask);

            String token = "";

            if (!string.IsNullOrWhiteSpace(existingToken)) {
                token = existingToken;
            }

            // Wallet payments take their token from the payment model and skip the gateway
            // requesters, and the card is sent with needToSave false.
            if (PaymentModule.Instance.PaymentProcessingModel != null && PaymentModule.Instance.PaymentProcessingModel.IsAppleOrAndroidPay) {
                token = PaymentModule.Instance.PaymentProcessingModel.AppleOrAndroidToken;
                this.needToSave = false;

            } else {

                var result = ResponseResult.Fail;


                // A gate with no case here leaves result as Fail, so Execute returns 0 before
                // posting anything.
                switch (PaymentModule.Instance.Gate) {
                case BasePaymentModel.Gate.Stripe:
                case BasePaymentModel.Gate.StripeConnect:

                    result = await new StripeServerRequester(cvv, pan, month, year, type).SaveCustomer();
                    break;

                case BasePaymentModel.Gate.UsaEpay:

                    result = await new UsaEpayServerRequester(cvv, pan, month, year, type).SaveCustomer();
                    break;

                case BasePaymentModel.Gate.Payeezy:

                    result = await new PayeezyServerRequester(cvv, pan, month, year, type).SaveCustomer();
                    break;

                // SyveTor gets a fresh lowercase GUID as its token instead of contacting a
                // gateway.
                case BasePaymentModel.Gate.SyveTor:
                    //we don't need to own cards on this payment gate, but we need to save card
                    result = new ResponseResult(true, Guid.NewGuid().ToString().ToLower());
                    break;
                // Vantiv passes the current token through unchanged; with no existing token it is
                // empty, and the check below returns 0.
                case BasePaymentModel.Gate.Vantiv:
                    result = new ResponseResult(true, token);
                    break;
                default:
                    break;
                }


                if (result.Result) {
                    token = result.Value;
                } else {
                    return 0;
                }
            }

            if (String.IsNullOrWhiteSpace(token)) {
                LpLogger.LOG_W("Cannot do addbankcard: empty token");
                return 0;
            }

            var resp = await PPServerRequester.SendPostRequest(GenerateRequest(token), "add-bank-card");
            if (resp == null) {
                LpLogger.LOG_W("Cannot do addbankcard");
                return 0;
            }

            // The response is parsed as JSON, and its string "id" converted to int is the result.
            var json = Newtonsoft.Json.Linq.JObject.Parse(resp);
            LpLogger.LOG_I("Card was added successfully: " + (String)json["id"]);
            return Convert.ToInt32((String)json["id"]);
        }
#pragma warning restore 1998

    }
}
