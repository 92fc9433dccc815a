/*
 * Replaces the game executable with a shell script, then drives the shared game link both before
 * and during a run and compares the script's log with the commands the editor sent. Before Start,
 * PickLocation gives null and the CreateObject at 1,0,1 never appears in the log. Once the script
 * runs, each call must arrive as one tab-separated line, and picks must come back as the script
 * answers them. The real executable is copied aside first and restored in the finally block, even
 * when an assertion fails.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DropTeamEditor;
using Xunit;

namespace ScenarioEditor.Tests
{
	public class GameLinkTests
	{
		/// <summary>
		/// A game that logs its argument and commands, and answers the first PickLocation with a
		/// location and the next with an empty line.
		/// </summary>
		private const string FakeGame = "#!/bin/sh\n" +
			"cd \"$(dirname \"$0\")\"\n" +
			"echo \"$1\" > game-args.txt\n" +
			"picks=0\n" +
			"while IFS= read -r line; do\n" +
			"  printf '%s\\n' \"$line\" >> game-commands.txt\n" +
			"  case \"$line\" in PickLocation*) picks=$((picks+1)); if [ $picks = 1 ]; then echo 12,0,34; else echo; fi;; esac\n" +
			"done\n";

		/// <summary>
		/// Moves the sample's crate in Physical Objects, reopens the scenario unsaved as File > Open
		/// does, and moves it again: the game has it where it was first moved.
		/// </summary>
		private static void MoveTheCrateBeforeAndAfterAReload()
		{
			TestSupport.Open("Moved.xml");
			PhysicalObjectsRecord form = new PhysicalObjectsRecord();
			form.Show();
			DataGridView grid = TestSupport.Find<DataGridView>(form);
			GridView view = (GridView)TestSupport.Find<GridControl>(form).MainView;
			// Row 2 is the crate. Committing its Location cell produces the PositionObject from
			// the file's 120,0,80 to 5,0,6 that the log expects.
			grid.CurrentCell = grid[TestSupport.Column(grid, "Location"), 2];
			view.EditingValue = "5,0,6";
			// Reopening the same file unsaved and calling HandleReload refills the grid. The next
			// move must still start from 5,0,6, the location the game last heard, and not from
			// 120,0,80 read from disk again.
			TestSupport.Open("Moved.xml");
			form.HandleReload();
			grid.CurrentCell = grid[TestSupport.Column(grid, "Location"), 2];
			view.EditingValue = "7,0,8";
			form.Close();
		}

		[Fact]
		public void TheGameGetsOneTabSeparatedLinePerCommandOnlyWhileItRuns()
		{
			DropTeamProcess game = DropTeamProcess.Instance;
			string path = game.InstallPath;
			// Nothing has been started yet, so PickLocation has no game to ask and the
			// CreateObject after it must be dropped.
			Assert.False(game.IsRunning);
			Assert.Null(game.PickLocation("Nowhere"));
			game.CreateObject("Crate.physicalobjectgroup", "1,0,1");

			// Deleting the old log leaves game-commands.txt holding only this run's lines, because
			// the script appends to it.
			File.Copy(path + "Game.exe", path + "Game.exe.real", true);
			File.Delete(path + "game-commands.txt");
			try
			{
				File.WriteAllText(path + "Game.exe", FakeGame);
				// The script only runs as Game.exe once it is executable. Its cd places both logs
				// in the install path read below.
				Process.Start("chmod", "+x " + path + "Game.exe").WaitForExit();
				game.Start("Valley.xml");

				Assert.True(game.IsRunning);
				Assert.Equal("12,0,34", game.PickLocation("Click here"));
				game.CreateObject("Crate.physicalobjectgroup", "1,0,2");
				game.PositionObject("Crate.physicalobjectgroup", "1,0,2", "3,0,4");
				game.DeletePhysicalObject("Crate.physicalobjectgroup", "3,0,4");
				MoveTheCrateBeforeAndAfterAReload();
				// The script answers this second pick with an empty line, which PickLocation
				// reports as null.
				Assert.Null(game.PickLocation("Escape"));
			}
			finally
			{
				File.Copy(path + "Game.exe.real", path + "Game.exe", true);
			}

			// echo ends the argument with a newline, hence the trailing \n.
			Assert.Equal("Valley.xml\n", File.ReadAllText(path + "game-args.txt"));
			Assert.Equal(new[] {
				"PickLocation\tClick here",
				"CreateObject\tCrate.physicalobjectgroup\t1,0,2",
				"PositionObject\tCrate.physicalobjectgroup\t1,0,2\t3,0,4",
				"DeletePhysicalObject\tCrate.physicalobjectgroup\t3,0,4",
				"PositionObject\tCrate.physicalobjectgroup\t120,0,80\t5,0,6",
				"PositionObject\tCrate.physicalobjectgroup\t5,0,6\t7,0,8",
				"PickLocation\tEscape" }, File.ReadAllLines(path + "game-commands.txt"));
		}
	}
}
