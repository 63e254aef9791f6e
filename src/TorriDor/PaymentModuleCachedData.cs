/*
 * Serializable snapshot of payment module state: the server URL, minimum gate amount, saved cards,
 * available payment methods and the last method used.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TorriDor
{
    [System.Serializable]
    [DataContract]
    public class PaymentModuleCachedData {
        [DataMember]
        public string PPServerUrl { get; set; }

        [DataMember]
        public decimal PPServerGateMinAmount { get; set; }

        [DataMember]
        public List<BankCard> BankCards { get; set; }

        [DataMember]
        public List<PaymentMethod> PaymentMethods { get; set; }

        [DataMember]
        public PaymentMethod LastPaymentMethod { get; set; }
    }
}
