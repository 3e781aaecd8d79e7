using System;
using System.Text;

namespace QPIncidents
{
	/// <summary>
	/// QPIncidentDefinition 类，对应一个事件定义
	/// 改为"可序列化"类
	/// </summary>
	[Serializable]
	public class QPIncidentDefinition
	{
		#region 字段
		// an unset start or end time is null; an unset sector or restriction is 0
		private int incidentType;
		private string name;
		private string colorStr;
		private QPTime waitTime;
		private QPTime waitTimeDeviation;
		private int lane;
		private int passingSpeed;
		private int opposingSpeed;
		private QPTime startTime;
		private QPTime endTime;
		private int fromSector;
		private int toSector;
		private int restriction;
		#endregion

		#region 构造器
		/// <summary>
		/// A new definition has an empty name, an opaque black colour and zero times, lane and
		/// speeds; the optional values are not set.
		/// </summary>
		public QPIncidentDefinition(int incidentType)
		{
			IncidentType = incidentType;
			Name = "";
			ColorStr = "#FF000000";
			WaitTime = new QPTime();
			WaitTimeDeviation = new QPTime();
		}
		#endregion

		#region 属性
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

		public string Name
		{ 
			get
			{ 
				return this.name;
			}
			set
			{ 
				this.name = value;
			}
		}

		public string ColorStr
		{ 
			get
			{ 
				return this.colorStr;
			}
			set
			{ 
				this.colorStr = value;
			}
		}

		public QPTime WaitTime
		{ 
			get
			{ 
				return this.waitTime;
			}
			set
			{ 
				this.waitTime = value;
			}
		}

		public QPTime WaitTimeDeviation
		{ 
			get
			{ 
				return this.waitTimeDeviation;
			}
			set
			{ 
				this.waitTimeDeviation = value;
			}
		}

		public int Lane
		{ 
			get
			{ 
				return this.lane;
			}
			set
			{ 
				this.lane = value;
			}
		}

		public int PassingSpeed
		{ 
			get
			{ 
				return this.passingSpeed;
			}
			set
			{ 
				this.passingSpeed = value;
			}
		}

		public int OpposingSpeed
		{ 
			get
			{ 
				return this.opposingSpeed;
			}
			set
			{ 
				this.opposingSpeed = value;
			}
		}

		public QPTime StartTime
		{ 
			get
			{ 
				return this.startTime;
			}
			set
			{ 
				this.startTime = value;
			}
		}

		public QPTime EndTime
		{ 
			get
			{ 
				return this.endTime;
			}
			set
			{ 
				this.endTime = value;
			}
		}

		public int FromSector
		{ 
			get
			{ 
				return this.fromSector;
			}
			set
			{ 
				this.fromSector = value;
			}
		}

		public int ToSector
		{ 
			get
			{ 
				return this.toSector;
			}
			set
			{ 
				this.toSector = value;
			}
		}

		public int Restriction
		{ 
			get
			{ 
				return this.restriction;
			}
			set
			{ 
				this.restriction = value;
			}
		}
		#endregion

		#region 方法
		/// <summary>
		/// output the incident definition: the line "incident type "name" colour", then one
		/// tab-indented line for each further value; an optional value is written only when set
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine( "incident " + IncidentType + " \"" + Name + "\" " + ColorStr );
			sb.AppendLine( "\twait time " + WaitTime );
			sb.AppendLine( "\twait time deviation " + WaitTimeDeviation );
			sb.AppendLine( "\tlane " + Lane );
			sb.AppendLine( "\tpassing speed " + PassingSpeed );
			sb.AppendLine( "\topposing speed " + OpposingSpeed );
			if (StartTime != null)
			{
				sb.AppendLine( "\tstart time " + StartTime );
			}
			if (EndTime != null)
			{
				sb.AppendLine( "\tend time " + EndTime );
			}
			if (FromSector > 0)
			{
				sb.AppendLine( "\tfrom sector " + FromSector );
			}
			if (ToSector > 0)
			{
				sb.AppendLine( "\tto sector " + ToSector );
			}
			if (Restriction > 0)
			{
				sb.AppendLine( "\trestriction " + Restriction );
			}
			// As with QPIncidentLocation, the last line ends with a newline too, so the caller's
			// WriteLine leaves a blank line after each definition.
			return sb.ToString();
		}
		#endregion
	}
}
