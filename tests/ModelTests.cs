/*
 * Tests of the incident file model's text format: saving a filled model and comparing the exact
 * text, the rule that fixed incidents hide random ones in a location's text, strict parsing of
 * time and distance values, and loading a CRLF file before rejecting one with an unknown line. The
 * save and load tests each use a fresh temp file from Path.GetTempFileName.
 */
using System;
using System.IO;
using Xunit;

namespace QPIncidents.Tests
{
	public class ModelTests
	{
		[Fact]
		public void SaveToFileWritesBothSectionsWithEveryValue()
		{
			QPIncidentFileModel model = new QPIncidentFileModel();
			QPIncidentDefinition full = new QPIncidentDefinition( 1 );
			full.Name = "追尾";
			full.ColorStr = "#00FE804B";
			full.WaitTime = QPTime.Parse( "00:10:30" );
			full.WaitTimeDeviation = QPTime.Parse( "00:01:00" );
			full.Lane = 2;
			full.PassingSpeed = 10;
			full.OpposingSpeed = 20;
			full.StartTime = QPTime.Parse( "07:00:00" );
			full.EndTime = QPTime.Parse( "09:30:00" );
			full.FromSector = 1;
			full.ToSector = 2;
			full.Restriction = 3;
			model.AddIncidentDefinition( full );
			// The bare definition with id 2 is written with defaults: empty name, #FF000000, and
			// zero wait times, lane and speeds. Its start time, end time, sector and restriction
			// lines are left out.
			model.AddIncidentDefinition( new QPIncidentDefinition( 2 ) );
			QPIncidentLocation fixedLocation = new QPIncidentLocation( "2:3" );
			fixedLocation.AddFixedIncident( new QPFixedIncident( QPTime.Parse( "00:05:00" ), QPDistance.Parse( "120.5m" ), 1, 2 ) );
			// This incident gets no lane argument, so its line has no lane part, and a distance of
			// 30 prints as "30m".
			fixedLocation.AddFixedIncident( new QPFixedIncident( QPTime.Parse( "00:20:00" ), new QPDistance( 30 ), 2 ) );
			model.AddIncidentLocation( fixedLocation );
			QPIncidentLocation randomLocation = new QPIncidentLocation( "3:4" );
			randomLocation.AddRandomIncident( new QPRandomIncident( 2.5, 1 ) );
			randomLocation.AddRandomIncident( new QPRandomIncident( 7, 2 ) );
			model.AddIncidentLocation( randomLocation );
			string path = Path.GetTempFileName();

			Assert.True( model.SaveToFile( path ) );
			// Line endings are turned into \n first, so the comparison holds whether the file was
			// written with CRLF or LF.
			Assert.Equal( "incident definitions\n\n"
				+ "incident 1 \"追尾\" #00FE804B\n\twait time 00:10:30\n\twait time deviation 00:01:00\n\tlane 2\n"
				+ "\tpassing speed 10\n\topposing speed 20\n\tstart time 07:00:00\n\tend time 09:30:00\n"
				+ "\tfrom sector 1\n\tto sector 2\n\trestriction 3\n\n"
				+ "incident 2 \"\" #FF000000\n\twait time 00:00:00\n\twait time deviation 00:00:00\n\tlane 0\n"
				+ "\tpassing speed 0\n\topposing speed 0\n\n"
				+ "incident locations\n\n"
				+ "link 2:3\n\tat 00:05:00 at 120.5m type 1 lane 2\n\tat 00:20:00 at 30m type 2\n\n"
				+ "link 3:4\n\t2.5% type 1\n\t7% type 2\n\n",
				File.ReadAllText( path ).Replace( "\r\n", "\n" ) );
			// Calling Save on a new model is expected to return false.
			Assert.False( new QPIncidentFileModel().Save() );
		}

		[Fact]
		public void LocationWithFixedIncidentsWritesNoRandomOnes()
		{
			QPIncidentLocation location = new QPIncidentLocation( "1:2" );
			location.AddRandomIncident( new QPRandomIncident( 2.5, 3 ) );
			Assert.Contains( "\t2.5% type 3", location.ToString() );
			// Once a default fixed incident is added, the location's text lists only fixed
			// entries, so the random "type 3" line disappears.
			location.AddFixedIncident( new QPFixedIncident() );
			Assert.DoesNotContain( "type 3", location.ToString() );
		}

		[Fact]
		public void TimeAndDistanceRefuseBadText()
		{
			Assert.Equal( "01:02:03", QPTime.Parse( "01:02:03" ).ToString() );
			// These are refused in turn: text that is not a time, a one-digit hour, minute 60 and
			// an empty string.
			foreach (string text in new[] { "abc", "1:02:03", "01:60:00", "" })
			{
				Assert.Throws<FormatException>( () => QPTime.Parse( text ) );
			}
			Assert.Equal( "120.5m", QPDistance.Parse( "120.5m" ).ToString() );
			// These are refused in turn: a missing "m" unit, a missing number, a negative value
			// and a comma as decimal point.
			foreach (string text in new[] { "120.5", "m", "-1m", "1,5m" })
			{
				Assert.Throws<FormatException>( () => QPDistance.Parse( text ) );
			}
		}

		[Fact]
		public void LoadFromFileReadsCrLfLinesAndRefusesUnknownOnes()
		{
			string path = Path.GetTempFileName();
			File.WriteAllText( path, "incident definitions\r\n\r\nincident 3 \"a b\" #FF00FF00\r\n\twait time 00:01:00\r\n"
				+ "\tto sector 4\r\n\r\nincident locations\r\n\r\nlink 1:2\r\n\tat 00:05:00 at 7m type 3\r\n" );
			QPIncidentFileModel model = new QPIncidentFileModel();

			Assert.True( model.LoadFromFile( path ) );
			QPIncidentDefinition definition = (QPIncidentDefinition)model.IncidentDefinitions[0];
			Assert.Equal( "a b", definition.Name );
			Assert.Equal( 4, definition.ToSector );
			// A field absent from the file stays null.
			Assert.Null( definition.StartTime );
			Assert.Equal( "at 00:05:00 at 7m type 3", ((QPIncidentLocation)model.IncidentLocations[0]).FixedIncidents[0].ToString() );

			// "near" is not a recognized keyword, so loading the extended file is expected to
			// fail.
			File.AppendAllText( path, "\tat 00:05:00 near 7m type 3\r\n" );
			Assert.False( model.LoadFromFile( path ) );
			// After the failed load, the model still holds exactly one location.
			Assert.Single( model.IncidentLocations );
		}
	}
}
