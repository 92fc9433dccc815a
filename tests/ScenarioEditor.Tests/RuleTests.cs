/*
 * Exercises the editor's static XML readers, prose conversion, victory-condition defaults and
 * completeness checks on small objects built in memory. Probe exposes PersistentObject's protected
 * helpers, and Check wraps each completeness run so a test sees only what that item reported.
 */
using System;
using System.Xml;
using DropTeamEditor;
using Xunit;

namespace ScenarioEditor.Tests
{
	public class RuleTests
	{
		private static XmlElement Parse(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			return doc.DocumentElement;
		}

		[Fact]
		public void ChildLookupsSearchAllDescendantsAndFallBackOnlyWhenAbsent()
		{
			// N occurs twice below R, under A and under B, never as a direct child of R.
			XmlElement root = Parse("<R><A><N>1</N></A><B><N>2</N></B><F>x</F><T>TRUE</T><U>yes</U><V>1,x,3</V><W>1,2</W></R>");

			// Two matching descendants throw even though the child is not required.
			Assert.Throws<ApplicationException>(delegate { Probe.Child(root, "N", false); });
			Assert.Throws<ApplicationException>(delegate { Probe.Child(root, "Missing", true); });
			Assert.Null(Probe.Child(root, "Missing", false));
			// Text that does not parse gives 0; the default 5 is used only when the element is
			// absent.
			Assert.Equal(0, Probe.Float(root, "F", 5));
			Assert.Equal(5, Probe.Float(root, "Missing", 5));
			Assert.True(Probe.Bool(root, "T", false));
			Assert.True(Probe.Bool(root, "U", true));
			// The unparsable x and the 3 after it both come out as 0, and W, with only two
			// components, comes out as all zeros.
			Assert.Equal("1,0,0", Probe.Vector(root, "V").ToString());
			Assert.Equal("0,0,0", Probe.Vector(root, "W").ToString());
		}

		[Fact]
		public void ProseTurnsParagraphsAndLinesIntoTokensAndBack()
		{
			// A blank line between paragraphs becomes '|' and a single line break '~'; FromProse
			// restores the CRLF pairs.
			Assert.Equal("a|b~c", Probe.ToProse("a\r\n\r\nb\r\nc"));
			Assert.Equal("a\r\n\r\nb\r\nc", Probe.FromProse("a|b~c"));
		}

		[Fact]
		public void VictoryConditionDefaultsDependOnTheTypeName()
		{
			VictoryCondition proximity = new VictoryCondition();
			proximity.Read(Parse("<VictoryCondition><TypeName>Proximity</TypeName></VictoryCondition>"));
			VictoryCondition facility = new VictoryCondition();
			facility.Read(Parse("<VictoryCondition><TypeName>Facility</TypeName></VictoryCondition>"));

			// With only TypeName set, Proximity defaults to 999999 points, team 0 and penalty 0.5,
			// while Facility gets 50000, team -1 and 2.
			Assert.Equal(new object[] { 999999f, 0, 0.5f }, new object[] { proximity.MaxPoints, proximity.TeamID, proximity.PenaltyFactor });
			Assert.Equal(new object[] { 50000f, -1, 2f }, new object[] { facility.MaxPoints, facility.TeamID, facility.PenaltyFactor });
		}

		private static string Check(PersistentObject item)
		{
			string missing = "";
			// A validation pass is begun before the item appends its problems, and an empty result
			// means none were reported.
			PersistentObject.BeginValidation();
			item.CheckComplete(ref missing);
			return missing;
		}

		private static string Objectives(string common, string team0, string team1)
		{
			GameType gameType = new GameType();
			gameType.Name = "Game";
			gameType.ObjectiveText = common;
			gameType.ObjectiveTextTeam0 = team0;
			gameType.ObjectiveTextTeam1 = team1;
			return Check(gameType);
		}

		[Fact]
		public void AGameTypeNeedsEitherTheCommonObjectiveOrBothTeamObjectives()
		{
			// Valid are the common text alone or both team texts; one team text alone, or the
			// common text with any team text, is reported.
			Assert.Equal("", Objectives("Hold", null, null));
			Assert.Equal("", Objectives(null, "Take", "Keep"));
			Assert.Contains("missing its objective text", Objectives(null, "Take", null));
			Assert.Contains("has both the common objective text", Objectives("Hold", null, "Keep"));
		}

		[Fact]
		public void WaterVolumeVertexCountsMustBeAPowerOfTwoPlusOne()
		{
			WaterVolume water = new WaterVolume();
			water.VertexSpacing = 1;
			// 257 is 2^8 + 1 and passes; 256 is a plain power of two and is named in the report.
			water.WidthVertices = 257;
			water.HeightVertices = 256;

			string missing = Check(water);

			Assert.DoesNotContain("WidthVertices", missing);
			Assert.Contains("illegal HeightVertices of 256", missing);
		}

		[Fact]
		public void FilesAreLookedUpByBareNameUnderDataAndSoundsUnderDataSound()
		{
			Probe probe = new Probe();

			// Directory parts are dropped before the lookup, and intro is found as a .png but not
			// as a .wav.
			Assert.Equal("", probe.Check("C:\\maps\\wind.wav"));
			Assert.Equal("", probe.Check("/maps/intro.png"));
			Assert.Contains("'intro.wav' is not found", probe.Check("intro.wav"));
			Assert.Contains("Bunker.physicalobjectgroup=Bunker", FileNames());
		}

		private static string FileNames()
		{
			string names = "";
			// Each row becomes Filename=Name; for Bunker the name is the filename without its
			// extension.
			foreach(System.Data.DataRow row in PhysicalObject.GetPhysicalObjectFiles().Rows)
				names += row["Filename"] + "=" + row["Name"] + ";";
			return names;
		}
	}
}
