/*
 * Checks whole-scenario behaviour on copies of the Valley.xml sample written under the data
 * folder. It covers what opening loads and makes current, that saving writes back the same
 * content, that a bad file leaves the earlier scenario current, and what the completeness report
 * names.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using DropTeamEditor;
using Xunit;

namespace ScenarioEditor.Tests
{
	public class ScenarioTests
	{
		/// <summary>
		/// Each leaf element as its path and text, so that two files can be compared whatever the
		/// order of their elements.
		/// </summary>
		private static List<string> Leaves(string path)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			List<string> leaves = new List<string>();
			foreach(XmlElement element in doc.GetElementsByTagName("*"))
			{
				// An element with no child elements is a leaf, whether it holds text or is empty.
				if(element.SelectSingleNode("*") == null)
				{
					string name = element.Name;
					// Walking up stops at the document node, so a leaf N under A under R is
					// recorded as R/A/N.
					for(XmlNode parent = element.ParentNode; parent is XmlElement; parent = parent.ParentNode)
						name = parent.Name + "/" + name;
					leaves.Add(name + "=" + element.InnerText.Trim());
				}
			}
			// Sorting removes order differences while duplicates stay, so repeated elements must
			// still match in number.
			leaves.Sort();
			return leaves;
		}

		[Fact]
		public void OpeningTheSampleMakesItCurrentWithEveryKind()
		{
			Scenario scenario = TestSupport.Open("Open.xml");

			Assert.Same(scenario, Scenario.CurrentScenario);
			Assert.Equal("Open.xml", scenario.Filename);
			Assert.Equal("Valley", scenario.Name);
			Assert.Contains("valley.\r\nTake", scenario.Description);
			Assert.Equal("skyFront.png", scenario.SkyBox.FrontFilename);
			Assert.Equal(2, scenario.TerrainTypes.Count);
			Assert.Equal(new[] { 1, 1, 3, 2, 1, 2, 1 }, new[] { scenario.AmbientSounds.Count, scenario.ParticleEmitters.Count, scenario.PhysicalObjects.Count, scenario.GameTypes.Count, scenario.WaterVolumes.Count, scenario.Trees.Count, scenario.ProceduralObjects.Count });
			Assert.Equal(2, ((Trees)scenario.Trees[0]).GroveLocations.Count);
		}

		[Fact]
		public void SavingWritesEveryElementOfTheSampleAndReadsBackTheSame()
		{
			Scenario scenario = TestSupport.Open("RoundTrip.xml");
			// Saving rewrites RoundTrip.xml in place, and its leaves must equal those of the
			// untouched sample.
			scenario.Save();
			List<string> saved = Leaves(TestSupport.DataPath("RoundTrip.xml"));

			Assert.Equal(Leaves(TestSupport.DataPath("Valley.xml")), saved);

			// Loading the saved file and saving it again must change nothing.
			new Scenario(TestSupport.DataPath("RoundTrip.xml")).Save();
			Assert.Equal(saved, Leaves(TestSupport.DataPath("RoundTrip.xml")));

			XmlDocument doc = new XmlDocument();
			// The static document is pointed at the one owning blank before Write runs, and a
			// default scenario still writes a SkyBox element.
			PersistentObject.mCurrentDocument = doc;
			XmlElement blank = doc.CreateElement("Scenario");
			new Scenario().Write(blank);
			Assert.NotNull(blank["SkyBox"]);
		}

		[Fact]
		public void AFileThatDoesNotLoadIsReportedAndTheEarlierScenarioStaysCurrent()
		{
			Scenario earlier = TestSupport.Open("Earlier.xml");

			// The Name element is never closed, so that file is not well-formed XML; renaming
			// SkyBox to Sky instead leaves a required element missing.
			string malformed = TestSupport.CaptureError(delegate { TestSupport.Open("Malformed.xml", "<Scenario><Name>x</Scenario>"); });
			string incomplete = TestSupport.CaptureError(delegate { TestSupport.Open("Incomplete.xml", TestSupport.Sample().Replace("<SkyBox>", "<Sky>").Replace("</SkyBox>", "</Sky>")); });

			Assert.NotNull(malformed);
			Assert.Contains("<SkyBox> was not found", incomplete);
			// Neither failed load replaces the scenario opened first.
			Assert.Same(earlier, Scenario.CurrentScenario);
		}

		[Fact]
		public void TheCompletenessCheckPassesTheSampleAndNamesWhatIsMissing()
		{
			// A default scenario has no front texture, while the unmodified sample reports
			// nothing, so IsComplete is null.
			Assert.Contains("> Sky box front texture (from \"Sky Box\" in the \"World\" group) is blank", new Scenario().IsComplete);
			Assert.Null(TestSupport.Open("Complete.xml").IsComplete);

			// Each edit should produce one reported problem: an unknown front texture, a removed
			// back texture, an unknown object group, both kinds of objective text, and a width of
			// 64, which is not a power of two plus one.
			string text = TestSupport.Sample()
				.Replace("<FrontFilename>skyFront.png</FrontFilename>", "<FrontFilename>nosuch.png</FrontFilename>")
				.Replace("<BackFilename>skyBack.png</BackFilename>", "")
				.Replace("<Filename>Tower.physicalobjectgroup</Filename>", "<Filename>Ghost.physicalobjectgroup</Filename>")
				.Replace("<ObjectiveTextTeam0>", "<ObjectiveText>Both kinds</ObjectiveText><ObjectiveTextTeam0>")
				.Replace("<WidthVertices>65</WidthVertices>", "<WidthVertices>64</WidthVertices>");
			Scenario scenario = TestSupport.Open("Missing.xml", text);
			// The name is cleared after loading, so its blank report comes from the object's
			// current state.
			scenario.Name = "";
			string missing = scenario.IsComplete;

			Assert.Contains("> Scenario name (from \"Description\" in the \"World\" group) is blank", missing);
			Assert.Contains("> Sky box back texture (from \"Sky Box\" in the \"World\" group) is blank", missing);
			Assert.Contains("Sky box front texture (from \"Sky Box\" in the \"World\" group) with a filename of 'nosuch.png' is not found", missing);
			Assert.Contains("'Ghost.physicalobjectgroup' is not found", missing);
			Assert.Contains("A game type has both the common objective text AND the team specific", missing);
			Assert.Contains("illegal WidthVertices of 64", missing);
		}
	}
}
