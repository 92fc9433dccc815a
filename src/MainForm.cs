/*
 * Main window of the scenario editor. Most menu items open a record form on the current scenario
 * as a modal dialog, while Physical Objects opens a window that stays beside the main one. Two
 * static fields are shared: the single instance, and the list of registered record forms that
 * OpenScenario reloads and SaveAll saves. Opening a scenario builds a Scenario object and then
 * reads Scenario.CurrentScenario. The form also lends other forms an error dialog, its background,
 * and vector checking for grid cells.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;

namespace DropTeamEditor
{
	/// <summary>
	/// The editor's main window. Its menus open the record forms on the current scenario, open and
	/// save scenarios, and start the game.
	/// </summary>
	public class MainForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Set by the constructor, so Instance is null until the first MainForm has been built.
		/// </summary>
		private static MainForm mInstance;
		/// <summary>
		/// Modeless record forms that register here are saved by SaveAll and reloaded when another
		/// scenario opens.
		/// </summary>
		private static ArrayList mRecordForms = new ArrayList();

		private System.Windows.Forms.MainMenu mMainMenu;
		private System.Windows.Forms.MenuItem mFileMenu;
		private System.Windows.Forms.MenuItem mOpenItem;
		private System.Windows.Forms.MenuItem mSaveItem;
		private System.Windows.Forms.MenuItem mExitItem;
		private System.Windows.Forms.MenuItem mWorldMenu;
		private System.Windows.Forms.MenuItem mDescriptionItem;
		private System.Windows.Forms.MenuItem mIntroImageItem;
		private System.Windows.Forms.MenuItem mAmbientSoundsItem;
		private System.Windows.Forms.MenuItem mFluidsMenu;
		private System.Windows.Forms.MenuItem mEnvironmentMapItem;
		private System.Windows.Forms.MenuItem mObjectsMenu;
		private System.Windows.Forms.MenuItem mParticleEmittersItem;
		private System.Windows.Forms.MenuItem mPhysicalObjectsItem;
		private System.Windows.Forms.MenuItem mTreesItem;
		private System.Windows.Forms.MenuItem mGameMenu;
		private System.Windows.Forms.MenuItem mRunItem;

		public MainForm()
		{
			InitializeComponent();
			// Assigned after InitializeComponent, so Instance only ever points at a form whose
			// menus already exist.
			mInstance = this;
		}

		/// <summary>
		/// Windows Forms and its common dialogs, such as the OpenFileDialog used here, need a
		/// single-threaded apartment.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm());
		}

		public static MainForm Instance
		{
			get { return mInstance; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.mMainMenu = new System.Windows.Forms.MainMenu();
			this.mFileMenu = new System.Windows.Forms.MenuItem();
			this.mOpenItem = new System.Windows.Forms.MenuItem();
			this.mSaveItem = new System.Windows.Forms.MenuItem();
			this.mExitItem = new System.Windows.Forms.MenuItem();
			this.mWorldMenu = new System.Windows.Forms.MenuItem();
			this.mDescriptionItem = new System.Windows.Forms.MenuItem();
			this.mIntroImageItem = new System.Windows.Forms.MenuItem();
			this.mAmbientSoundsItem = new System.Windows.Forms.MenuItem();
			this.mFluidsMenu = new System.Windows.Forms.MenuItem();
			this.mEnvironmentMapItem = new System.Windows.Forms.MenuItem();
			this.mObjectsMenu = new System.Windows.Forms.MenuItem();
			this.mParticleEmittersItem = new System.Windows.Forms.MenuItem();
			this.mPhysicalObjectsItem = new System.Windows.Forms.MenuItem();
			this.mTreesItem = new System.Windows.Forms.MenuItem();
			this.mGameMenu = new System.Windows.Forms.MenuItem();
			this.mRunItem = new System.Windows.Forms.MenuItem();
			// 
			// mMainMenu
			// 
			this.mMainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mFileMenu,
				this.mWorldMenu,
				this.mFluidsMenu,
				this.mObjectsMenu,
				this.mGameMenu});
			// 
			// mFileMenu
			// 
			this.mFileMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mOpenItem,
				this.mSaveItem,
				this.mExitItem});
			this.mFileMenu.Text = "&File";
			this.mOpenItem.Text = "&Open...";
			this.mOpenItem.Click += new System.EventHandler(this.HandleOpenClick);
			this.mSaveItem.Text = "&Save";
			this.mSaveItem.Click += new System.EventHandler(this.HandleSaveClick);
			this.mExitItem.Text = "E&xit";
			this.mExitItem.Click += new System.EventHandler(this.HandleExitClick);
			// 
			// mWorldMenu
			// 
			this.mWorldMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mDescriptionItem,
				this.mIntroImageItem,
				this.mAmbientSoundsItem});
			this.mWorldMenu.Text = "&World";
			this.mDescriptionItem.Text = "&Description";
			this.mDescriptionItem.Click += new System.EventHandler(this.HandleDescriptionClick);
			this.mIntroImageItem.Text = "&Intro Image";
			this.mIntroImageItem.Click += new System.EventHandler(this.HandleIntroImageClick);
			this.mAmbientSoundsItem.Text = "&Ambient Sounds";
			this.mAmbientSoundsItem.Click += new System.EventHandler(this.HandleAmbientSoundsClick);
			// 
			// mFluidsMenu
			// 
			this.mFluidsMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mEnvironmentMapItem});
			this.mFluidsMenu.Text = "F&luids";
			this.mEnvironmentMapItem.Text = "&Environment Map";
			this.mEnvironmentMapItem.Click += new System.EventHandler(this.HandleEnvironmentMapClick);
			// 
			// mObjectsMenu
			// 
			this.mObjectsMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mParticleEmittersItem,
				this.mPhysicalObjectsItem,
				this.mTreesItem});
			this.mObjectsMenu.Text = "&Objects";
			this.mParticleEmittersItem.Text = "&Particle Emitters";
			this.mParticleEmittersItem.Click += new System.EventHandler(this.HandleParticleEmittersClick);
			this.mPhysicalObjectsItem.Text = "P&hysical Objects";
			this.mPhysicalObjectsItem.Click += new System.EventHandler(this.HandlePhysicalObjectsClick);
			this.mTreesItem.Text = "&Trees";
			this.mTreesItem.Click += new System.EventHandler(this.HandleTreesClick);
			// 
			// mGameMenu
			// 
			this.mGameMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.mRunItem});
			this.mGameMenu.Text = "&Game";
			this.mRunItem.Text = "&Run";
			this.mRunItem.Click += new System.EventHandler(this.HandleRunClick);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.Menu = this.mMainMenu;
			this.Name = "MainForm";
			this.Text = "Scenario Editor";
		}
		#endregion

		#region Scenario

		/// <summary>
		/// Asks for a scenario in the install's data folder. A scenario that loads becomes current,
		/// and the registered forms are refilled from it; one that fails leaves the earlier one.
		/// </summary>
		public void OpenScenario()
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.InitialDirectory = DropTeamProcess.Instance.InstallPath + "data";
			dialog.Filter = "Scenario Files|*.xml";
			if(dialog.ShowDialog(this) == DialogResult.OK)
			{
				// The new object is not kept here. The code depends on the constructor to make a
				// loaded scenario current, which is why CurrentScenario is read afterwards.
				new Scenario(dialog.FileName);
				// The registered forms are reloaded whether or not the file loaded.
				foreach(IRecordForm form in mRecordForms)
					form.HandleReload();
				// The title shows a file name only while some scenario is current.
				if(Scenario.CurrentScenario != null)
					Text = "Scenario Editor - " + Scenario.CurrentScenario.Filename;
			}
		}

		/// <summary>
		/// Saves every registered record form into the current scenario.
		/// </summary>
		public void SaveAll()
		{
			// If a form's Save returns false, that form stays registered and open, and the loop
			// moves on to the next form.
			foreach(IRecordForm form in mRecordForms)
				form.Save();
		}

		public static void RegisterRecordForm(IRecordForm form)
		{
			// ArrayList accepts duplicates, so a form registered twice is saved and reloaded
			// twice.
			mRecordForms.Add(form);
		}

		public static void UnregisterRecordForm(IRecordForm form)
		{
			// ArrayList.Remove takes out only the first match, and it does nothing if the form was
			// never registered.
			mRecordForms.Remove(form);
		}

		#endregion

		#region Shared form services

		public void ShowError(string error, string details)
		{
			// The dialog is modal and is disposed once it closes.
			ErrorForm form = new ErrorForm(error, details);
			form.ShowDialog(this);
			form.Dispose();
		}

		public void SetBackground(Form form)
		{
			// Copies the colour and image so that dialogs match the main window.
			form.BackColor = BackColor;
			form.BackgroundImage = BackgroundImage;
		}

		/// <summary>
		/// The grid's Tag names the type of its rows, either as a Type or as a Hashtable from view
		/// name to Type. A cell is checked as a vector when that type is Vec3, or when its property
		/// named like the focused column is a Vec3.
		/// </summary>
		public void HandleValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
		{
			GridView view = (GridView)sender;
			// For a Hashtable tag, the "as" cast yields null, and the next line looks up the type
			// by the view's Name instead.
			Type type = view.GridControl.Tag as Type;
			if(view.GridControl.Tag is Hashtable)
				type = ((Hashtable)view.GridControl.Tag)[view.Name] as Type;
			// No check happens if the tag is neither kind, or if the view's name is missing from
			// the Hashtable.
			if(type == null)
				return;

			// GetProperty returns null when the type has no property with the column's field name;
			// then only the Vec3-type test can match.
			PropertyInfo property = type.GetProperty(view.FocusedColumn.FieldName);
			if(type == typeof(Vec3) || (property != null && property.PropertyType == typeof(Vec3)))
			{
				if(!Vec3.Validate(Convert.ToString(e.Value)))
				{
					// Setting Valid to false keeps the cell in edit, and the error text is shown
					// on its row.
					e.Valid = false;
					e.ErrorText = "Enter the vector as \"x,y,z\", for example 10,0,25";
				}
			}
		}

		#endregion

		#region Menu handlers

		private void HandleOpenClick(object sender, EventArgs e)
		{
			OpenScenario();
		}

		/// <summary>
		/// Saves, then reports what the scenario still lacks.
		/// </summary>
		private void HandleSaveClick(object sender, EventArgs e)
		{
			// With no current scenario, Save does nothing.
			if(Scenario.CurrentScenario == null)
				return;

			Scenario.CurrentScenario.Save();
			// IsComplete is read after saving, so an incomplete scenario is still written; null
			// means nothing is missing.
			string missing = Scenario.CurrentScenario.IsComplete;
			if(missing != null)
				ShowError("The scenario was saved, but it is not complete:", missing);
		}

		private void HandleExitClick(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Record forms open only on a current scenario; asking for it offers to open one.
		/// </summary>
		private void ShowRecordForm(Type formType)
		{
			// With no current scenario, nothing opens.
			if(Scenario.CurrentScenario == null)
				return;

			// formType needs a public parameterless constructor and must derive from Form. Each
			// click builds a new form, and it is disposed when its dialog closes.
			Form form = (Form)Activator.CreateInstance(formType);
			form.ShowDialog(this);
			form.Dispose();
		}

		private void HandleDescriptionClick(object sender, EventArgs e)
		{
			ShowRecordForm(typeof(ScenarioDescriptionRecord));
		}

		private void HandleIntroImageClick(object sender, EventArgs e)
		{
			ShowRecordForm(typeof(IntroImageRecord));
		}

		private void HandleAmbientSoundsClick(object sender, EventArgs e)
		{
			ShowRecordForm(typeof(AmbientSoundsRecord));
		}

		private void HandleEnvironmentMapClick(object sender, EventArgs e)
		{
			ShowRecordForm(typeof(EnvironmentMapRecord));
		}

		private void HandleParticleEmittersClick(object sender, EventArgs e)
		{
			ShowRecordForm(typeof(ParticleEmitterRecord));
		}

		/// <summary>
		/// Physical Objects stays open beside the main window; it registers itself.
		/// </summary>
		private void HandlePhysicalObjectsClick(object sender, EventArgs e)
		{
			// Shown modeless and not disposed here.
			if(Scenario.CurrentScenario != null)
				new PhysicalObjectsRecord().Show(this);
		}

		private void HandleTreesClick(object sender, EventArgs e)
		{
			ShowRecordForm(typeof(TreesRecord));
		}

		private void HandleRunClick(object sender, EventArgs e)
		{
			// Each Run starts another game process, and DropTeamProcess then sends commands only
			// to the newest one.
			if(Scenario.CurrentScenario != null)
				DropTeamProcess.Instance.Start(Scenario.CurrentScenario.Filename);
		}

		#endregion
	}
}
