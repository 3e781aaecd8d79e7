/*
 * A tree view node that carries a QPRandomIncident and shows its ToString text. The label is taken
 * once at construction, so UpdateText must be called after the incident changes.
 */
using System.Windows.Forms;

namespace QPIncidents
{
	class QPRandomIncidentTreeNode:TreeNode
	{
		private QPRandomIncident randomIncident ;

		public QPRandomIncident RandomIncident
		{ 
			get
			{ 
				return this.randomIncident;
			}
			set
			{ 
				this.randomIncident = value;
			}
		}

		public QPRandomIncidentTreeNode(QPRandomIncident randomIncident):base(randomIncident.ToString())
		{
			RandomIncident = randomIncident;
		}

        /// <summary>
        /// update the treenode text according to the current random incident
        /// </summary>
        public void UpdateText()
        {
            this.Text = RandomIncident.ToString();
        }

	}
}
