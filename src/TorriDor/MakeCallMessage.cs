/*
 * Server message offering to call Phone: Call hands the number to the frontend and Cancel has no
 * action. Phone is serialized so a cached copy can be rebuilt.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    [Serializable, DataContract]
    public class MakeCallMessage : ServerMessage
    {
        [DataMember]
        public readonly string Phone;
        public MakeCallMessage(string phone, string text, long expirationTimestamp) : base(ServerMessageTypes.MakeCall, text, expirationTimestamp)
        {
            Phone = phone;
            SetPositiveButton(I18N.CALL, () =>
            {
                LpBackend.Instance.Frontend.MakeCall(phone);
            });
            SetNegativeButton(I18N.CANCEL, null);
        }
    }
}
