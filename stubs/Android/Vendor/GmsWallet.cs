// Stand-in for the Google Play services Wallet (Android Pay) binding: requests keep what the app puts in them, but no wallet is ever loaded (no masked or full wallet result comes back), so nothing is paid through it.
using Android.Gms.Common.Apis;

namespace Android.Gms.Wallet
{
    public static class WalletConstants
    {
        public const int EnvironmentSandbox = 0, EnvironmentProduction = 1, ThemeDark = 0, ThemeLight = 1;
        public const string ExtraErrorCode = "com.google.android.gms.wallet.EXTRA_ERROR_CODE",
            ExtraMaskedWallet = "com.google.android.gms.wallet.EXTRA_MASKED_WALLET",
            ExtraFullWallet = "com.google.android.gms.wallet.EXTRA_FULL_WALLET";
    }

    public static class PaymentMethodTokenizationType
    {
        public const int PaymentGateway = 1, NetworkToken = 2;
    }

    public static class WalletClass
    {
        public static readonly Api API = new Api("Wallet.API");

        public sealed class WalletOptions : Java.Lang.Object
        {
            public int Environment { get; private set; }
            public int Theme { get; private set; }
            public sealed class Builder : Java.Lang.Object
            {
                readonly WalletOptions options = new WalletOptions();
                public Builder SetEnvironment(int environment) { options.Environment = environment; return this; }
                public Builder SetTheme(int theme) { options.Theme = theme; return this; }
                public WalletOptions Build() => options;
            }
        }

        /// <summary>
        /// The library delivers the full wallet to the activity's OnActivityResult under the given
        /// request code. Here that call never happens, so code waiting for that result never runs.
        /// </summary>
        public static class Payments
        {
            // the wallet is not available: the full wallet never arrives
            public static void LoadFullWallet(GoogleApiClient client, FullWalletRequest request, int requestCode) { }
        }
    }

    public sealed class Cart : Java.Lang.Object
    {
        public string CurrencyCode { get; private set; }
        public string TotalPrice { get; private set; }
        public static Builder NewBuilder() => new Builder();
        public sealed class Builder : Java.Lang.Object
        {
            readonly Cart cart = new Cart();
            public Builder SetCurrencyCode(string currencyCode) { cart.CurrencyCode = currencyCode; return this; }
            public Builder SetTotalPrice(string totalPrice) { cart.TotalPrice = totalPrice; return this; }
            public Cart Build() => cart;
        }
    }

    public sealed class FullWalletRequest : Java.Lang.Object
    {
        public Cart Cart { get; private set; }
        public string GoogleTransactionId { get; private set; }
        public static Builder NewBuilder() => new Builder();
        public sealed class Builder : Java.Lang.Object
        {
            readonly FullWalletRequest request = new FullWalletRequest();
            public Builder SetCart(Cart cart) { request.Cart = cart; return this; }
            public Builder SetGoogleTransactionId(string id) { request.GoogleTransactionId = id; return this; }
            public FullWalletRequest Build() => request;
        }
    }

    public sealed class PaymentMethodTokenizationParameters : Java.Lang.Object
    {
        public int PaymentMethodTokenizationType { get; private set; }
        public System.Collections.Generic.Dictionary<string, string> Parameters { get; } = new System.Collections.Generic.Dictionary<string, string>();
        public static Builder NewBuilder() => new Builder();
        public sealed class Builder : Java.Lang.Object
        {
            readonly PaymentMethodTokenizationParameters parameters = new PaymentMethodTokenizationParameters();
            public Builder SetPaymentMethodTokenizationType(int type) { parameters.PaymentMethodTokenizationType = type; return this; }
            public Builder AddParameter(string name, string value) { parameters.Parameters[name] = value; return this; }
            public PaymentMethodTokenizationParameters Build() => parameters;
        }
    }

