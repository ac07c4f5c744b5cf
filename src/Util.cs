using System;

class Util {
	public static int UnixTimestamp(DateTime dateTime){
		// The epoch is read as local midnight, so the result counts seconds from local time.
		TimeSpan t = dateTime - new DateTime(1970, 1, 1).ToLocalTime();
		return (int)t.TotalSeconds;
	}
	
	/// <returns>
	/// formart mm ss. ex 02 20
	/// </returns>
	/// <param name='seconds'>
	/// Seconds.
	/// </param>
	public static string FormatSecond(int seconds){
		// Example: 140 seconds gives "02 20"; minutes above 99 show more digits.
		int mm = seconds/60;
		int ss = seconds % 60;
		return string.Format ("{0} {1}", mm.ToString ("D2"), ss.ToString ("D2"));
	}
}
