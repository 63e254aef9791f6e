/*
 * Holds the saved gift-certificate list as the module's serializable cached data.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TorriDor
{
    [Serializable]
    [DataContract]
    public class GiftCertificatesModuleCachedData
    {
        [DataMember]
        public List<GiftCertificate> GiftCertificates { get; set; }
    }
}
