/*
 * Builds the payment-intent XML for a card payment. It holds client identity attributes, an
 * optional saved-card id, the handler type, the total amount and an optional fee, then one nested
 * element that describes what is paid for. The nested element is chosen by PaymentModule's current
 * PaymentProcessingModel.Type, and Handler must be the matching PaymentHandler subclass. Generate
 * reads the identity and the fee switch from global state, so that state must be set up before it
 * is called.
 */
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;
using TorriDor;
using Renci.SshNet.Common;
using System.Numerics;

namespace BackendLibrary.Backend.PaymentProcessing.PaymentIntent
{
	/// <summary>
	/// KnownType and the Xml* attributes affect only serializers; Generate writes every element
	/// itself and does not consult them.
	/// </summary>
	[KnownType(typeof(BigInteger))]
	[XmlRoot(ElementName = "payment-intent")]
	public class PaymentIntentRequest
	{
		[XmlAttribute(AttributeName = "public-client-id")]
		public int PublicClientId { get; set; }

		[XmlAttribute(AttributeName = "client-login")]
		public string ClientLogin { get; set; }

		[XmlElement(ElementName = "bank-card-id")]
		public int BankCardId { get; set; }

		/// <summary>
		/// Written as handler-type; the nested element is chosen by the model's Type, and this
		/// value otherwise appears only in the log when that Type has no case.
		/// </summary>
		public string HandlerType { get; set; }

		[XmlElement(ElementName = "purchase-amount")]
		public decimal PurchaseAmount { get; set; }

		/// <summary>
		/// Written only when the model's NeedToShowComission returns true.
		/// </summary>
		public decimal Fee { get; set; }

		[XmlAnyElement]
		public PaymentHandler Handler { get; set; }

