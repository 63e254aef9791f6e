/*
 * Base for requesters that save a card with a gateway: the constructor captures the card data
 * once, and each subclass's SaveCustomer sends it and reports the outcome.
 */
using System;
using System.Threading.Tasks;
using BackendLibrary.Backend.EngineFolder;

namespace TorriDor
{
    public abstract class BaseGateServerRequester
    {
        internal readonly string cvv, pan, type;
        internal readonly int month, year;

        public const string SuccessString = "SUCCESS";
        public const string ErrorStatusCode = "ERROR_STATUS_CODE";

        internal BaseGateServerRequester(string cvv, string pan, int month, int year, BankCard.Types type)
        {
            this.year = year;
            this.month = month;
            // Spaces are stripped so a grouped number such as "4242 4242" is sent as digits only.
            this.pan = pan.Replace(" ","");
            this.cvv = cvv;
            this.type = BankCard.GetTypeString(type);
        }

        public abstract Task<ResponseResult> SaveCustomer();
    }
}
