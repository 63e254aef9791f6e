using System;
using System.Globalization;
using System.Runtime.Serialization;

namespace TorriDor.Modules.DigitalOrdering.Tasks
{
	/// <summary> Час пик: начало "HH:mm", длительность и время исполнения заказа в минутах </summary>
	[Serializable, DataContract]
	public class PeakInterval
	{
		[DataMember] public string FromStr { get; set; }

		[DataMember] public int Duration { get; set; }

		[DataMember] public int ExecutionTime { get; set; }

		/// <summary>
		/// This is parsed on every read, so a null or malformed FromStr throws here.
		/// </summary>
		public TimeSpan From => TimeSpan.Parse(FromStr.Trim(), CultureInfo.InvariantCulture);

		/// <summary>
		/// To is not wrapped at midnight: "23:30" plus 60 minutes gives 1.00:30:00.
		/// </summary>
		public TimeSpan To => From + TimeSpan.FromMinutes(Duration);
	}
}
