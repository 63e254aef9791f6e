/*
 * Immutable record of the server's verdict on one pending use. All five values are set in the
 * constructor and exposed through get-only properties, so an instance never changes after
 * creation.
 */
using BackendLibrary.Backend.ModelFolder;

namespace BackendLibrary.Backend.Network.ResponseParser
{
    // Server's answer about one pending use (sync <uses><use type card-id accepted client-timestamp/>).
    public class PendingResponse
    {
        public PendingType Type { get; }
        public int CardId { get; }
        public bool Accepted { get; }
        public long ClientTimestamp { get; }
        public string ErrorCause { get; }

        public PendingResponse(PendingType type, int cardId, bool accepted, long clientTimestamp, string errorCause)
        {
            Type = type;
            CardId = cardId;
            Accepted = accepted;
            ClientTimestamp = clientTimestamp;
            ErrorCause = errorCause;
        }
    }
}
