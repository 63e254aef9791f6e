/*
 * Runs the Android Pay wallet checkout for a BaseCheckoutActivity and turns its result into a
 * saved Stripe token. While it is being created, the owning activity calls SetupGoogleApiClient
 * and then SetupAndroidPayFragment. It forwards OnStart/OnStop so the Google API client connects
 * and disconnects with it, and it passes its activity results to GetActivitiyResult. A tap on the
 * buy-button fragment returns a masked wallet, and that result at once triggers LoadFullWallet.
 * The full-wallet result carries a Stripe token JSON, which is parsed and saved through
 * PaymentModule; if the save succeeds, the activity's Pay follows. The masked wallet is the only
 * state kept between the two steps.
 */
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Wallet;
using Android.Gms.Wallet.Fragment;
using Android.Runtime;
using BackendLibrary;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using Frontend.Activities;
using TorriDor;
using Stripe;
using System;
using System.Globalization;
using System.Threading.Tasks;
using static Android.Gms.Wallet.WalletClass;

namespace Modules.PaymentProcessing
{
    /// <summary>
    /// Derives from Java.Lang.Object so it can be registered as the Java connection callback and
    /// failure listener of the GoogleApiClient built in SetupGoogleApiClient.
    /// </summary>
    public class AndroidPay : Java.Lang.Object, GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener
    {
        /// <summary>
        /// Used for both the WalletOptions of the API client and the WalletFragmentOptions of the
        /// buy button, so both talk to the same wallet environment.
        /// </summary>
        readonly int _environmentType = WalletConstants.EnvironmentProduction;

        /// <summary>
        /// Sent as tokenization parameters in the masked wallet request, so the full wallet returns
        /// a token that Stripe's Token.FromJson can parse.
        /// </summary>
        private const string PaymentGateway = "stripe";
        private const string StripeVersion = "1.15.1";

        /// <summary>
        /// Request codes tell the two wallet results apart in GetActivitiyResult. They must differ
        /// from each other and from other codes the activity handles, such as the one
        /// BaseCheckoutActivity reserves for gift certificates.
        /// </summary>
        private const int LoadFullWalletReqCode = 2000;
        private const int LoadMaskedWalletReqCode = 66036;

        private const string CurrencyCode = "USD";

        private const int BuyButtonTextBuyWith = 5;
        private const int BuyButtonAppearanceAndroidPayLight = 5;
        /// <summary>
        /// Passed as the buy button's width and height so the button fills the container that
        /// SetupAndroidPayFragment puts it into.
        /// </summary>
        private const int DimensionMatchParent = -1;

        readonly BaseCheckoutActivity _baseCheckoutActivity;

        /// <summary>
        /// Set when a masked wallet result arrives, read by LoadFullWallet for its transaction id,
        /// and reset to null once the full wallet has been handled.
        /// </summary>
        MaskedWallet _maskedWallet;

        /// <summary>
        /// Stays null when Play Services are unavailable, which is why OnStart and OnStop check it.
        /// </summary>
        GoogleApiClient _googleApiClient;

        public AndroidPay(BaseCheckoutActivity baseCheckoutActivity)
        {
            _baseCheckoutActivity = baseCheckoutActivity;
        }

        public void OnStart()
        {
            if (_googleApiClient != null)
            {
                _googleApiClient.Connect();
            }
        }

        public void OnStop()
        {
            if (_googleApiClient != null)
            {
                _googleApiClient.Disconnect();
            }
        }

        /// <summary>
        /// Second step of the flow: asks for the full wallet of the transaction the masked wallet
        /// started. It does nothing if no masked wallet is held.
        /// </summary>
        public void LoadFullWallet()
        {
            LpLogger.LOG_E("LoadFullWallet()");
            if (_maskedWallet == null)
            {
                LpLogger.LOG_E("Trying to load Full Wallet but Masked Wallet is missing!");
                return;
            }

            // Invariant culture keeps '.' as the decimal separator whatever the device locale, so
            // an amount of 12.5 is sent as "12.5" and not "12,5".
            var amount = PaymentModule.Instance.GetCurrentPaymentAmount().ToString(CultureInfo.InvariantCulture);
            var request = FullWalletRequest.NewBuilder()
                .SetCart(Cart.NewBuilder()
                    .SetCurrencyCode(CurrencyCode)
                    .SetTotalPrice(amount)
                    .Build())
                .SetGoogleTransactionId(_maskedWallet.GoogleTransactionId)
                .Build();

            // The answer comes back through the activity's OnActivityResult with
            // LoadFullWalletReqCode and is handled in GetActivitiyResult.
            Payments.LoadFullWallet(_googleApiClient, request, LoadFullWalletReqCode);
        }

        /// <summary>
        /// Builds and connects the wallet client, but only if Google Play services report success.
        /// Otherwise it logs the result code and leaves the client null.
        /// </summary>
        public void SetupGoogleApiClient()
        {
            int isAvailable = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(_baseCheckoutActivity);
            if (isAvailable != ConnectionResult.Success)
            {
                LpLogger.LOG_E("Google play services are not available. Connection result: " + isAvailable);
                return;
            }

            var walletOptions = new WalletOptions.Builder().SetEnvironment(_environmentType).SetTheme(WalletConstants.ThemeLight).Build();
            _googleApiClient = new GoogleApiClient.Builder(_baseCheckoutActivity)
                                .AddApi(API, walletOptions)
                                .AddConnectionCallbacks(this)
                                .AddOnConnectionFailedListener(this)
                                .Build();

            _googleApiClient.Connect();
        }

