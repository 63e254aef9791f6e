using System;
using System.Runtime.Serialization;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// A balance of the client other than points (sync &lt;balances&gt;); presents may be paid from it (balance-id)
    /// </summary>
    [Serializable]
    [DataContract]
    public class Balance
    {
        [DataMember] public int Id;
        [DataMember] public int Value;
        [DataMember] public string Type;

        public Balance(int id, int value, string type)
        {
            Id = id;
            Value = value;
            Type = type;
        }

        public override string ToString()
        {
            return Type + " " + Id + ": " + Value;
        }
    }
}
