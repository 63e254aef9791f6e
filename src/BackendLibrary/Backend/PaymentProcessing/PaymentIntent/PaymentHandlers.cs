/*
 * Plain data holders, one per payable kind. PaymentIntentRequest.Generate casts Handler to the
 * class that matches the payment model's Type and writes its values as that kind's nested element.
 */
using System;
using TorriDor;

namespace BackendLibrary.Backend.PaymentProcessing.PaymentIntent
{
	public class GiftCertificateHandler : PaymentHandler
	{
		public int CertificateId { get; set; }

		public string CertificateEmail { get; set; }

		public int CertificateImageId { get; set; }
	}

	public class PublicUtilitiesHandler : PaymentHandler
	{
		public string PersonalAccount { get; set; }

		public decimal PurchaseAmount { get; set; }

		public string TechName { get; set; }
	}

	/// <summary>
	/// #EDGE CASES Donations
	/// </summary>
	public class DonationHandler : PaymentHandler
	{
		public decimal PurchaseAmount { get; set; }

		public string PaymentSource { get; set; }

		public int PaymentPurposeId { get; set; }
	}

	/// <summary>
	/// #EDGE CASES NV service order
	/// </summary>
	public class NvServiceOrderHandler : PaymentHandler
	{
		public decimal PurchaseAmount { get; set; }

		public int OrderId { get; set; }

		public string TechName { get; set; }

		public string AccountNumber { get; set; }
	}

	/// <summary>
	/// #EDGE CASES Delivery order
	/// </summary>
	public class DeliveryOrderHandler : PaymentHandler
	{
		public decimal PurchaseAmount { get; set; }

		public int OrderId
		{
			// Not stored: each read casts PaymentModule.Instance.PaymentObject to
			// DeliveryPaymentItem, so it reflects the current payment object and throws
			// NullReferenceException if that object is null or of another type.
			get { return (PaymentModule.Instance.PaymentObject as DeliveryPaymentItem).OrderId; }
		}
	}

	/// <summary>
	/// Used for DigitalOrdering; Generate writes its PurchaseAmount, OrderId and OutletId.
	/// </summary>
	public class DOHandler : PaymentHandler
	{
		public decimal PurchaseAmount { get; set; }

		public int OrderId { get; set; }

		public int OutletId { get; set; }

		public int DistrictId { get; set; }

		public DOProcess.Types Type { get; set; }
	}
}