    public sealed class MaskedWalletRequest : Java.Lang.Object
    {
        public PaymentMethodTokenizationParameters PaymentMethodTokenizationParameters { get; private set; }
        public string MerchantName { get; private set; }
        public string EstimatedTotalPrice { get; private set; }
        public string CurrencyCode { get; private set; }
        public static Builder NewBuilder() => new Builder();
        public sealed class Builder : Java.Lang.Object
        {
            readonly MaskedWalletRequest request = new MaskedWalletRequest();
            public Builder SetPaymentMethodTokenizationParameters(PaymentMethodTokenizationParameters p) { request.PaymentMethodTokenizationParameters = p; return this; }
            public Builder SetMerchantName(string name) { request.MerchantName = name; return this; }
            public Builder SetEstimatedTotalPrice(string price) { request.EstimatedTotalPrice = price; return this; }
            public Builder SetCurrencyCode(string code) { request.CurrencyCode = code; return this; }
            public MaskedWalletRequest Build() => request;
        }
    }

    public sealed class MaskedWallet : Java.Lang.Object, Android.OS.IParcelable
    {
        public string GoogleTransactionId { get; set; }
    }

    public sealed class PaymentMethodToken : Java.Lang.Object
    {
        public string Token { get; set; }
    }

    public sealed class FullWallet : Java.Lang.Object, Android.OS.IParcelable
    {
        public PaymentMethodToken PaymentMethodToken { get; set; }
    }
}

namespace Android.Gms.Wallet.Fragment
{
    public static class WalletFragmentMode
    {
        public const int BuyButton = 1, SelectionDetails = 2;
    }

    public sealed class WalletFragmentStyle : Java.Lang.Object
    {
        public int BuyButtonText { get; private set; }
        public int BuyButtonAppearance { get; private set; }
        public int BuyButtonWidth { get; private set; }
        public int BuyButtonHeight { get; private set; }
        public WalletFragmentStyle SetBuyButtonText(int value) { BuyButtonText = value; return this; }
        public WalletFragmentStyle SetBuyButtonAppearance(int value) { BuyButtonAppearance = value; return this; }
        public WalletFragmentStyle SetBuyButtonWidth(int value) { BuyButtonWidth = value; return this; }
        public WalletFragmentStyle SetBuyButtonHeight(int value) { BuyButtonHeight = value; return this; }
    }

    public sealed class WalletFragmentOptions : Java.Lang.Object
    {
        public int Environment { get; private set; }
        public int Mode { get; private set; }
        public int Theme { get; private set; }
        public WalletFragmentStyle FragmentStyle { get; private set; }
        public static Builder NewBuilder() => new Builder();
        public sealed class Builder : Java.Lang.Object
        {
            readonly WalletFragmentOptions options = new WalletFragmentOptions();
            public Builder SetEnvironment(int environment) { options.Environment = environment; return this; }
            public Builder SetMode(int mode) { options.Mode = mode; return this; }
            public Builder SetTheme(int theme) { options.Theme = theme; return this; }
            public Builder SetFragmentStyle(WalletFragmentStyle style) { options.FragmentStyle = style; return this; }
            public WalletFragmentOptions Build() => options;
        }
    }

    public sealed class WalletFragmentInitParams : Java.Lang.Object
    {
        public MaskedWalletRequest MaskedWalletRequest { get; private set; }
        public int MaskedWalletRequestCode { get; private set; }
        public static Builder NewBuilder() => new Builder();
        public sealed class Builder : Java.Lang.Object
        {
            readonly WalletFragmentInitParams p = new WalletFragmentInitParams();
            public Builder SetMaskedWalletRequest(MaskedWalletRequest request) { p.MaskedWalletRequest = request; return this; }
            public Builder SetMaskedWalletRequestCode(int requestCode) { p.MaskedWalletRequestCode = requestCode; return this; }
            public WalletFragmentInitParams Build() => p;
        }
    }

    // The Android Pay button: the wallet is not available, so the fragment shows no button.
    public class SupportWalletFragment : Android.Support.V4.App.Fragment
    {
        public WalletFragmentOptions Options { get; private set; }
        public WalletFragmentInitParams InitParams { get; private set; }
        /// <summary>
        /// The options are kept but read by nothing in this file, so they change no behavior.
        /// </summary>
        public static SupportWalletFragment NewInstance(WalletFragmentOptions options) => new SupportWalletFragment { Options = options };
        /// <summary>
        /// Only stores the parameters. The library's fragment would show the buy button and return
        /// the masked wallet to the activity under MaskedWalletRequestCode; here neither ever
        /// happens.
        /// </summary>
        public void Initialize(WalletFragmentInitParams initParams) => InitParams = initParams;
    }
}
