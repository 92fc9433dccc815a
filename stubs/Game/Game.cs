// Stands in for the game, which is not rebuilt here. A plain window shows the map of the started
// scenario from above, one pixel a unit, with each physical object as a mark at the x and z of
// its location, and answers the editor's commands, one tab-separated line each on its standard
// input: PickLocation, CreateObject, PositionObject and DeletePhysicalObject.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace GameStandIn
{
	public class GameForm : Form
	{
		private delegate void CommandHandler(string line);

		/// <summary>
		/// A mark: the object's file name and its location, x, y and z.
		/// </summary>
		private class Mark
		{
			public string Filename;
			public float[] Location;
		}

		private ArrayList mMarks = new ArrayList();
		private string mTitle;
		/// <summary>
		/// The prompt of a PickLocation that waits for a click, else null.
		/// </summary>
		private string mPrompt;

		public GameForm(string scenarioFilename)
		{
			mTitle = "Game - " + scenarioFilename;
			Text = mTitle;
			ClientSize = new Size(640, 480);
			BackColor = Color.DarkOliveGreen;
			DoubleBuffered = true;

			XmlDocument doc = new XmlDocument();
			doc.Load(Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), scenarioFilename));
			foreach(XmlElement element in doc.DocumentElement.GetElementsByTagName("PhysicalObject"))
				AddMark(element["Filename"].InnerText.Trim(), element["Location"].InnerText);
		}

		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(new GameForm(args[0]));
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			Thread reader = new Thread(new ThreadStart(ReadCommands));
			reader.IsBackground = true;
			reader.Start();
		}

		/// <summary>
		/// Hands each line to the window; the game ends when its input closes.
		/// </summary>
		private void ReadCommands()
		{
			string line;
			while((line = Console.In.ReadLine()) != null)
				Invoke(new CommandHandler(HandleCommand), new object[] { line });
			Invoke(new MethodInvoker(Close));
		}

		private void HandleCommand(string line)
		{
			string[] fields = line.Split('\t');
			Mark mark;
			float[] location;
			switch(fields[0])
			{
				case "PickLocation":
					mPrompt = fields[1];
					Text = mPrompt;
					Activate();
					break;
				case "CreateObject":
					AddMark(fields[1], fields[2]);
					break;
				case "PositionObject":
					mark = FindMark(fields[1], fields[2]);
					location = ParseLocation(fields[3]);
					if(mark != null && location != null)
						mark.Location = location;
					break;
				case "DeletePhysicalObject":
					mark = FindMark(fields[1], fields[2]);
					if(mark != null)
						mMarks.Remove(mark);
					break;
			}
			Invalidate();
		}

		private void AddMark(string filename, string location)
		{
			Mark mark = new Mark();
			mark.Filename = filename;
			mark.Location = ParseLocation(location);
			if(mark.Location != null)
				mMarks.Add(mark);
		}

		/// <summary>
		/// The mark with that file name at that location; locations are compared as numbers.
		/// </summary>
		private Mark FindMark(string filename, string location)
		{
			float[] wanted = ParseLocation(location);
			if(wanted == null)
				return null;
			foreach(Mark mark in mMarks)
			{
				if(mark.Filename == filename && mark.Location[0] == wanted[0] && mark.Location[1] == wanted[1] && mark.Location[2] == wanted[2])
					return mark;
			}
			return null;
		}

		/// <summary>
		/// Null for text that is not three numbers, such as the empty location of a new row.
		/// </summary>
		private static float[] ParseLocation(string text)
		{
			string[] parts = text.Split(',');
			float[] location = new float[3];
			if(parts.Length != 3 || !float.TryParse(parts[0], out location[0]) || !float.TryParse(parts[1], out location[1]) || !float.TryParse(parts[2], out location[2]))
				return null;
			return location;
		}

		/// <summary>
		/// Answers the waiting PickLocation, an empty line when none was picked.
		/// </summary>
		private void Answer(string location)
		{
			Console.Out.WriteLine(location);
			Console.Out.Flush();
			mPrompt = null;
			Text = mTitle;
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if(mPrompt != null && e.Button == MouseButtons.Left)
				Answer(e.X + ",0," + e.Y);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if(mPrompt != null && e.KeyCode == Keys.Escape)
				Answer("");
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			foreach(Mark mark in mMarks)
			{
				float x = mark.Location[0];
				float z = mark.Location[2];
				e.Graphics.FillRectangle(Brushes.Yellow, x - 3, z - 3, 6, 6);
				e.Graphics.DrawString(mark.Filename, Font, Brushes.White, x + 5, z - 6);
			}
			if(mPrompt != null)
				e.Graphics.DrawString(mPrompt + " (Escape for none)", Font, Brushes.White, 4, 4);
		}
	}
}
