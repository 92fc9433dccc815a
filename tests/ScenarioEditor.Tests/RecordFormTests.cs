/*
 * Each test opens a named scenario through TestSupport, shows one record form and edits its
 * controls the way a user would. Grid cells are set through the GridView's EditingValue after
 * making one cell current, and buttons are pressed by their text. Afterwards the test asserts on
 * the Scenario object or on a reopened copy of the saved file. Most forms are closed with OK or
 * Cancel; the physical objects form stays open until Close and follows a reopened scenario through
 * HandleReload.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DropTeamEditor;
using Xunit;

namespace ScenarioEditor.Tests
{
	public class RecordFormTests
	{
		/// <summary>
		/// Returns the same instance it shows, so a form can be built and displayed in one
		/// expression.
		/// </summary>
		private static T Show<T>(T form) where T : Form
		{
			form.Show();
			return form;
		}

		[Fact]
		public void DescriptionOkCarriesTheEditsAndCancelDropsThem()
		{
			Scenario scenario = TestSupport.Open("Description.xml");
			ScenarioDescriptionRecord form = Show(new ScenarioDescriptionRecord());
			TestSupport.Find<MemoEdit>(form).Text = "Line one\nLine two";
			// FindAll<TextEdit> also yields the memo, so it is filtered out to reach the name
			// field.
			TestSupport.FindAll<TextEdit>(form).Find(delegate(TextEdit t) { return !(t is MemoEdit); }).Text = "Renamed";
			TestSupport.Click(form, "OK");

			// A second form is edited and cancelled; the assertions below show Cancel leaves the
			// first form's values and hides the form.
			form = Show(new ScenarioDescriptionRecord());
			TestSupport.Find<MemoEdit>(form).Text = "Dropped";
			TestSupport.Click(form, "Cancel");

			Assert.Equal("Renamed", scenario.Name);
			// The \n typed into the memo comes back as \r\n.
			Assert.Equal("Line one\r\nLine two", scenario.Description);
			Assert.False(form.Visible);
		}

		[Fact]
		public void IntroImagePreviewsTheFileFromDataAndOkStoresIt()
		{
			Scenario scenario = TestSupport.Open("Intro.xml");
			IntroImageRecord form = Show(new IntroImageRecord());
			FilenameField field = TestSupport.Find<FilenameField>(form);
			field.mEditor.Text = "skyTop.png";
			// The preview is read right after skyTop.png is typed. NotSame BadImage shows that the
			// file was found in data and loaded.
			System.Drawing.Image preview = TestSupport.Find<PictureEdit>(form).Image;
			field.PictureEdit = null;
			field.mEditor.Text = "intro.png";
			TestSupport.Click(form, "OK");

			Assert.Equal("intro.png", scenario.IntroImage);
			Assert.NotNull(preview);
			Assert.NotSame(FilenameField.BadImage, preview);
		}

		[Fact]
		public void AmbientSoundsOkStoresThePeriodAndANewRowsSound()
		{
			Scenario scenario = TestSupport.Open("Sounds.xml");
			AmbientSoundsRecord form = Show(new AmbientSoundsRecord());
			// The first TextEdit is the period; 45 reaches the scenario as a number.
			TestSupport.FindAll<TextEdit>(form)[0].Text = "45";
			DataGridView grid = TestSupport.Find<DataGridView>(form);
			grid.CurrentCell = grid[0, 1];
			((GridView)TestSupport.Find<GridControl>(form).MainView).EditingValue = "rain.wav";
			TestSupport.Click(form, "OK");

			Assert.Equal(45, scenario.AmbientSoundPeriod);
			Assert.Equal("rain.wav", ((AmbientSound)scenario.AmbientSounds[1]).Filename);
		}

		[Fact]
		public void EnvironmentMapOpensForAMissingBaseNameAndStoresIt()
		{
			Scenario scenario = TestSupport.Open("Environment.xml");
			// A base name with no files behind it must not stop the form from opening.
			scenario.EnvironmentMapBaseFilename = "nosuch";
			EnvironmentMapRecord form = Show(new EnvironmentMapRecord());
			TestSupport.Find<FilenameField>(form).mEditor.Text = "sky";
			TestSupport.Click(form, "OK");

			Assert.Equal("sky", scenario.EnvironmentMapBaseFilename);
		}

		[Fact]
		public void ParticleEmittersOkCarriesACellEditAndRefusesAVectorOfTwoParts()
		{
			Scenario scenario = TestSupport.Open("Particles.xml");
			ParticleEmitterRecord form = Show(new ParticleEmitterRecord());
			DataGridView grid = TestSupport.Find<DataGridView>(form);
			GridView view = (GridView)TestSupport.Find<GridControl>(form).MainView;
			grid.CurrentCell = grid[TestSupport.Column(grid, "Spread"), 0];
			view.EditingValue = "0.75";
			grid.CurrentCell = grid[TestSupport.Column(grid, "Position"), 0];
			view.EditingValue = "1,2";
			// The error text is captured before CancelEdit drops the two-part vector. Position
			// then keeps 310,5,205, while the committed Spread of 0.75 is still stored on OK.
			string error = grid.Rows[0].ErrorText;
			grid.CancelEdit();
			TestSupport.Click(form, "OK");

			ParticleEmitter emitter = (ParticleEmitter)scenario.ParticleEmitters[0];
			Assert.Equal(0.75f, emitter.Spread);
			Assert.Equal("310,5,205", emitter.Position.ToString());
			Assert.Contains("x,y,z", error);
		}

		[Fact]
		public void PhysicalObjectsStayOpenAndTheirRowsAreSavedWithTheScenario()
		{
			Scenario scenario = TestSupport.Open("Physical.xml");
			PhysicalObjectsRecord form = Show(new PhysicalObjectsRecord());
			DataGridView grid = TestSupport.Find<DataGridView>(form);
			GridView view = (GridView)TestSupport.Find<GridControl>(form).MainView;
			grid.CurrentCell = grid[TestSupport.Column(grid, "Location"), 0];
			view.EditingValue = "10,0,20";
			grid.ClearSelection();
			// Rows 1 and 2 are both selected, so one Delete key removes them and only row 0, now
			// at 10,0,20, is saved.
			grid.Rows[1].Selected = true;
			grid.Rows[2].Selected = true;
			TestSupport.KeyUp(grid, Keys.Delete);
			scenario.Save();
			form.Close();

			// The saved file's text is reopened under a new name, so the assertions read what Save
			// wrote to disk.
			Scenario saved = TestSupport.Open("Reopened.xml", System.IO.File.ReadAllText(TestSupport.DataPath("Physical.xml")));
			Assert.Single(saved.PhysicalObjects);
			Assert.Equal("Bunker.physicalobjectgroup", ((PhysicalObject)saved.PhysicalObjects[0]).Filename);
			Assert.Equal("10,0,20", ((PhysicalObject)saved.PhysicalObjects[0]).Location.ToString());
		}

		[Fact]
		public void ReopeningAScenarioRefillsTheOpenPhysicalObjects()
		{
			TestSupport.Open("Before.xml");
			PhysicalObjectsRecord form = Show(new PhysicalObjectsRecord());
			// Only the file names change, so row 2 reading Tower shows that HandleReload refilled
			// the grid from the new scenario.
			TestSupport.Open("After.xml", TestSupport.Sample().Replace("Crate.physicalobjectgroup</Filename>", "Tower.physicalobjectgroup</Filename>"));
			form.HandleReload();
			DataGridView grid = TestSupport.Find<DataGridView>(form);
			string file = (string)grid[0, 2].Value;
			form.Close();

			Assert.Equal("Tower.physicalobjectgroup", file);
		}

		[Fact]
		public void TreesOkAddsAGroveWithALocationAndATreeTypeAndRefusesAVectorOfTwoParts()
		{
			Scenario scenario = TestSupport.Open("Trees.xml");
			TreesRecord form = Show(new TreesRecord());
			List<DataGridView> grids = TestSupport.FindAll<DataGridView>(form);
			GridControl control = TestSupport.Find<GridControl>(form);
			grids[0].CurrentCell = grids[0][0, 2];
			// The first grid lists the groves; checking column 0 of row 2 sets that grove's
			// UseDetailTexture.
			grids[0][0, 2].Value = true;
			grids[1].CurrentCell = grids[1][0, 0];
			((GridView)control.LevelTree.Nodes[0].LevelTemplate).EditingValue = "5,0,6";
			grids[1].CurrentCell = grids[1][0, 1];
			((GridView)control.LevelTree.Nodes[0].LevelTemplate).EditingValue = "1,2";
			grids[1].CancelEdit();
			grids[2][0, 0].Value = "PineTree.physicalobjectgroup";
			TestSupport.Click(form, "OK");

			Trees grove = (Trees)scenario.Trees[2];
			Assert.True(grove.UseDetailTexture);
			Assert.Equal("5,0,6", Assert.Single(grove.GroveLocations).ToString());
			Assert.Equal("PineTree.physicalobjectgroup", Assert.Single(grove.TreeTypes));
		}
	}
}
