/*
 * Asks the payment processing server to delete one saved bank card and reports the outcome as a
 * ResponseResult. Execute sends the model's PublicId as clientId, its ClientId as clientLogin, and
 * the card id, then reads result and message from the JSON reply.
 */
using System.Threading.Tasks;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using Newtonsoft.Json.Linq;
using TorriDor;

namespace BackendLibrary.Backend.PaymentProcessing.AddNewBankCard
{
    /// <summary>
    /// Удаляет сохранённую карту на сервере процессинга (delete-bank-card).
    /// Запрос: {"clientId", "clientLogin", "bankCardId"}; ответ: {"result": true|false, "message": "..."}
    /// </summary>
    public class DeleteBankCardTask : IPaymentProcessingTask
    {
        private readonly int _bankCardId;

        public DeleteBankCardTask(int bankCardId)
        {
            _bankCardId = bankCardId;
        }

        public async Task<ResponseResult> Execute()
        {
            var request = new JObject
            {
                ["clientId"] = Engine.Instance.Model.PublicId,
                ["clientLogin"] = Engine.Instance.Model.ClientId,
                ["bankCardId"] = _bankCardId
            };

            var response = await PPServerRequester.SendPostRequest(request.ToString(), "delete-bank-card", "result");
            if (response == null)
            {
                LpLogger.LOG_W("Cannot delete bank card " + _bankCardId);
                return new ResponseResult(false, I18N.SORRY_FUNCTION_UNVAILABLE);
            }

            var json = JObject.Parse(response);
            // A reply without result counts as failure. On failure the server message is shown, or
            // the generic unavailable text if that message is blank; on success the message is
            // passed through as it is.
            bool result = json["result"] != null && (bool)json["result"];
            string message = (string)json["message"];
            LpLogger.LOG_I("Delete bank card " + _bankCardId + ": " + result);
            return new ResponseResult(result, result ? message : (string.IsNullOrWhiteSpace(message) ? I18N.SORRY_FUNCTION_UNVAILABLE : message));
        }
    }
}
