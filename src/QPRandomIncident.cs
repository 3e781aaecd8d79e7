using System;
using System.Globalization;

namespace QPIncidents
{
	/// <summary>
	/// QPRandomIncident 类，对应随机事件：发生概率（百分比）和事件编号
	/// 改为"可序列化"类
	/// </summary>
	[Serializable]
	public class QPRandomIncident
	{
		#region 字段
		private double percentage;
		private int incidentType;
		#endregion

		#region 构造器
		/// <summary>
		/// As with QPFixedIncident, the default type -1 means no real type is set.
		/// </summary>
		public QPRandomIncident():this(0,-1)
		{
		}

		public QPRandomIncident(double percentage,int incidentType)
		{
			Percentage = percentage;
			IncidentType = incidentType;
		}
		#endregion

		#region 属性
		/// <summary>
		/// 发生概率，百分比
		/// </summary>
		public double Percentage
		{ 
			get
			{ 
				return this.percentage;
			}
			set
			{ 
				this.percentage = value;
			}
		}

		public int IncidentType
		{ 
			get
			{ 
				return this.incidentType;
			}
			set
			{ 
				this.incidentType = value;
			}
		}
		#endregion

		#region 方法
		/// <summary>
		/// output the random incident, e.g. "2.5% type 3"
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Percentage.ToString(CultureInfo.InvariantCulture) + "% type " + IncidentType;
		}
		#endregion
	}
}
