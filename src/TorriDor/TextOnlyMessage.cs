/*
 * Server message of type TextOnly that shows only text, with the default OK button and screen
 * condition.
 */
using System;
using System.Runtime.Serialization;

namespace TorriDor
{
    [Serializable, DataContract]
    public class TextOnlyMessage : ServerMessage
    {
        public TextOnlyMessage(string text, long expirationTimestamp) : base(ServerMessageTypes.TextOnly, text, expirationTimestamp)
        {

        }
    }
}
