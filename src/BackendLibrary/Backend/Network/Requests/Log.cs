using System.Runtime.Serialization;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.Network.Requests
{
	/// <summary>
	/// One record of the application log (kept on the device by LpLogger until LogRequest sends it to the log server)
	/// </summary>
	[DataContract]
	public class Log
	{
		[DataMember] public LogLevel LogLev;
		[DataMember] public string Data;
		[DataMember] public long Timestamp;
		[DataMember] public string Task;

		/// <summary>
		/// The enum member name; LogRequest sends it in lower case.
		/// </summary>
		public string LevelString => LogLev.ToString();

		public Log(LogLevel level, string data, long timestamp, string task)
		{
			LogLev = level;
			Data = data;
			Timestamp = timestamp;
			Task = task;
		}

		public override string ToString()
		{
			// For example "ERROR | 12345 | sync | text"; the task part is left out only when Task
			// is null.
			return LevelString.ToUpper() + " | " + Timestamp + " | " + (Task != null ? Task + " | " : "") + Data;
		}
	}
}
