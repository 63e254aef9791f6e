using BackendLibrary.Backend;

namespace BackendLibrary.LogFolder
{
	/// <summary>
	/// Debug is 1, so Info, Warn and Error follow as 2, 3 and 4, and the value 0, which
	/// default(LogLevel) produces, matches no member.
	/// </summary>
	public enum LogLevel
	{
		Debug = 1,
		Info,
		Warn,
		Error
	}
}