		public string Generate()
		{
			StringBuilder sb = new StringBuilder();
			XmlWriter writer = XmlWriter.Create(sb);
			writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
			writer.WriteStartElement("payment-intent");
			writer.WriteAttributeString("public-client-id", Engine.Instance.Model.PublicId.ToString());
			writer.WriteAttributeString("client-login", Engine.Instance.Model.ClientId);
			
			// 0 means no saved card, and the bank-card-id element is then left out.
			if (this.BankCardId != 0)
			{
				writer.WriteStartElement("bank-card-id");
				writer.WriteValue(BankCardId);
				writer.WriteEndElement();
			}

			writer.WriteStartElement("handler-type");
			writer.WriteValue(HandlerType);
			writer.WriteEndElement();

			//для всех типов платежей создаётся хендлер, в котором создаётся часть запроса. Если появится возможность оплаты картой чего-то, к чему это не относится - нужно добавлять тип оплаты.

			//numbers are written in format: 1111.00, fee 0.00
			writer.WriteStartElement("purchase-amount");
			// F with en-US gives two decimals, a dot and no grouping, e.g. 1234567.8 becomes
			// 1234567.80, and decimal formatting rounds 12.345 to 12.35.
			writer.WriteValue(PurchaseAmount.ToString("F", new CultureInfo("en-US")));
			writer.WriteEndElement();

			if (PaymentModule.Instance.PaymentProcessingModel.NeedToShowComission())
			{
				writer.WriteStartElement("fee");
				writer.WriteValue(Fee.ToString("F", new CultureInfo("en-US")));
				writer.WriteEndElement();
			}

			// Each case casts Handler with as; if Handler is not the subclass for this Type, the
			// cast yields null, the first property read throws NullReferenceException and no XML
			// is returned.
			switch (PaymentModule.Instance.PaymentProcessingModel.Type)
			{
				case BasePaymentModel.PaymentTypes.Donation:
					writer.WriteStartElement("donation");

					// The handler's own PurchaseAmount is written inside the nested element,
					// separately from the top-level purchase-amount taken from this request.
					writer.WriteStartElement("purchase-amount");
					writer.WriteValue((Handler as DonationHandler).PurchaseAmount.ToString("F", new CultureInfo("en-US")));
					writer.WriteEndElement();

					writer.WriteStartElement("payment-source");
					writer.WriteValue((Handler as DonationHandler).PaymentSource);
					writer.WriteEndElement();
				
					writer.WriteStartElement("payment-purpose-id");
					writer.WriteValue((Handler as DonationHandler).PaymentPurposeId);
					writer.WriteEndElement();

					writer.WriteEndElement();
					break;
				case BasePaymentModel.PaymentTypes.NvServiceOrder:
					writer.WriteStartElement("nv-service-order");

					writer.WriteStartElement("purchase-amount");
					writer.WriteValue((Handler as NvServiceOrderHandler).PurchaseAmount.ToString("F", new CultureInfo("en-US")));
					writer.WriteEndElement();
				
					writer.WriteStartElement("order-id");
					writer.WriteValue((Handler as NvServiceOrderHandler).OrderId.ToString());
					writer.WriteEndElement();

					writer.WriteStartElement("tech-name");
					writer.WriteValue((Handler as NvServiceOrderHandler).TechName);
					writer.WriteEndElement();
					
					writer.WriteStartElement("account-number");
					writer.WriteValue((Handler as NvServiceOrderHandler).AccountNumber);
					writer.WriteEndElement();

					writer.WriteEndElement();
					break;
				case BasePaymentModel.PaymentTypes.PublicUtilities:
					writer.WriteStartElement("public-utilities");

					writer.WriteStartElement("personal-account");
					writer.WriteValue((Handler as PublicUtilitiesHandler).PersonalAccount);
					writer.WriteEndElement();
				
					writer.WriteStartElement("purchase-amount");
					writer.WriteValue((Handler as PublicUtilitiesHandler).PurchaseAmount.ToString("F", new CultureInfo("en-US")));
					writer.WriteEndElement();

					writer.WriteStartElement("tech-name");
					writer.WriteValue((Handler as PublicUtilitiesHandler).TechName);
					writer.WriteEndElement();

					writer.WriteEndElement();
					break;
				case BasePaymentModel.PaymentTypes.DeliveryOrder:
					writer.WriteStartElement("delivery-order");
				
					writer.WriteStartElement("purchase-amount");
					writer.WriteValue((Handler as DeliveryOrderHandler).PurchaseAmount.ToString("F", new CultureInfo("en-US")));
					writer.WriteEndElement();
				
					writer.WriteStartElement("order-id");
					// This OrderId is read live from PaymentModule.Instance.PaymentObject through
					// the handler's getter.
					writer.WriteValue((Handler as DeliveryOrderHandler).OrderId.ToString());
					writer.WriteEndElement();

					writer.WriteEndElement();
					break;
				case BasePaymentModel.PaymentTypes.BuyCertificate:
					writer.WriteStartElement("certificate");

					writer.WriteStartElement("certificate-id");
					writer.WriteValue((Handler as GiftCertificateHandler).CertificateId);
					writer.WriteEndElement();
				
					writer.WriteStartElement("certificate-image-id");
					writer.WriteValue((Handler as GiftCertificateHandler).CertificateImageId);
					writer.WriteEndElement();

					writer.WriteStartElement("delivery-email");
					writer.WriteValue((Handler as GiftCertificateHandler).CertificateEmail);
					writer.WriteEndElement();

					writer.WriteEndElement();
					break;
				case BasePaymentModel.PaymentTypes.DigitalOrdering:
					// DigitalOrdering reuses the delivery-order element name and adds
					// sales-outlet-id.
					writer.WriteStartElement("delivery-order");

					writer.WriteStartElement("purchase-amount");
					writer.WriteValue((Handler as DOHandler).PurchaseAmount.ToString("F", new CultureInfo("en-US")));
					writer.WriteEndElement();

					writer.WriteStartElement("order-id");
					writer.WriteValue((Handler as DOHandler).OrderId.ToString());
					writer.WriteEndElement();

					writer.WriteStartElement("sales-outlet-id");
					writer.WriteValue((Handler as DOHandler).OutletId.ToString());
					writer.WriteEndElement();

					writer.WriteEndElement();
					break;
				default:
					// An unlisted Type is only logged: no nested element is written, but the root
					// is still closed and the XML returned.
					LpLogger.LOG_E("Invalid handler type: " + this.HandlerType);
					break;
			}

			writer.WriteEndElement();
			writer.Close();
			writer.Dispose();
			string result = sb.ToString();
			// Every utf-16 in the output, including inside values, becomes utf-8, so the
			// declaration names utf-8.
			return result.Replace("utf-16", "utf-8");
		}
	}
}
