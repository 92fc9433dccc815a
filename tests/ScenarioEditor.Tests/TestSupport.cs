using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DropTeamEditor;
using Xunit;

// The editor keeps one current scenario, one main window and one game link, so tests run one
// at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScenarioEditor.Tests
{
	/// <summary>
	/// Opens scenarios in the test's install folder, finds controls, and answers the error dialog.
	/// </summary>
	public static class TestSupport
	{
		private static MainForm mMainForm;

		public static string DataPath(string name)
		{
			return DropTeamProcess.Instance.InstallPath + "data" + Path.DirectorySeparatorChar + name;
		}

		/// <summary>
		/// Opens a copy of the sample, or of the given text, under data as the program does.
		/// </summary>
		public static Scenario Open(string name, string text = null)
		{
			if(mMainForm == null)
				mMainForm = new MainForm();
			File.WriteAllText(DataPath(name), text ?? Sample());
			return new Scenario(DataPath(name));
		}

		public static string Sample()
		{
			return File.ReadAllText(DataPath("Valley.xml"));
		}

		public static List<T> FindAll<T>(Control root) where T : Control
		{
			List<T> found = new List<T>();
			foreach(Control child in root.Controls)
			{
				if(child is T)
					found.Add((T)child);
				found.AddRange(FindAll<T>(child));
			}
			return found;
		}

		public static T Find<T>(Control root) where T : Control
		{
			return FindAll<T>(root)[0];
		}

		public static void Click(Form form, string buttonText)
		{
			FindAll<Button>(form).Find(delegate(Button b) { return b.Text == buttonText; }).PerformClick();
		}

		public static int Column(DataGridView grid, string caption)
		{
			foreach(DataGridViewColumn column in grid.Columns)
			{
				if(column.HeaderText == caption)
					return column.Index;
			}
			throw new ArgumentException(caption);
		}

		public static void KeyUp(Control control, Keys key)
		{
			typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { new KeyEventArgs(key) });
		}

		/// <summary>
		/// Runs the action and closes the error dialog it shows; returns the dialog's texts, or null
		/// when none was shown.
		/// </summary>
		public static string CaptureError(Action action)
		{
			string shown = null;
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach(Form form in new List<Form>(OpenForms()))
				{
					if(form is ErrorForm)
					{
						shown = "";
						foreach(Control control in FindAll<Control>(form))
							shown += control.Text + "\n";
						timer.Stop();
						form.Close();
					}
				}
			};
			timer.Start();
			action();
			timer.Stop();
			timer.Dispose();
			return shown;
		}

		private static IEnumerable<Form> OpenForms()
		{
			foreach(Form form in Application.OpenForms)
				yield return form;
		}
	}

	/// <summary>
	/// Lets the tests call the XML and file helpers that PersistentObject keeps for its kinds.
	/// </summary>
	public class Probe : PersistentObject
	{
		public static System.Xml.XmlElement Child(System.Xml.XmlElement parent, string name, bool required) { return GetChild(parent, name, required); }
		public static float Float(System.Xml.XmlElement parent, string name, float defaultValue) { return GetChildFloat(parent, name, false, defaultValue); }
		public static bool Bool(System.Xml.XmlElement parent, string name, bool defaultValue) { return GetChildBool(parent, name, false, defaultValue); }
		public static Vec3 Vector(System.Xml.XmlElement parent, string name) { return GetChildVec3(parent, name, false); }
		public static string ToProse(string text) { return CreateProse(text); }
		public static string FromProse(string text) { return ParseProse(text); }

		public string Check(string filename)
		{
			string missing = "";
			CheckFilename(filename, "File", ref missing);
			return missing;
		}
	}
}
