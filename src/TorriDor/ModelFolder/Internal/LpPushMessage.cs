/*
 * A push notification record that is stored through the data contract. The one-argument
 * constructor builds a local message and stamps it with the build, a SHA-256 hash of the text and
 * the current time in milliseconds. The six-argument constructor carries a server-described push
 * with an id, time to live, card and image. IsDetailed tells the two kinds apart.
 */
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace TorriDor.ModelFolder.Internal
{
	[DataContract]
	[Serializable]
	public class LpPushMessage
	{
		[DataMember]
		public string Message
		{
			get;
			set;
		}

		[DataMember]
		public string Hash
		{
			get;
			set;
		}

		[DataMember]
		public long Timestamp
		{
			get;
			set;
		}

		[DataMember]
		public string Type
		{
			get;
			set;
		}

		[DataMember]
		public int Build
		{
			get;
			set;
		}

		/// <summary>
		/// Has no DataMember, so this flag is not written by the data contract serializer.
		/// </summary>
		public bool PreparingToSend
		{
			get;
			set;
		}

		public LpPushMessage(string message)
		{
			this.Message = message;
			this.Build = LpBackend.GetBuildVersion();
			// Message must already be assigned, because the hash is computed from it.
			this.Hash = this.GetMessageHash();
			this.Timestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);

        }

		/// <summary>
		/// Returns the SHA-256 hash of the UTF-8 message as lowercase hex: 32 bytes become 64
		/// characters, and byte 0x0A becomes "0a". A null Message throws from Encoding.GetBytes.
		/// </summary>
		private string GetMessageHash()
		{
			byte[] bytes = Encoding.UTF8.GetBytes(this.Message);
			byte[] array = (new System.Security.Cryptography.SHA256Managed()).ComputeHash(bytes);
			return (
				from x in array
				select x.ToString("x2")).Aggregate<string, string>(string.Empty, (string current, string x) => current + x);
		}

        [DataMember]
        public long PushId { get; set; }
        [DataMember]
        public long TimeToLive { get; set; }

        [DataMember]
        public int CardId { get; set; }

        [DataMember]
        public string Image { get; set; }

        /// <summary>
        /// Hash and Timestamp are not computed here and keep their default values.
        /// </summary>
        public LpPushMessage(string message, string type, long pushId, long ttl, int cardId, string img)
        {
            this.Message = message;
            this.Type = type;
            this.PushId = pushId;
            this.TimeToLive = ttl;
            this.CardId = cardId;
            this.Image = img;
            this.Build = LpBackend.GetBuildVersion();
        }

        /// <summary>
        /// True only when PushId is non-zero. The one-argument constructor never sets PushId, so
        /// its messages report false.
        /// </summary>
        public bool IsDetailed()
        {
            return this.PushId != 0;
        }
    }
}
