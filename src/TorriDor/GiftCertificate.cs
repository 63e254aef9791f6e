/*
 * Wraps a gift-certificate number and derives a masked label and a dash-free form from it once, in
 * the constructor.
 */
using System;
using System.Runtime.Serialization;

namespace TorriDor
{
    [Serializable]
    [DataContract]
    public class GiftCertificate
    {
        [DataMember]
        public string Number { get; set; }
        public string Mask { get; set; }
        public string NumberWithoutFormat { get; set; }

        public GiftCertificate(string number)
        {
            Number = number;

            // The number needs at least four characters, or Substring throws; "1234-5678-9012"
            // gives the mask "•••• 9012".
            var maskStr = number.Substring(number.Length - 4, 4);
            
            Mask = "•••• " + maskStr;
            
            NumberWithoutFormat = number.Replace("-", "");
        }

        public string FormattedNumber => GiftCertificatesTexts.GIFT_CARD + " " + Mask;
    }
}
