using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace QPIncidents
{
	/// <summary>
	/// QPTime 类，以时、分、秒表示的时间，文本形式为"hh:mm:ss"
	/// 改为"可序列化"类
	/// </summary>
	[Serializable]
	public class QPTime
	{
		#region 字段
		private int hours;
		private int minutes;
		private int seconds;
		#endregion

		#region 构造器
		/// <summary>
		/// The default time is 00:00:00.
		/// </summary>
		public QPTime():this(0,0,0)
		{
		}

		public QPTime(int hours,int minutes,int seconds)
		{
			this.hours = hours;
			this.minutes = minutes;
			this.seconds = seconds;
		}
		#endregion

		#region 方法
		/// <summary>
		/// output the time as "hh:mm:ss", two digits each
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
		}

		/// <summary>
		/// read a time from its "hh:mm:ss" text
		/// </summary>
		/// <exception cref="FormatException">the text is not a valid hh:mm:ss</exception>
		public static QPTime Parse(string text)
		{
			Match match = Regex.Match(text, @"^([0-9]{2}):([0-5][0-9]):([0-5][0-9])$");
			if (!match.Success)
			{
				throw new FormatException(text);
			}
			return new QPTime(int.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture),
				int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture),
				int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture));
		}
		#endregion
	}
}
