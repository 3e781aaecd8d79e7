/*
 * Drives the main window as a user would, through its menus, context menus and text boxes.
 * TestForm answers every file dialog with FilePath and collects messages instead of showing them.
 * The facts add, fill and remove definitions, locations and incidents, then check node texts,
 * field contents, and the saved file's text with its line ends made "\n". Other facts cover saving
 * to a path, New, refused values, and Open, both of a saved file and of a file that cannot be
 * read.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using N = QPIncidents.R_zh_CN.UINames;

// the forms share one display, so the tests run one at a time
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace QPIncidents.Tests
{
	/// <summary>
	/// the main window, with its file dialogs and message boxes answered by the test
	/// </summary>
	class TestForm : QPIncidentsForm
	{
		/// <summary>
		/// Returned by every file dialog; null acts as a cancelled dialog.
		/// </summary>
		public string FilePath;

		/// <summary>
		/// shown, since Mono validates only the fields on the visible tab page
		/// </summary>
		public TestForm()
		{
			Show();
		}
		/// <summary>
		/// Each text passed to ShowMessage, in order.
		/// </summary>
		public List<string> Messages = new List<string>();

		protected override string AskFilePath( FileDialog dialog )
		{
			return FilePath;
		}

		protected override void ShowMessage( string text )
		{
			Messages.Add( text );
		}

		static IEnumerable<Control> All( Control parent )
		{
			// Depth-first, with each control before its children, in Controls order.
			return parent.Controls.Cast<Control>().SelectMany( c => new[] { c }.Concat( All( c ) ) );
		}

		/// <summary>
		/// The definitions page is added first, so its tree is the first TreeView found and the
		/// locations tree the last.
		/// </summary>
		public TreeView Definitions { get { return All( this ).OfType<TreeView>().First(); } }

		public TreeView Locations { get { return All( this ).OfType<TreeView>().Last(); } }

		/// <summary>
		/// Clicks the item with this text in the first top-level menu.
		/// </summary>
		public void Menu( string text )
		{
			((ToolStripMenuItem)MainMenuStrip.Items[0]).DropDownItems.Cast<ToolStripItem>().First( i => i.Text == text ).PerformClick();
		}

		/// <summary>
		/// Switches to the tree's tab page first, so its fields are the visible ones when they are
		/// validated.
		/// </summary>
		public void Context( TreeView tree, string text )
		{
			((TabControl)tree.Parent.Parent).SelectedTab = (TabPage)tree.Parent;
			tree.ContextMenuStrip.Items.Cast<ToolStripItem>().First( i => i.Text == text ).PerformClick();
		}

		public TextBox Field( string group, string label )
		{
			Control box = All( this ).First( c => c is GroupBox && c.Text == group );
			// AddField adds each label directly before its text box, so the box is the control
			// after the label.
			return (TextBox)box.Controls[box.Controls.Cast<Control>().ToList().FindIndex( c => c is Label && c.Text == label ) + 1];
		}

		/// <summary>
		/// types the text into the field and leaves it
		/// </summary>
		public void Set( string group, string label, string text )
		{
			Field( group, label ).Text = text;
			// Validation runs each field's Validating handler, writing the text as leaving the
			// field would.
			ValidateChildren();
		}

		public string SaveAs()
		{
			FilePath = Path.GetTempFileName();
			Menu( N.FileMenuSaveAs );
			// Line ends are made "\n" so the expected strings hold whatever newline the platform
			// writes.
			return File.ReadAllText( FilePath ).Replace( "\r\n", "\n" );
		}
	}

	public class FormTests
	{
		/// <summary>
		/// two definitions, one with optional values, as a user fills them in; a third is removed
		/// </summary>
		static void AddDefinitions( TestForm form )
		{
			form.Context( form.Definitions, N.tvCtmAddDef );
			form.Set( N.GroupBoxDef, N.DefName, "追尾" );
			form.Set( N.GroupBoxDef, N.DefWaitTime, "00:10:30" );
			form.Set( N.GroupBoxDef, N.DefStartTime, "07:00:00" );
			form.Set( N.GroupBoxDef, N.DefRestriction, "3" );
			form.Context( form.Definitions, N.tvCtmAddDef );
			form.Set( N.GroupBoxDef, N.DefName, "火灾" );
			form.Context( form.Definitions, N.tvCtmAddDef );
			// The third definition (type 3) is selected when it is added, so this removes it.
			form.Context( form.Definitions, N.tvCtmRemoveDef );
		}

		/// <summary>
		/// a location with two fixed incidents and one with two random incidents; a third of each is removed, and a
		/// third location with its incident selected
		/// </summary>
		static void AddLocations( TestForm form )
		{
			form.Context( form.Locations, N.tvCtmAddLoc );
			form.Set( N.GroupBoxLocation, N.LocLinkName, "2:3" );
			form.Context( form.Locations, N.tvCtmAddFixed );
			form.Set( N.LocGroupBoxFixed, N.LocFixedTime, "00:05:00" );
			form.Set( N.LocGroupBoxFixed, N.LocFixedDistance, "120.5m" );
			form.Set( N.LocGroupBoxFixed, N.LocFixedIncidentType, "1" );
			form.Set( N.LocGroupBoxFixed, N.LocFixedLane, "2" );
			form.Context( form.Locations, N.tvCtmAddFixed );
			form.Context( form.Locations, N.tvCtmAddFixed );
			// Removes the third fixed incident, which is selected, leaving two under "2:3".
			form.Context( form.Locations, N.tvCtmRemoveFixed );
			form.Context( form.Locations, N.tvCtmAddLoc );
			form.Context( form.Locations, N.tvCtmAddRandom );
			form.Set( N.LocGroupBoxRandom, N.LocRandomProb, "2.5" );
			form.Set( N.LocGroupBoxRandom, N.LocRandomIncidentType, "3" );
			form.Context( form.Locations, N.tvCtmAddRandom );
			form.Context( form.Locations, N.tvCtmAddRandom );
			form.Context( form.Locations, N.tvCtmRemoveRandom );
			form.Context( form.Locations, N.tvCtmAddLoc );
			form.Context( form.Locations, N.tvCtmAddFixed );
			// The new fixed incident is selected, and removing the location removes it along with
			// its parent, leaving nothing selected.
			form.Context( form.Locations, N.tvCtmRemoveLoc );
		}

		[Fact]
		public void DefinitionsAreAddedFilledAndRemoved()
		{
			using (TestForm form = new TestForm())
			{
				AddDefinitions( form );
				form.Definitions.SelectedNode = form.Definitions.Nodes[0];

				Assert.Equal( new[] { "1 追尾", "2 火灾" }, form.Definitions.Nodes.Cast<TreeNode>().Select( n => n.Text ) );
				Assert.Equal( "07:00:00", form.Field( N.GroupBoxDef, N.DefStartTime ).Text );
				// Unset end time and sectors are left out, and a blank line separates the two
				// definitions.
				Assert.Contains( "incident 1 \"追尾\" #FF000000\n\twait time 00:10:30\n\twait time deviation 00:00:00\n\tlane 0\n"
					+ "\tpassing speed 0\n\topposing speed 0\n\tstart time 07:00:00\n\trestriction 3\n\nincident 2 \"火灾\" #FF000000\n", form.SaveAs() );
			}
		}

		[Fact]
		public void LocationsHoldFixedAndRandomIncidents()
		{
			using (TestForm form = new TestForm())
			{
				AddLocations( form );

				// The location removal left no selection, so the location box is disabled.
				Assert.False( form.Field( N.GroupBoxLocation, N.LocLinkName ).Enabled );
				Assert.Equal( "2:3", form.Locations.Nodes[0].Text );
				Assert.Equal( "at 00:05:00 at 120.5m type 1 lane 2", form.Locations.Nodes[0].Nodes[0].Text );
				Assert.Equal( "2.5% type 3", form.Locations.Nodes[1].Nodes[0].Text );
				// The default fixed and random incidents show type -1. The untouched second
				// location is expected as "1:2".
				Assert.EndsWith( "incident locations\n\nlink 2:3\n\tat 00:05:00 at 120.5m type 1 lane 2\n\tat 00:00:00 at 0m type -1\n\n"
					+ "link 1:2\n\t2.5% type 3\n\t0% type -1\n\n", form.SaveAs() );
			}
		}

		[Fact]
		public void SaveAsksForAPathOnceAndSaysWhenItFails()
		{
			using (TestForm form = new TestForm())
			{
				form.Context( form.Locations, N.tvCtmAddLoc );
				string path = form.FilePath = Path.GetTempFileName();
				// With no path yet, Save goes on as Save As and takes FilePath.
				form.Menu( N.FileMenuSave );
				Assert.Equal( path, form.Text );

				// A null answer would cancel, so this second save passes only if it uses the
				// stored path without asking.
				form.FilePath = null;
				// The text is set without validating; SaveFile's own ValidateChildren must write
				// it before saving.
				form.Field( N.GroupBoxLocation, N.LocLinkName ).Text = "5:6";
				form.Menu( N.FileMenuSave );
				Assert.Contains( "link 5:6", File.ReadAllText( path ) );
				Assert.Empty( form.Messages );

				// A path under a file cannot be written, so saving there must report MsgSaveFailed
				// exactly once.
				form.FilePath = Path.Combine( path, "x.txt" );
				form.Menu( N.FileMenuSaveAs );
				Assert.Equal( new[] { N.MsgSaveFailed }, form.Messages );
			}
		}

		[Fact]
		public void NewStartsAnEmptyModel()
		{
			using (TestForm form = new TestForm())
			{
				form.Context( form.Definitions, N.tvCtmAddDef );
				form.Context( form.Locations, N.tvCtmAddLoc );
				form.Context( form.Locations, N.tvCtmAddFixed );
				form.SaveAs();
				form.Menu( N.FileMenuNew );

				Assert.Empty( form.Definitions.Nodes );
				Assert.Empty( form.Locations.Nodes );
				Assert.Equal( "", form.Text );
				Assert.False( form.Field( N.GroupBoxLocation, N.LocLinkName ).Enabled );
				// A new model saves as an empty file.
				Assert.Equal( "", form.SaveAs() );
			}
		}

		[Fact]
		public void TextThatDoesNotReadAsTheFieldsKindIsRefused()
		{
			using (TestForm form = new TestForm())
			{
				form.Context( form.Definitions, N.tvCtmAddDef );
				form.Set( N.GroupBoxDef, N.DefWaitTime, "00:10:30" );
				// "abc" is not hh:mm:ss, so the box reverts to 00:10:30. An empty speed is refused
				// as well.
				form.Set( N.GroupBoxDef, N.DefWaitTime, "abc" );
				form.Set( N.GroupBoxDef, N.DefPassingSpeed, "" );

				Assert.Equal( new[] { N.MsgInvalidValue + N.DefWaitTime, N.MsgInvalidValue + N.DefPassingSpeed }, form.Messages );
				Assert.Equal( "00:10:30", form.Field( N.GroupBoxDef, N.DefWaitTime ).Text );
				Assert.Contains( "\twait time 00:10:30\n", form.SaveAs() );
			}
		}

		[Fact]
		public void OpenShowsASavedFileThatSavesToTheSameBytes()
		{
			using (TestForm form = new TestForm())
			{
				AddDefinitions( form );
				AddLocations( form );
				form.SaveAs();
				string saved = form.FilePath;
				form.Menu( N.FileMenuNew );
				form.Menu( N.FileMenuOpen );

				Assert.Equal( saved, form.Text );
				Assert.Equal( new[] { "1 追尾", "2 火灾" }, form.Definitions.Nodes.Cast<TreeNode>().Select( n => n.Text ) );
				Assert.Equal( new[] { 2, 2 }, form.Locations.Nodes.Cast<TreeNode>().Select( n => n.Nodes.Count ) );
				Assert.Equal( "2.5% type 3", form.Locations.Nodes[1].Nodes[0].Text );
				form.Definitions.SelectedNode = form.Definitions.Nodes[0];
				Assert.Equal( "07:00:00", form.Field( N.GroupBoxDef, N.DefStartTime ).Text );
				form.SaveAs();
				// The reopened file must save back to identical bytes.
				Assert.Equal( File.ReadAllBytes( saved ), File.ReadAllBytes( form.FilePath ) );
			}
		}

		[Fact]
		public void OpenRefusesAFileThatIsNoIncidentsFile()
		{
			using (TestForm form = new TestForm())
			{
				form.Context( form.Definitions, N.tvCtmAddDef );
				form.FilePath = Path.GetTempFileName();
				// Contents that cannot be read as an incidents file make LoadFromFile fail.
				File.WriteAllText( form.FilePath, "hello\nworld\n" );
				form.Menu( N.FileMenuOpen );

				Assert.Equal( new[] { N.MsgOpenFailed }, form.Messages );
				// The shown model, with its one definition and empty path, is kept.
				Assert.Single( form.Definitions.Nodes );
				Assert.Equal( "", form.Text );
			}
		}
	}
}
