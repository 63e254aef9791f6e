/*
 * Holds the connection settings for each payment gateway as a subclass of an empty abstract base,
 * so one field can carry whichever gateway is configured. The requesters in this document read
 * that instance through PaymentModule.Instance.GateInfo and cast it to the subclass they need.
 * Three subclasses are plain property bags whose ToString prints their fields. The Vantiv subclass
 * also inspects page content returned after a hosted payment. When that content reports a created
 * account, it registers the card with the backend and makes it the current payment method.
 */
using System;
using System.Threading.Tasks;
using BackendLibrary;

namespace TorriDor
{
    public abstract class BaseGateInfo
    {
        protected BaseGateInfo()
        {

        }
    }

    public class StripeGateInfo : BaseGateInfo
    {
        public string SecretApiKey { get; set; }
        public string PublicApiKey { get; set; }
        public string ConnectAccount { get; set; }
        public override string ToString()
        {
            return string.Format("[StripeGateInfo: SecretApiKey={0}, PublicApiKey={1}, ConnectAccount={2}]", SecretApiKey, PublicApiKey, ConnectAccount);
        }
    }

    public class UsaEpayGateInfo : BaseGateInfo
    {
        public string ApiUrl { get; set; }
        public string SourceKey { get; set; }
        public string Pin { get; set; }
        public override string ToString()
        {
            return string.Format("[UsaEpayGateInfo: ApiUrl={0}, SourceKey={1}, Pin={2}]", ApiUrl, SourceKey, Pin);
        }
    }

    public class PayeezyGateInfo : BaseGateInfo
    {
        public string Url { get; set; }
        public string ApiKey { get; set; }
        public string JSSecurityKey { get; set; }
        public string TaToken { get; set; }
        public override string ToString()
        {
            return string.Format("[PayeezyGateInfo: Url={0}, ApiKey={1}, JSSecurityKey={2}]", Url, ApiKey, JSSecurityKey);
        }
    }

    public class VantivGateInfo : BaseGateInfo
    {
        public string Url { get; set; }
        public string RedirectUrl { get; set; }

        /// <summary>
        /// Returns true only when both markers are present, the card is added with a nonzero id and
        /// the card list has been refreshed; source must not be null because the Contains checks
        /// run outside the try.
        /// </summary>
        public async Task<bool> TriggerAction(string source)
        {
            //order was completed
            if (source.Contains("HostedPaymentStatus=Complete") && source.Contains("ExpressResponseMessage=PaymentAccount+created"))
            {
                try
                {
                    //Adding new card here
                    LpBackend.Instance.Frontend.ShowLoadingIndicator(BackendLibrary.Utils.i18n.I18N.PLEASE_WAIT, BackendLibrary.ApplicationScreenType.Default);
                    //trim all html tags and stuff
                    source = source.Substring(source.IndexOf(RedirectUrl));
                    var parsedQueryString = System.Web.HttpUtility.ParseQueryString(source.Substring(0, source.IndexOf("\"")));
                    var paymentAccountId = parsedQueryString["PaymentAccountID"];
                    var id = await new AddBankCardTask("•••• " + parsedQueryString["LastFour"], paymentAccountId, BankCard.Types.Other).Execute();
                    // A zero id counts as failure: the indicator is hidden and false is returned.
                    if (id != 0)
                    {
                        await PaymentModule.Instance.SyncBankCards();
                        PaymentModule.Instance.UpdatePaymentMethods();
                        PaymentModule.Instance.SetCurrentPaymentMethodByBankCardId(id);
                        return true;
                    }
                    LpBackend.Instance.Frontend.HideLoadingIndicator();
                }
                catch (Exception ex)
                {
                    BackendLibrary.LogFolder.LpLogger.LOG_E("Cannot add new card for Vantiv", ex, null);
                    LpBackend.Instance.Frontend.HideLoadingIndicator();
                }
            }
            return false;
        }
        public override string ToString()
        {
            return string.Format("[VantivGateInfo: Url={0}]", Url);
        }
    }
}
