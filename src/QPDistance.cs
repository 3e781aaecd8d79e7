using System;
using System.Globalization;

namespace QPIncidents
{
	/// <summary>
	/// QPDistance 类，事件发生位置距离路段上游的距离，单位为米，文本形式如"120.5m"
	/// 改为"可序列化"类
	/// </summary>
	[Serializable]
	public class QPDistance
	{
		#region 字段
		private double metres;
		#endregion

		#region 构造器
		/// <summary>
		/// The default distance is 0, the upstream end of the link.
		/// </summary>
		public QPDistance():this(0)
		{
		}

		public QPDistance(double metres)
		{
			this.metres = metres;
		}
		#endregion

		#region 方法
		/// <summary>
		/// output the distance with its unit, e.g. "120.5m"
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return metres.ToString(CultureInfo.InvariantCulture) + "m";
		}

		/// <summary>
		/// read a distance from its text, a number followed by "m"
		/// </summary>
		/// <exception cref="FormatException">the text is not a number of metres</exception>
		public static QPDistance Parse(string text)
		{
			if (!text.EndsWith("m"))
			{
				throw new FormatException(text);
			}
			return new QPDistance(double.Parse(text.Substring(0, text.Length - 1),
				NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture));
		}
		#endregion
	}
}
