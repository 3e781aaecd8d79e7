/*
 * Holds one fixed incident (a time, a distance, an incident type and an optional lane) and writes
 * it as the single text line that QPIncidentFileModel.LoadFromFile reads back.
 */
using System;

namespace QPIncidents
{
	/// <summary>
	/// QPFixedIncident 类，对应固定事件的定义 
	/// 改为"可序列化"类
	/// </summary>
	[Serializable]
	public class QPFixedIncident
	{
		/// <summary>
		/// Type -1 is used as given, and Lane stays 0, so ToString writes no lane part for a
		/// default incident.
		/// </summary>
		public QPFixedIncident():this(new QPIncidents.QPTime(),new QPDistance(),-1)
		{
		}

		public QPFixedIncident(QPTime time,QPDistance distance,int incidentType)
		{
			Time = time;
			Distance = distance;
			IncidentType = incidentType;
		}

		public QPFixedIncident(QPTime time,QPDistance distance, int incidentType,int lane):this(time,distance,incidentType)
		{
			Lane = lane;
		}

		#region 属性
		public QPIncidents.QPTime Time
		{ 
			get
			{ 
				return this.time;
			}
			set
			{ 
				this.time = value;
			}
		}

		public QPIncidents.QPDistance Distance
		{ 
			get
			{ 
				return this.distance;
			}
			set
			{ 
				this.distance = value;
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
		#endregion

        /// <summary>
        /// output the fixed incident
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The loader splits this line at spaces and expects the time and the distance as words
            // 1 and 3, so each must render without spaces.
            string text = "at " + Time.ToString() +" at " 
                +Distance.ToString()+ " type " + IncidentType;

            // A lane of 0 or below is left out, and the loader gives 0 when no lane is written, so
            // such a lane survives a save and load. "at T at D type 2 lane 1" has 8 words; without
            // the lane part it has 6.
            if (Lane>0)
            {
                text = text+" lane " + Lane;
            }

            return text;
        }

		#region 字段
		private QPTime time;
		private QPDistance distance;
		private int incidentType;
		private int lane;
		#endregion

	}
}
