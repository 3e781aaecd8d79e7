/*
 * Groups the incidents on one link: the link name plus lists of fixed and random incidents, with
 * add and remove helpers that edit those lists in place. ToString produces the block that
 * QPIncidentFileModel.SaveToFile writes for a location: a "link" line followed by tab-indented
 * incident lines. The loader trims those lines and files each one under the latest link.
 */
using System;
using System.Collections;
namespace QPIncidents
{
	/// <summary>
	/// 改为"可序列化"类
	/// linkname:randomincidents,fixedincidents迭代器
	/// </summary>
	[Serializable]
	public class QPIncidentLocation
	{
		#region 字段
		/// <summary>
		/// Written after "link " and read back as all the text after it, so spaces survive a round
		/// trip.
		/// </summary>
		private string linkName;
		private ArrayList randomIncidents;
		private ArrayList fixedIncidents;
		#endregion

		#region 构造器
		public QPIncidentLocation( string linkName )
		{
			// All three are set here, so the lists are never null unless a setter later replaces
			// them.
			this.LinkName = linkName;
			RandomIncidents = new ArrayList();
			FixedIncidents = new ArrayList();
		}

        /// <summary>
        /// Gives that fixed link name and two empty lists.
        /// </summary>
        public QPIncidentLocation()
            : this( "1:2" )
        {
        }

		#endregion
        #region 属性
		public string LinkName
		{ 
            get
            { 
                return this.linkName;
            }
			set
			{ 
				this.linkName = value;
			}
		}

		/// <summary>
		/// A replacement list is used as is by the helpers and ToString; a null list would make
		/// them throw.
		/// </summary>
		public System.Collections.ArrayList RandomIncidents
		{ 
            get
            { 
                return this.randomIncidents;
            }
			set
			{ 
				this.randomIncidents = value;
			}
		}

		public System.Collections.ArrayList FixedIncidents
		{ 
            get
            { 
                return this.fixedIncidents;
            }
			set
			{ 
				this.fixedIncidents = value;
			}
		}
		#endregion

        #region 方法

        /// <summary>
        /// add fixed incident to the location
        /// </summary>
        /// <param name="fixedIncident"></param>
        public void AddFixedIncident( QPFixedIncident fixedIncident )
        {
            FixedIncidents.Add( fixedIncident );
        }

        /// <summary>
        /// remove fixed incident from the location
        /// </summary>
        /// <param name="fixedIncident"></param>
        public void RemoveFixedIncident( QPFixedIncident fixedIncident )
        {
            // QPFixedIncident does not override Equals, so only the same object is removed; an
            // absent one changes nothing.
            FixedIncidents.Remove(  fixedIncident );
        }

        /// <summary>
        /// add random incident to the location
        /// </summary>
        /// <param name="randomIncident"></param>
        public void AddRandomIncident( QPRandomIncident randomIncident )
        {
            RandomIncidents.Add(  randomIncident );
        }

        /// <summary>
        /// remove random incident from the location
        /// </summary>
        /// <param name="randomIncident"></param>
        public void RemoveRandomIncident( QPRandomIncident randomIncident )
        {
            RandomIncidents.Remove(  randomIncident  );
        }
		#endregion


        /// <summary>
        /// output the incident location
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine( "link " + LinkName );
            // Random incidents are written only when the location has no fixed incidents.
            if (FixedIncidents.Count > 0)
            {
                foreach (QPFixedIncident fixedIncident in FixedIncidents)
                {
                    sb.AppendLine( "\t" + fixedIncident.ToString() );
                }
            }
            else
            {
                if (RandomIncidents.Count > 0)
                {
                    foreach (QPRandomIncident randomIncident in RandomIncidents)
                    {
                        sb.AppendLine( "\t" + randomIncident.ToString() );
                    }
                }
            }

            // The text ends with a line break, which the loader skips as a blank line.
            return sb.ToString();
        }

    }
}
