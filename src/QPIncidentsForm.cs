/*
 * Lets the user edit an incidents file as two trees: definitions on one tab, and locations on
 * another with their fixed and random incidents as child nodes. Each tree node carries its object,
 * and the selected node decides which group boxes are enabled and what their text boxes show.
 * AddField links every text box to a read and a write delegate. Leaving a box writes the parsed
 * text into the selected object and refreshes the node labels, while fillFields refreshes all
 * boxes after each selection change. SetModel rebuilds both trees from a model, and the file menu
 * swaps, loads or saves that model.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace QPIncidents
{
	/// <summary>
	/// 主窗口：在"事件定义"页编辑事件定义，在"事件地点"页编辑事件地点及其固定事件和随机事件
	/// </summary>
	public class QPIncidentsForm : Form
	{
		#region 字段
		/// <summary>
		/// The model on show. Every edit goes into this model or the objects in its lists; New and
		/// a successful Open replace it through SetModel.
		/// </summary>
		private QPIncidentFileModel model;
		private TreeView tvDefinitions = new TreeView();
		private TreeView tvLocations = new TreeView();
		private TextBox txtDescription = new TextBox();
		private GroupBox groupBoxDef = new GroupBox();
		private GroupBox groupBoxLocation = new GroupBox();
		private GroupBox groupBoxFixed = new GroupBox();
		private GroupBox groupBoxRandom = new GroupBox();

		/// <summary>
		/// fills every field from the object of the selected node
		/// </summary>
		private Action fillFields;
		#endregion

		#region 构造器
		/// <summary>
		/// The controls are built in a fixed order: pages, then context menus, then fields, and
		/// SetModel last.
		/// </summary>
		public QPIncidentsForm()
		{
			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem fileMenu = new ToolStripMenuItem( R_zh_CN.UINames.FileMenu );
			fileMenu.DropDownItems.Add( R_zh_CN.UINames.FileMenuNew, null, delegate { SetModel( new QPIncidentFileModel() ); } );
			fileMenu.DropDownItems.Add( R_zh_CN.UINames.FileMenuOpen, null, delegate { OpenFile(); } );
			fileMenu.DropDownItems.Add( R_zh_CN.UINames.FileMenuSave, null, delegate { SaveFile(); } );
			fileMenu.DropDownItems.Add( R_zh_CN.UINames.FileMenuSaveAs, null, delegate { SaveFileAs(); } );
			fileMenu.DropDownItems.Add( R_zh_CN.UINames.FileMenuExit, null, delegate { Close(); } );
			menu.Items.Add( fileMenu );
			MainMenuStrip = menu;

			TabControl tabs = new TabControl();
			tabs.Dock = DockStyle.Fill;
			tabs.TabPages.Add( NewPage( R_zh_CN.UINames.tabDefinitions, tvDefinitions, groupBoxDef, R_zh_CN.UINames.GroupBoxDef ) );
			tabs.TabPages.Add( NewPage( R_zh_CN.UINames.tabLocations, tvLocations, groupBoxLocation, R_zh_CN.UINames.GroupBoxLocation ) );
			// NewPage creates each tree's ContextMenuStrip, so these items can only be added after
			// both pages exist.
			tvDefinitions.ContextMenuStrip.Items.Add( R_zh_CN.UINames.tvCtmAddDef, null, delegate { AddDefinition(); } );
			tvDefinitions.ContextMenuStrip.Items.Add( R_zh_CN.UINames.tvCtmRemoveDef, null, delegate { RemoveDefinition(); } );
			tvLocations.ContextMenuStrip.Items.Add( R_zh_CN.UINames.tvCtmAddLoc, null, delegate { AddLocation(); } );
			tvLocations.ContextMenuStrip.Items.Add( R_zh_CN.UINames.tvCtmRemoveLoc, null, delegate { RemoveLocation(); } );
			tvLocations.ContextMenuStrip.Items.Add( R_zh_CN.UINames.tvCtmAddFixed, null, delegate { AddFixedIncident(); } );
			tvLocations.ContextMenuStrip.Items.Add( R_zh_CN.UINames.tvCtmRemoveFixed, null, delegate { RemoveFixedIncident(); } );
			tvLocations.ContextMenuStrip.Items.Add( R_zh_CN.UINames.tvCtmAddRandom, null, delegate { AddRandomIncident(); } );
			tvLocations.ContextMenuStrip.Items.Add( R_zh_CN.UINames.tvCtmRemoveRandom, null, delegate { RemoveRandomIncident(); } );

			// The read and write lambdas are evaluated at fill or validate time, so they always
			// reach the object selected at that moment. They run only while their box is enabled,
			// which means a selected object exists.
			AddField( groupBoxDef, R_zh_CN.UINames.DefIndex, R_zh_CN.UIDescriptions.IncidentType,
				() => SelectedDefinition.IncidentType.ToString(), s => SelectedDefinition.IncidentType = QPIncidentFileModel.ParseInt( s ) );
			AddField( groupBoxDef, R_zh_CN.UINames.DefName, R_zh_CN.UIDescriptions.IncidentName,
				() => SelectedDefinition.Name, s => SelectedDefinition.Name = s );
			AddField( groupBoxDef, R_zh_CN.UINames.DefColor, R_zh_CN.UIDescriptions.IncidentColorStr,
				() => SelectedDefinition.ColorStr, s => SelectedDefinition.ColorStr = s );
			AddField( groupBoxDef, R_zh_CN.UINames.DefWaitTime, R_zh_CN.UIDescriptions.WaitTime,
				() => SelectedDefinition.WaitTime.ToString(), s => SelectedDefinition.WaitTime = QPTime.Parse( s ) );
			AddField( groupBoxDef, R_zh_CN.UINames.DefWaitTimeDev, R_zh_CN.UIDescriptions.WaitTimeDeviation,
				() => SelectedDefinition.WaitTimeDeviation.ToString(), s => SelectedDefinition.WaitTimeDeviation = QPTime.Parse( s ) );
			AddField( groupBoxDef, R_zh_CN.UINames.DefInLane, R_zh_CN.UIDescriptions.InLane,
				() => SelectedDefinition.Lane.ToString(), s => SelectedDefinition.Lane = QPIncidentFileModel.ParseInt( s ) );
			AddField( groupBoxDef, R_zh_CN.UINames.DefPassingSpeed, R_zh_CN.UIDescriptions.PassingSpeed,
				() => SelectedDefinition.PassingSpeed.ToString(), s => SelectedDefinition.PassingSpeed = QPIncidentFileModel.ParseInt( s ) );
			AddField( groupBoxDef, R_zh_CN.UINames.DefOpposingSpeed, R_zh_CN.UIDescriptions.OpposingSpeed,
				() => SelectedDefinition.OpposingSpeed.ToString(), s => SelectedDefinition.OpposingSpeed = QPIncidentFileModel.ParseInt( s ) );
			// The start and end times are optional: an empty field leaves them unset.
			AddField( groupBoxDef, R_zh_CN.UINames.DefStartTime, R_zh_CN.UIDescriptions.StartEndTime,
				() => Convert.ToString( SelectedDefinition.StartTime ), s => SelectedDefinition.StartTime = s == "" ? null : QPTime.Parse( s ) );
			AddField( groupBoxDef, R_zh_CN.UINames.DefEndTime, R_zh_CN.UIDescriptions.StartEndTime,
				() => Convert.ToString( SelectedDefinition.EndTime ), s => SelectedDefinition.EndTime = s == "" ? null : QPTime.Parse( s ) );
			AddField( groupBoxDef, R_zh_CN.UINames.DefFromSector, R_zh_CN.UIDescriptions.FromToSector,
				() => SelectedDefinition.FromSector.ToString(), s => SelectedDefinition.FromSector = QPIncidentFileModel.ParseInt( s ) );
			AddField( groupBoxDef, R_zh_CN.UINames.DefToSector, R_zh_CN.UIDescriptions.FromToSector,
				() => SelectedDefinition.ToSector.ToString(), s => SelectedDefinition.ToSector = QPIncidentFileModel.ParseInt( s ) );
			AddField( groupBoxDef, R_zh_CN.UINames.DefRestriction, R_zh_CN.UIDescriptions.Restriction,
				() => SelectedDefinition.Restriction.ToString(), s => SelectedDefinition.Restriction = QPIncidentFileModel.ParseInt( s ) );

			AddField( groupBoxLocation, R_zh_CN.UINames.LocLinkName, R_zh_CN.UIDescriptions.LinkName,
				() => SelectedLocation.LinkName, s => SelectedLocation.LinkName = s );
			// The fixed and random boxes sit inside the location box below the link name field at
			// fixed bounds. Disabling the location box therefore also disables them. A further
			// AddField on groupBoxLocation would count these two boxes (Count 4) and land at top
			// 72, inside groupBoxFixed.
			groupBoxFixed.Text = R_zh_CN.UINames.LocGroupBoxFixed;
			groupBoxFixed.SetBounds( 8, 50, 330, 130 );
			groupBoxLocation.Controls.Add( groupBoxFixed );
			groupBoxRandom.Text = R_zh_CN.UINames.LocGroupBoxRandom;
			groupBoxRandom.SetBounds( 8, 190, 330, 80 );
			groupBoxLocation.Controls.Add( groupBoxRandom );
			AddField( groupBoxFixed, R_zh_CN.UINames.LocFixedTime, R_zh_CN.UIDescriptions.FixedTime,
				() => SelectedFixedIncident.Time.ToString(), s => SelectedFixedIncident.Time = QPTime.Parse( s ) );
			AddField( groupBoxFixed, R_zh_CN.UINames.LocFixedDistance, R_zh_CN.UIDescriptions.FixedDistance,
				() => SelectedFixedIncident.Distance.ToString(), s => SelectedFixedIncident.Distance = QPDistance.Parse( s ) );
			AddField( groupBoxFixed, R_zh_CN.UINames.LocFixedIncidentType, R_zh_CN.UIDescriptions.FixedIncidentType,
				() => SelectedFixedIncident.IncidentType.ToString(), s => SelectedFixedIncident.IncidentType = QPIncidentFileModel.ParseInt( s ) );
			AddField( groupBoxFixed, R_zh_CN.UINames.LocFixedLane, R_zh_CN.UIDescriptions.FixedLane,
				() => SelectedFixedIncident.Lane.ToString(), s => SelectedFixedIncident.Lane = QPIncidentFileModel.ParseInt( s ) );
			// Only digits and a decimal point are accepted, in invariant culture: "2.5" reads as
			// 2.5, while "", "-1" or "1e2" throw FormatException and are refused.
			AddField( groupBoxRandom, R_zh_CN.UINames.LocRandomProb, R_zh_CN.UIDescriptions.RandomPercentage,
				() => SelectedRandomIncident.Percentage.ToString( CultureInfo.InvariantCulture ),
				s => SelectedRandomIncident.Percentage = double.Parse( s, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture ) );
			AddField( groupBoxRandom, R_zh_CN.UINames.LocRandomIncidentType, R_zh_CN.UIDescriptions.RandomIncidentType,
				() => SelectedRandomIncident.IncidentType.ToString(), s => SelectedRandomIncident.IncidentType = QPIncidentFileModel.ParseInt( s ) );

			txtDescription.Dock = DockStyle.Bottom;
			txtDescription.Multiline = true;
			txtDescription.ReadOnly = true;
			txtDescription.Height = 80;
			// The fill-docked tabs are added before the bottom description box and the menu, so
			// WinForms lays them out last and they take only the space left over.
			Controls.Add( tabs );
			Controls.Add( txtDescription );
			Controls.Add( menu );
			ClientSize = new Size( 640, 560 );
			// This must come after every AddField call, because it ends in ShowSelection, which
			// invokes fillFields and needs it to be non-null.
			SetModel( new QPIncidentFileModel() );
		}
		#endregion

		#region 属性
		private QPIncidentDefinition SelectedDefinition
		{
			get
			{
				// Null when no node is selected.
				return tvDefinitions.SelectedNode?.Tag as QPIncidentDefinition;
			}
		}

		/// <summary>
		/// the selected location node, or the location node of the selected incident
		/// </summary>
		private TreeNode SelectedLocationNode
		{
			get
			{
				// Nodes are two levels deep. A selected fixed or random incident yields its parent
				// location node; a selected location has no parent and yields itself.
				return tvLocations.SelectedNode?.Parent ?? tvLocations.SelectedNode;
			}
		}

		private QPIncidentLocation SelectedLocation
		{
			get
			{
				return SelectedLocationNode?.Tag as QPIncidentLocation;
			}
		}

		private QPFixedIncident SelectedFixedIncident
		{
			get
			{
				// Only fixed incident nodes carry a QPFixedIncident tag, so a selected location or
				// random incident gives null.
				return tvLocations.SelectedNode?.Tag as QPFixedIncident;
			}
		}

		private QPRandomIncident SelectedRandomIncident
		{
			get
			{
				// Random incidents are found through their node type rather than the Tag.
				return (tvLocations.SelectedNode as QPRandomIncidentTreeNode)?.RandomIncident;
			}
		}
		#endregion

		#region 方法
		/// <summary>
		/// a tab page with the tree on the left, its context menu, and the group box of the fields
		/// </summary>
		private TabPage NewPage( string text, TreeView tree, GroupBox box, string boxText )
		{
			TabPage page = new TabPage( text );
			tree.Dock = DockStyle.Left;
			tree.Width = 220;
			// Keeps the selected node highlighted while the focus is in a text box.
			tree.HideSelection = false;
			tree.ContextMenuStrip = new ContextMenuStrip();
			// a right click selects the node, so the context menu acts on it
			tree.NodeMouseClick += delegate( object sender, TreeNodeMouseClickEventArgs e ) { tree.SelectedNode = e.Node; };
			// Programmatic selection in the Add methods also raises AfterSelect, so a new object's
			// fields are filled at once.
			tree.AfterSelect += delegate { ShowSelection(); };
			box.Text = boxText;
			box.Dock = DockStyle.Fill;
			page.Controls.Add( box );
			page.Controls.Add( tree );
			return page;
		}

		/// <summary>
		/// adds a label and its text box to the group box. read gives the text of the value of the
		/// selected object; write sets that value from the text, and throws FormatException or
		/// OverflowException when the text does not read as the field's kind.
		/// </summary>
		private void AddField( GroupBox box, string name, string description, Func<string> read, Action<string> write )
		{
			// Each field adds two controls, so Count / 2 is the number of fields already in the
			// box. For example, the fourth fixed field has Count 6 and top 20 + 3 * 26 = 98, which
			// fits in the 130-high box.
			int top = 20 + box.Controls.Count / 2 * 26;
			Label label = new Label();
			label.Text = name;
			label.SetBounds( 8, top + 3, 100, 20 );
			TextBox text = new TextBox();
			text.SetBounds( 110, top, 200, 20 );
			// The bottom box shows the help text of whichever field has the focus.
			text.Enter += delegate { txtDescription.Text = description; };
			text.Validating += delegate
			{
				// a disabled group box has no selected object to write to
				if (!box.Enabled)
				{
					return;
				}
				try
				{
					// After the write succeeds, the labels are refreshed. For example, naming
					// definition 1 "追尾" makes its node read "1 追尾".
					write( text.Text );
					UpdateNodeTexts();
				}
				catch (Exception e) when (e is FormatException || e is OverflowException)
				{
					ShowMessage( R_zh_CN.UINames.MsgInvalidValue + name );
					// The write threw before changing anything, so reading back restores the last
					// valid value to the box.
					text.Text = read();
				}
			};
			// Handlers accumulate in the order the fields were added. A disabled box is emptied
			// rather than read, since it has no object.
			fillFields += delegate { text.Text = box.Enabled ? read() : ""; };
			box.Controls.Add( label );
			box.Controls.Add( text );
		}

		/// <summary>
		/// shows the model in both trees; the title follows its file path
		/// </summary>
		private void SetModel( QPIncidentFileModel model )
		{
			// The previous model is simply dropped. Objects are shared by reference between the
			// model and the node tags.
			this.model = model;
			// After this, the title follows later path changes, such as the one Open and Save As
			// make.
			model.FilePathChanged += delegate( object sender, IncidentFilePathChangedEventArgs e ) { Text = e.FilePath; };
			Text = model.IncidentFilePath;
			// Mono keeps a child of a cleared node selected
			tvDefinitions.SelectedNode = null;
			tvLocations.SelectedNode = null;
			tvDefinitions.Nodes.Clear();
			tvLocations.Nodes.Clear();
			foreach (QPIncidentDefinition definition in model.IncidentDefinitions)
			{
				AddNode( tvDefinitions.Nodes, definition );
			}
			foreach (QPIncidentLocation location in model.IncidentLocations)
			{
				// Location nodes carry the location as Tag, and their fixed incidents become
				// tagged child nodes.
				TreeNode node = AddNode( tvLocations.Nodes, location );
				foreach (QPFixedIncident fixedIncident in location.FixedIncidents)
				{
					AddNode( node.Nodes, fixedIncident );
				}
				foreach (QPRandomIncident randomIncident in location.RandomIncidents)
				{
					// Random incident nodes are built by their own class, which holds the
					// incident, rather than by AddNode.
					node.Nodes.Add( new QPRandomIncidentTreeNode( randomIncident ) );
				}
			}
			// Expanded so every incident is visible under its location.
			tvLocations.ExpandAll();
			// Refreshes the boxes for the newly built trees, disabling and emptying them when
			// nothing is selected.
			ShowSelection();
		}

		private static TreeNode AddNode( TreeNodeCollection nodes, object item )
		{
			TreeNode node = nodes.Add( NodeText( item ) );
			node.Tag = item;
			return node;
		}

		/// <summary>
		/// Definitions show as "type name", such as "1 追尾", and locations as their link name.
		/// Anything else, for example a fixed incident, uses its own ToString, such as "at 00:05:00
		/// at 120.5m type 1 lane 2".
		/// </summary>
		private static string NodeText( object item )
		{
			QPIncidentDefinition definition = item as QPIncidentDefinition;
			if (definition != null)
			{
				return definition.IncidentType + " " + definition.Name;
			}
			QPIncidentLocation location = item as QPIncidentLocation;
			return location != null ? location.LinkName : item.ToString();
		}

		/// <summary>
		/// after an edit, the selected nodes and their parents follow their objects
		/// </summary>
		private void UpdateNodeTexts()
		{
			// Both trees are walked whichever field was edited. A null selection skips its loop,
			// and walking up to the root also relabels the location when one of its incidents
			// changes.
			foreach (TreeNode selected in new TreeNode[] { tvDefinitions.SelectedNode, tvLocations.SelectedNode })
			{
				for (TreeNode node = selected; node != null; node = node.Parent)
				{
					QPRandomIncidentTreeNode randomNode = node as QPRandomIncidentTreeNode;
					if (randomNode != null)
					{
						// Random incident nodes recompute their text themselves; every other node
						// is relabelled from its Tag.
						randomNode.UpdateText();
					}
					else
					{
						node.Text = NodeText( node.Tag );
					}
				}
			}
		}

		/// <summary>
		/// enables the group boxes that have a selected object and fills their fields from it
		/// </summary>
		private void ShowSelection()
		{
			// The boxes are enabled before fillFields runs, because each fill handler checks its
			// box's Enabled to decide between reading and blanking.
			groupBoxDef.Enabled = SelectedDefinition != null;
			groupBoxLocation.Enabled = SelectedLocation != null;
			groupBoxFixed.Enabled = SelectedFixedIncident != null;
			groupBoxRandom.Enabled = SelectedRandomIncident != null;
			fillFields();
		}

		private void AddDefinition()
		{
			// The type number is the count plus one, so with two definitions the new one gets type
			// 3.
			QPIncidentDefinition definition = new QPIncidentDefinition( model.IncidentDefinitions.Count + 1 );
			model.AddIncidentDefinition( definition );
			tvDefinitions.SelectedNode = AddNode( tvDefinitions.Nodes, definition );
		}

		private void RemoveDefinition()
		{
			if (SelectedDefinition != null)
			{
				model.RemoveIncidentDefinition( SelectedDefinition );
				tvDefinitions.SelectedNode.Remove();
				// Refreshes the boxes for whatever node the tree selects once this one is gone.
				ShowSelection();
			}
		}

		private void AddLocation()
		{
			QPIncidentLocation location = new QPIncidentLocation();
			model.AddIncidentLocation( location );
			tvLocations.SelectedNode = AddNode( tvLocations.Nodes, location );
		}

		private void RemoveLocation()
		{
			if (SelectedLocation != null)
			{
				// The node is captured first, because SelectedLocationNode depends on the
				// selection, which is cleared below.
				TreeNode node = SelectedLocationNode;
				model.RemoveIncidentLocation( SelectedLocation );
				// Mono keeps a child of a removed node selected
				tvLocations.SelectedNode = null;
				node.Remove();
				ShowSelection();
			}
		}

		private void AddFixedIncident()
		{
			// This works with either a location or one of its incidents selected, since
			// SelectedLocation resolves to the parent.
			if (SelectedLocation != null)
			{
				QPFixedIncident fixedIncident = new QPFixedIncident();
				SelectedLocation.AddFixedIncident( fixedIncident );
				tvLocations.SelectedNode = AddNode( SelectedLocationNode.Nodes, fixedIncident );
			}
		}

		private void RemoveFixedIncident()
		{
			if (SelectedFixedIncident != null)
			{
				// SelectedLocation here is the parent of the selected fixed incident.
				SelectedLocation.RemoveFixedIncident( SelectedFixedIncident );
				tvLocations.SelectedNode.Remove();
				ShowSelection();
			}
		}

		private void AddRandomIncident()
		{
			if (SelectedLocation != null)
			{
				QPRandomIncident randomIncident = new QPRandomIncident();
				SelectedLocation.AddRandomIncident( randomIncident );
				TreeNode node = new QPRandomIncidentTreeNode( randomIncident );
				SelectedLocationNode.Nodes.Add( node );
				tvLocations.SelectedNode = node;
			}
		}

		private void RemoveRandomIncident()
		{
			if (SelectedRandomIncident != null)
			{
				SelectedLocation.RemoveRandomIncident( SelectedRandomIncident );
				tvLocations.SelectedNode.Remove();
				ShowSelection();
			}
		}

		/// <summary>
		/// reads the chosen file into a new model; a file that cannot be read leaves the model shown
		/// </summary>
		private void OpenFile()
		{
			string path = AskFilePath( new OpenFileDialog() );
			if (path == null)
			{
				return;
			}
			// Loading into a fresh model leaves the shown model untouched when the file cannot be
			// read.
			QPIncidentFileModel opened = new QPIncidentFileModel();
			if (!opened.LoadFromFile( path ))
			{
				ShowMessage( R_zh_CN.UINames.MsgOpenFailed );
				return;
			}
			SetModel( opened );
			// The path is set after SetModel, so the handler it subscribes is in place to update
			// the title.
			opened.IncidentFilePath = path;
		}

		/// <summary>
		/// saves to the model's path; without a path it goes on as save as
		/// </summary>
		private void SaveFile()
		{
			// a menu click leaves the focus in the field being edited, so its text is written first
			ValidateChildren();
			// Save returning false with an empty path means the model was never given a file. That
			// case asks for one, while any other failure is reported.
			if (model.Save())
			{
				return;
			}
			if (model.IncidentFilePath == "")
			{
				SaveFileAs();
			}
			else
			{
				ShowMessage( R_zh_CN.UINames.MsgSaveFailed );
			}
		}

		private void SaveFileAs()
		{
			ValidateChildren();
			string path = AskFilePath( new SaveFileDialog() );
			if (path == null)
			{
				return;
			}
			// The path is set before saving, so a successful Save As makes later plain saves go to
			// the same file.
			model.IncidentFilePath = path;
			if (!model.Save())
			{
				ShowMessage( R_zh_CN.UINames.MsgSaveFailed );
			}
		}

		/// <summary>
		/// asks the user for a file; null when the dialog is cancelled
		/// </summary>
		protected virtual string AskFilePath( FileDialog dialog )
		{
			// A cancelled dialog gives null, and both callers then stop without changing anything.
			return dialog.ShowDialog( this ) == DialogResult.OK ? dialog.FileName : null;
		}

		protected virtual void ShowMessage( string text )
		{
			MessageBox.Show( this, text );
		}
		#endregion
	}
}
