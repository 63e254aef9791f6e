/*
 * Builds the get-payment-status XML that asks the backend for the state of one payment. The client
 * identity goes in the root attributes, and the card-remembering flag and the payment id go in
 * child elements.
 */
using System.Text;
using System.Xml;
using BackendLibrary.Backend.EngineFolder;
using System.Xml.Serialization;

namespace BackendLibrary.Backend.PaymentProcessing.GetPaymentStatus
{
	[XmlRoot(ElementName = "get-payment-status")]
	public class GetPaymentStatusRequest
	{
		[XmlAttribute(AttributeName = "public-client-id")]
		public int PublicClientId { get; set; }

		[XmlAttribute(AttributeName = "client-login")]
		public string ClientLogin { get; set; }

		[XmlElement(ElementName = "remember-bank-card")]
		public bool RememberBankCard { get; set; }

		[XmlElement(ElementName = "payment-id")]
		public int PaymentId { get; set; }

		/// <summary>
		/// Writes the XML by hand instead of through the serializer attributes above, taking both
		/// identity attributes from Engine.Instance.Model; WriteValue renders the bool as true or
		/// false and the int in invariant digits.
		/// </summary>
		public string Generate()
		{
			StringBuilder sb = new StringBuilder();
			XmlWriter writer = XmlWriter.Create(sb);
			writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
			writer.WriteStartElement("get-payment-status");
			writer.WriteAttributeString("public-client-id", Engine.Instance.Model.PublicId.ToString());
			writer.WriteAttributeString("client-login", Engine.Instance.Model.ClientId);

			writer.WriteStartElement("remember-bank-card");
			writer.WriteValue(RememberBankCard);
			writer.WriteEndElement();

			writer.WriteStartElement("payment-id");
			writer.WriteValue(PaymentId);
			writer.WriteEndElement();

			writer.WriteEndElement();
			writer.Close();
			writer.Dispose();
			string result = sb.ToString();
			// Every occurrence of utf-16 in the finished text becomes utf-8, so the declaration
			// names utf-8 whatever the StringBuilder-backed writer emitted; values containing that
			// text change too.
			return result.Replace("utf-16", "utf-8");
		}
	}
}
