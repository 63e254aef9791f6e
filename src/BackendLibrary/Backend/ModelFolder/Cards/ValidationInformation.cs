/*
 * Holds the client coupon id, the generation timestamp and the server id of a one-time validation
 * code, serializable with the model.
 */
using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
  // One-time validation code given by the server (<validation client-coupon-id generation-timestamp server-id/>).
  [Serializable]
  [DataContract]
  public class ValidationInformation
  {
    [DataMember] public int ClientCouponId;
    [DataMember] public long GenerationTimestamp;
    [DataMember] public int ServerId;

    public ValidationInformation(int clientCouponId, long generationTimestamp, int serverId)
    {
      ClientCouponId = clientCouponId;
      GenerationTimestamp = generationTimestamp;
      ServerId = serverId;
    }

    public override string ToString()
    {
      // Example: ClientCouponId 5, GenerationTimestamp 1000, ServerId 2 give "ccid=5 ts=1000
      // sid=2".
      return "ccid=" + ClientCouponId + " ts=" + GenerationTimestamp + " sid=" + ServerId;
    }
  }
}