        /// <summary>
        /// Creates the Android Pay buy-button fragment and places it into fragmentLayoutId,
        /// replacing whatever that container held. The masked wallet request carries the Stripe
        /// gateway parameters and the current amount as an estimate, and the fragment reports its
        /// result under LoadMaskedWalletReqCode.
        /// </summary>
        public void SetupAndroidPayFragment(int fragmentLayoutId)
        {
            var walletFragmentStyle = new WalletFragmentStyle()
                                        .SetBuyButtonText(BuyButtonTextBuyWith)
                                        .SetBuyButtonAppearance(BuyButtonAppearanceAndroidPayLight)
                                        .SetBuyButtonWidth(DimensionMatchParent)
                                        .SetBuyButtonHeight(DimensionMatchParent);

            SupportWalletFragment walletFragment = SupportWalletFragment.NewInstance(
                WalletFragmentOptions.NewBuilder()
                                    .SetEnvironment(_environmentType)
                                    .SetMode(WalletFragmentMode.BuyButton)
                                    .SetTheme(WalletConstants.ThemeLight)
                                    .SetFragmentStyle(walletFragmentStyle)
                                    .Build());

            var stripeApi = PaymentModule.Instance.GetStripeApiKey();

            // Send data in the PaymentMethodTokenizationParameters
            var paymentMethodTokenizationParameters = PaymentMethodTokenizationParameters.NewBuilder()
                                                        .SetPaymentMethodTokenizationType(PaymentMethodTokenizationType.PaymentGateway)
                                                        .AddParameter("gateway", PaymentGateway)
                                                        .AddParameter("stripe:publishableKey", stripeApi)
                                                        .AddParameter("stripe:version", StripeVersion)
                                                        .Build();

            var maskedWalletRequest = MaskedWalletRequest.NewBuilder()
                                        .SetPaymentMethodTokenizationParameters(paymentMethodTokenizationParameters)
                                        .SetMerchantName("")
                                        .SetEstimatedTotalPrice(PaymentModule.Instance.GetCurrentPaymentAmount().ToString(CultureInfo.InvariantCulture))
                                        .SetCurrencyCode(CurrencyCode)
                                        .Build();

            WalletFragmentInitParams startParams = WalletFragmentInitParams.NewBuilder()
                .SetMaskedWalletRequest(maskedWalletRequest)
                .SetMaskedWalletRequestCode(LoadMaskedWalletReqCode)
                .Build();

            walletFragment.Initialize(startParams);

            _baseCheckoutActivity.SupportFragmentManager.BeginTransaction().Replace(fragmentLayoutId, walletFragment).Commit();
        }

        /// <summary>
        /// Called when the client cannot connect; logs the error and shows a popup through the
        /// backend frontend.
        /// </summary>
        public void OnConnectionFailed(Android.Gms.Common.ConnectionResult result)
        {
            LpLogger.LOG_E("[ANDROID_PAY] OnConnectionFailed:" + result.ErrorMessage);
            LpBackend.Instance.Frontend.ShowPopup("Google Play Services error");
        }

        public void OnConnected(Android.OS.Bundle connectionHint)
        {
        }

        public void OnConnectionSuspended(int cause)
        {
        }

        /// <summary>
        /// Handles a forwarded activity result and returns true only when it was an Ok result for
        /// one of the two wallet request codes. Other codes and non-Ok results fall through to
        /// false. errotCode is -1 when data is null or carries no error extra. The Ok branches read
        /// extras from data without a null check.
        /// </summary>
        public async Task<bool> GetActivitiyResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            var errotCode = data?.GetIntExtra(WalletConstants.ExtraErrorCode, -1) ?? -1;
            LpLogger.LOG_I($"Masked Wallet callback. Result: {resultCode}, errorCode: {errotCode}, requestCode: {requestCode}");
            switch (requestCode)
            {
                case LoadMaskedWalletReqCode:
                    if (resultCode == Android.App.Result.Ok)
                    {
                        // The masked wallet is stored first because LoadFullWallet needs its
                        // transaction id.
                        _maskedWallet = data.GetParcelableExtra(WalletConstants.ExtraMaskedWallet).JavaCast<MaskedWallet>();
                        LoadFullWallet();
                        return true;
                    }
                    break;
                case LoadFullWalletReqCode:
                    if (resultCode == Android.App.Result.Ok)
                    {
                        // The Stripe token arrives as JSON inside the full wallet's payment method
                        // token.
                        var fullWallet = data.GetParcelableExtra(WalletConstants.ExtraFullWallet).JavaCast<FullWallet>();
                        var tokenJson = fullWallet.PaymentMethodToken.Token;

                        // A parse exception is caught and logged, which leaves token null and
                        // leads to the error message below.
                        Token token = null;
                        try
                        {
                            LpLogger.LOG_D("Will try to parse token");
                            token = Token.FromJson(tokenJson);
                        }
                        catch(Exception e)
                        {
                            LpLogger.LOG_E("Full Wallet json token WAS NOT parsed. Got exception: " + e.Message);
                        }

                        LpLogger.LOG_E("Got non null parsed token " + (token == null));
                        if (token != null)
                        {
                            // The card number falls back to an empty string when the token has no
                            // card.
                            var number = token.Card != null ? token.Card.Number : "";
                            var type = BankCard.GetTypeByStripeToken(token);
                            // The activity's Pay runs only if the token is saved successfully.
                            if (await PaymentModule.Instance.SaveAppleOrAndroidPayToken(token.Id, type, number))
                            {
                                _baseCheckoutActivity.Pay();
                            }
                        }
                        else
                        {
                            LpLogger.LOG_E("Full Wallet json token WAS NOT parsed.");
                            MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                        }
                        // Cleared whether or not parsing succeeded, so the next purchase must
                        // start again from a new masked wallet.
                        _maskedWallet = null;
                        return true;
                    }
                    break;
                default:
                    break;
            }

            return false;
        }

        public void AndroidPayIsReady()
        {

        }
    }
}
