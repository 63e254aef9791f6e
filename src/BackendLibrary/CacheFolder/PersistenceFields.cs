/*
 * Holds the app settings that the persistence driver writes to a file, with defaults taken from
 * the build configuration. ServerUrl is also what B2PServerRequester uses to pick the gateway
 * host.
 */
using System.Runtime.Serialization;

namespace BackendLibrary.CacheFolder
{
	/// <summary>
	/// # Fields witch stored in file by persistence driver
	/// </summary>
	[System.Serializable]
	[DataContract]
	public class PersistenceFields
	{
		[DataMember]
		public int PartnerId { get; set; }

		[DataMember]
		public string ServerUrl { get; set; }

		[DataMember]
		public int SelectedCityId { get; set; }

		[DataMember]
		public int SelectedLanguageId { get; set; }

		/// <summary>
		/// DataContractSerializer runs neither constructors nor field initializers, so a loaded
		/// instance whose data lacks this member gets false, not true.
		/// </summary>
		[DataMember]
		public bool WPCanUseGeolocation = true;

		public PersistenceFields()
		{
			PartnerId = TorriDor.Configuration.Configuration.PartnerId;
			ServerUrl = TorriDor.Configuration.Configuration.ServerUrl;
			SelectedCityId = 0;
			SelectedLanguageId = 0;
		}
	}
}
