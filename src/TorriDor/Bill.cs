/*
 * Bill is a payable bill card that also serves as the payment object for the payment flow. Its
 * identifying text is fixed at construction, while its amounts, tariff and detalization are set
 * afterwards. Amounts are shown through PaymentModule.FormatAmount. The amount charged is
 * TotalPaymentPrice, but NeedToPay looks at TotalVisiblePrice. InitCheckoutStructure reads the
 * shared PaymentModule.Instance.PaymentProcessingModel, so that model must already hold the amount
 * and commission when it runs. Tip support is inert: the default tip is 0, the tip list is null
 * and the tip handlers do nothing.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TorriDor
{
	public class Bill : BackendLibrary.Backend.ModelFolder.AbstractCard, IObjectForPayment
	{
        public readonly string BillNumberToShow;

        public readonly string BillNumber;

        public readonly string Name;

        public readonly string Description;

        public string TechName { get; set; }

        public string BalanceCurrentHint { get; set; }

        public double TotalVisiblePrice { get; set; }

        public double TotalPaymentPrice { get; set; }

        public bool Editable { get; set; }

        public double CurrentBillValue { get; set; }

        public string CurrentBillText { get; set; }

        public List<BillPart> Detalization { get; set; }

		public bool PaymentButtonEnabled { get; set; }

        public BillTariff Tariff { get; set; }

	    public decimal Commission { get; set; }

	    public List<CheckoutField> CheckoutStructure { get; set; }

	    public int DefaultTip => 0;

	    public List<int> Tips => null;

	    public Bill(int id, string billNumber, string billNumberToShow, string name, int categoryId, long priority, bool needToShowPaymentButton = true, string description = null)
	        :base(id, 0, "", categoryId, priority, null)
	    {
            this.BillNumber = billNumber;
            this.BillNumberToShow = billNumberToShow;
            this.Name = name;
            this.PaymentButtonEnabled = needToShowPaymentButton;
            this.Description = description;

            // Starts as an empty list, so parts can be added without a null check.
            this.Detalization = new List<BillPart>();
	    }

        public bool IsFullDetalizationAvailable()
        {
            // Full detalization is offered for exactly two TechName values. The comparison is
            // ordinal and case-sensitive, and a null TechName gives false.
            return TechName == "nv-servis-zhkh" || TechName == "parking";
        }

        public string GetFormattedTotalPaymentPrice()
        {
            return PaymentModule.FormatAmount(this.TotalPaymentPrice);
        }

        public string GetFormattedTotalPaymentPriceVisible()
        {
            return PaymentModule.FormatAmount(this.TotalVisiblePrice);
        }

        public string GetFormattedCurrentBillValue()
        {
            return PaymentModule.FormatAmount(this.CurrentBillValue);
        }

        public bool NeedToPay()
        {
            // Only a negative visible total counts as owing. For example, -150 gives true, while 0
            // or 200 gives false.
            return this.TotalVisiblePrice < 0;
        }

        public string GetTariffStatusString()
        {
            // A null, empty or whitespace hint becomes an empty string, so callers never receive
            // null.
            if (!string.IsNullOrWhiteSpace(BalanceCurrentHint))
            {
                return BalanceCurrentHint;
            }

            return "";
        }

        public List<PaymentMethod.Types> GetPaymentMethodsTypes()
        {
            return new List<PaymentMethod.Types> { PaymentMethod.Types.BankCardApp };
        }

		public decimal GetPaymentAmount()
		{
			// The explicit double-to-decimal cast throws OverflowException for NaN, infinity or
			// values outside the decimal range.
			return (decimal)TotalPaymentPrice;
		}

        public BasePaymentModel GetPaymentModel()
        {
            // The model is built around this bill instance.
            return new TorriDor.PublicUtilitiesPaymentModel(this);
        }

        public async Task<bool> ExecuteTasksBeforePayment()
        {
            // Nothing is awaited, so the task completes synchronously with true.
            return true;
        }

        public async Task<bool> ExecuteTasksAfterPayment()
        {
            // Shows the success status screen. Its callback returns the user to the main screen.
            TorriDor.PaymentModule.Instance.Frontend.ShowPaymentStatusScreen(
                TorriDor.PaymentTexts.PAYMENT_PROCESS_SUCCESS_HEADER, () =>
                {
                    BackendLibrary.LpBackend.Instance.Frontend.ShowMainScreen();
                }, true);

            return true;
        }

        public bool NeedToExecuteTasksAfterPayment()
        {
            return false;
        }

        public string GetDescription()
        {
            return this.Name;
        }

        public bool IsSumEditable()
        {
            return this.Editable;
        }

        public void InitCheckoutStructure()
        {
            // The list is recreated on every call, so calling this again replaces the rows instead
            // of appending duplicates.
            CheckoutStructure = new List<CheckoutField>();

            // The subtotal and commission rows appear only when the commission is positive. With a
            // commission of 0, the structure holds just the Total row.
            if (TorriDor.PaymentModule.Instance.PaymentProcessingModel.Commission > 0)
            {
                CheckoutStructure.Add(new CheckoutField(CheckoutField.CheckoutFieldTypes.Subtotal,
                    BackendLibrary.Utils.i18n.I18N.BILLING_SUBTOTAL,
                    TorriDor.PaymentModule.Instance.PaymentProcessingModel.Amount));

                CheckoutStructure.Add(new CheckoutField(CheckoutField.CheckoutFieldTypes.DeliveryFee,
                    BackendLibrary.Utils.i18n.I18N.COMMISSION_VALUE,
                    TorriDor.PaymentModule.Instance.PaymentProcessingModel.GetCommissionOnlyAmount()));
            }

            // The Total row is always added last. It uses GetCommissionAmount, while the
            // commission row above uses GetCommissionOnlyAmount.
            CheckoutStructure.Add(new CheckoutField(CheckoutField.CheckoutFieldTypes.Total,
                        BackendLibrary.Utils.i18n.I18N.DO_TOTAL,
                        TorriDor.PaymentModule.Instance.PaymentProcessingModel.GetCommissionAmount()));
        }

        public void OnTipPercentChanged(int percent)
        {
        }

        public void TipPercentIncreaseClick(ref string text)
        {
        }

        public void TipPercentDecreaseClick(ref string text)
        {
        }

        public bool NeedToShowDot()
        {
            return true;
        }
    }
}
