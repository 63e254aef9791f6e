/*
 * Parses the backend's get-payment-status reply into a status, an order id, a message and, when
 * present, the gateway payment info (currency, sector and signature). Parse reads everything from
 * the inherited RootElement.
 */
using System;
using System.Xml.Linq;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.Backend.Network.Responses;

namespace BackendLibrary.Backend.PaymentProcessing.GetPaymentStatus
{
	public class GetPaymentStatusResponse : Response
	{
		public enum GetPaymentResponseStatus
		{
			InProgress,
			Succeeded,
			/// <summary>
			/// Client is not allowed to pay
			/// </summary>
			NotAllowed,
			Error
		}

		public GetPaymentResponseStatus Status { get; set; }

		public int OrderId { get; set; }

		public string Message { get; set; }

		public int CurrencyId { get; set; }

		public int SectorId { get; set; }

		public string Signature { get; set; }

		public GetPaymentStatusResponse(string responseString)
			: base(responseString)
		{
		}

		public override void Parse()
		{
			// Status strings are matched exactly. Any other value leaves Status unchanged, which
			// on a new object is InProgress, the enum's zero value, so the polling task keeps
			// polling.
			switch (RootElement.GetAttributeValue("status"))
			{
				case "SUCCEEDED":
					Status = GetPaymentResponseStatus.Succeeded;
					break;
				case "IN_PROGRESS":
					Status = GetPaymentResponseStatus.InProgress;
					break;
				case "NOT_ALLOWED":
					Status = GetPaymentResponseStatus.NotAllowed;
					break;
				case "ERROR":
					Status = GetPaymentResponseStatus.Error;
					break;
			}

			// order-id is read as a root attribute; absence gives 0, and non-numeric text makes
			// Convert.ToInt32 throw FormatException.
			OrderId = RootElement.Contains("order-id") ? Convert.ToInt32(RootElement.GetAttributeValue("order-id")) : 0;
			Message = RootElement.Contains("message") ? RootElement.GetCData("message") : "";

			// Without payment-info, CurrencyId and SectorId stay 0 and Signature stays null. With
			// it, all three child elements must exist, because Element returns null for a missing
			// one and .Value then throws.
			if (RootElement.Contains("payment-info"))
			{
				XElement paymentInfo = RootElement.Element("payment-info");
				CurrencyId = Convert.ToInt32(paymentInfo.Element("currency-id").Value);
				SectorId = Convert.ToInt32(paymentInfo.Element("sector-id").Value);
				Signature = paymentInfo.Element("signature").Value;
			}
		}
	}
}
