using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.Network.Responses
{
    // The client's own promo code for inviting friends (sync <invite-friend-promo-code>, generate-invite-friend-promo-code).
    [Serializable]
    [DataContract]
    public class InviteFriendPromoCode
    {
        /// <summary>
        /// With DataMember and no explicit Name, the member name is the field name. Renaming Code
        /// or ExpirationTimestamp changes the serialized form.
        /// </summary>
        [DataMember] public int Code;
        [DataMember] public long ExpirationTimestamp;

        public InviteFriendPromoCode(int code, long expirationTimestamp)
        {
            Code = code;
            ExpirationTimestamp = expirationTimestamp;
        }
    }
}
