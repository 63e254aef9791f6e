/*
 * Immutable record of one piece of client feedback: coupon id, text, grade, type, order and
 * outlet, stamped with the server time at which it was created.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>Отзыв клиента, ждущий отправки в sync (feedback-records)</summary>
    [Serializable]
    [DataContract]
    public class FeedbackRecord
    {
        [DataMember]
        public int ClientCouponId { get; private set; }

        [DataMember]
        public string Text { get; private set; }

        [DataMember]
        public int Grade { get; private set; }

        [DataMember]
        public FeedbackType Type { get; private set; }

        [DataMember]
        public int OrderId { get; private set; }

        [DataMember]
        public int SalesOutletId { get; private set; }

        /// <summary>
        /// Milliseconds of server UTC time when the record was constructed, not when it is sent.
        /// </summary>
        [DataMember]
        public long Timestamp { get; private set; }

        public FeedbackRecord(int clientCouponId, string text, int grade, FeedbackType type, int orderId, int salesOutletId)
        {
            ClientCouponId = clientCouponId;
            Text = text;
            Grade = grade;
            Type = type;
            OrderId = orderId;
            SalesOutletId = salesOutletId;
            // Uses server time rather than the device clock, so the value stays in line with other
            // server-based timestamps.
            Timestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow);
        }
    }
}
