/*
 * Edits the current scenario's ambient sounds in a dialog. The constructor copies the scenario's
 * sound period into a text box and each sound's filename into a one-column DataTable bound to the
 * grid. A button in each grid cell opens a .wav file picker. Nothing reaches the scenario until
 * Save runs, which rebuilds the sound list from the table rows and parses the period text.
 */
namespace DropTeamEditor
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;

	public class AmbientSoundsRecord : DevExpress.XtraEditors.XtraForm, IRecordForm
	{
		#region Fields

		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.TextEdit mPeriodEdit;
		private System.Windows.Forms.Label label2;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private RecordButtonPanel recordButtonPanel1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.GridControl mSoundsGrid;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
		private DevExpress.XtraGrid.Blending.XtraGridBlending xtraGridBlending1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Working copy of the filenames that the grid edits and Save reads back, so rows added or
		/// changed in the grid stay out of the scenario until Save is called.
		/// </summary>
		private DataTable mData;

		#endregion

		#region Construction
		
		/// <summary>
		/// Constructor
		/// </summary>
		public AmbientSoundsRecord()
		{
			InitializeComponent();
			mPeriodEdit.Text = Scenario.CurrentScenario.AmbientSoundPeriod.ToString();

			MainForm.Instance.SetBackground(this);

			mData = new DataTable();
			// The column name must match gridColumn1's FieldName, "Filename", for the grid to show
			// and edit it.
			mData.Columns.Add("Filename", typeof(string));
			foreach(AmbientSound sound in Scenario.CurrentScenario.AmbientSounds)
			{
				DataRow row = mData.NewRow();
				row["Filename"] = sound.Filename;
				mData.Rows.Add(row);
			}

			this.mSoundsGrid.DataSource = mData;
			// The browse button is wired here rather than in InitializeComponent, so every
			// Filename cell's button runs HandleEditorButtonClicked.
			repositoryItemButtonEdit1.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(HandleEditorButtonClicked);
		}
		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AmbientSoundsRecord));
			this.label1 = new System.Windows.Forms.Label();
			this.mPeriodEdit = new DevExpress.XtraEditors.TextEdit();
			this.label2 = new System.Windows.Forms.Label();
			this.mSoundsGrid = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.recordButtonPanel1 = new DropTeamEditor.RecordButtonPanel();
			this.xtraGridBlending1 = new DevExpress.XtraGrid.Blending.XtraGridBlending();
			((System.ComponentModel.ISupportInitialize)(this.mPeriodEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mSoundsGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(80, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Sound Period:";
			// 
			// mPeriodEdit
			// 
			this.mPeriodEdit.Location = new System.Drawing.Point(88, 8);
			this.mPeriodEdit.Name = "mPeriodEdit";
			this.mPeriodEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.mPeriodEdit.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.mPeriodEdit.Size = new System.Drawing.Size(56, 20);
			this.mPeriodEdit.TabIndex = 1;
			// 
			// label2
			// 
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(48, 16);
			this.label2.TabIndex = 2;
			this.label2.Text = "Sounds:";
			// 
			// mSoundsGrid
			// 
			this.mSoundsGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mSoundsGrid.BackgroundImage")));
			// 
			// mSoundsGrid.EmbeddedNavigator
			// 
			this.mSoundsGrid.EmbeddedNavigator.Name = "";
			this.mSoundsGrid.Location = new System.Drawing.Point(8, 56);
			this.mSoundsGrid.MainView = this.gridView1;
			this.mSoundsGrid.Name = "mSoundsGrid";
			this.mSoundsGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																												this.repositoryItemButtonEdit1});
			this.mSoundsGrid.Size = new System.Drawing.Size(304, 200);
			this.mSoundsGrid.TabIndex = 3;
			this.mSoundsGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																										this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																							 this.gridColumn1});
			this.gridView1.GridControl = this.mSoundsGrid;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			this.gridView1.OptionsView.ShowGroupPanel = false;
			this.gridView1.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.HandleInitNewRow);
			// 
			// gridColumn1
			// 
			this.gridColumn1.Caption = "Filename";
			this.gridColumn1.ColumnEdit = this.repositoryItemButtonEdit1;
			this.gridColumn1.FieldName = "Filename";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.Visible = true;
			this.gridColumn1.VisibleIndex = 0;
			// 
			// repositoryItemButtonEdit1
			// 
			this.repositoryItemButtonEdit1.AutoHeight = false;
			this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												   new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
			// 
			// recordButtonPanel1
			// 
			this.recordButtonPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.recordButtonPanel1.Location = new System.Drawing.Point(0, 262);
			this.recordButtonPanel1.Name = "recordButtonPanel1";
			this.recordButtonPanel1.Size = new System.Drawing.Size(320, 40);
			this.recordButtonPanel1.TabIndex = 4;
			// 
			// xtraGridBlending1
			// 
			this.xtraGridBlending1.GridControl = this.mSoundsGrid;
			// 
			// AmbientSoundsRecord
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(320, 302);
			this.ControlBox = false;
			this.Controls.Add(this.recordButtonPanel1);
			this.Controls.Add(this.mSoundsGrid);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.mPeriodEdit);
			this.Controls.Add(this.label1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AmbientSoundsRecord";
			this.Text = "Ambient Sounds";
			((System.ComponentModel.ISupportInitialize)(this.mPeriodEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mSoundsGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Called to save the changes made in the form.
		/// </summary>
		public bool Save()
		{
			// The list is cleared and then refilled with one new AmbientSound per table row, so it
			// ends up as a copy of the grid in row order; an empty table leaves no sounds.
			Scenario.CurrentScenario.AmbientSounds.Clear();
			foreach(DataRow row in mData.Rows)
			{
				AmbientSound sound = new AmbientSound();
				// An empty cell holds DBNull, whose ToString gives an empty string, so that sound
				// is stored with a blank filename.
				sound.Filename = row["Filename"].ToString();
				Scenario.CurrentScenario.AmbientSounds.Add(sound);
			}

			// Text that float.Parse rejects, such as "abc" or an empty box, leaves the period at 0
			// and does not stop the save.
			float period = 0;
			try
			{
				period = float.Parse(mPeriodEdit.Text);
			}
			catch(Exception)
			{
			}
			Scenario.CurrentScenario.AmbientSoundPeriod = period;

			// Always reports success; no input here causes a rejection.
			return true;
		}

		#endregion

		private void HandleInitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
		{
			DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)this.mSoundsGrid.MainView;
			AmbientSound sound = view.GetRow(e.RowHandle) as AmbientSound;
			if(sound != null)
			{
				System.Console.Out.WriteLine(sound.ToString());
			}
		}

		private void HandleEditorButtonClicked(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			// The picker opens in the install's data\sound folder, which is where CheckFilename
			// looks for .wav files.
			dlg.InitialDirectory = DropTeamProcess.Instance.InstallPath + "data\\sound";
			dlg.Multiselect = false;
			dlg.Filter = "Sound Files|*.wav";
			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)this.mSoundsGrid.MainView;
				// Only the file name is kept, cut at the last backslash or slash. CheckFilename later
				// resolves it under data\sound, so C:\x\boom.wav becomes boom.wav.
				string filename = dlg.FileName;
				int lastSlash = filename.LastIndexOfAny(new char[] {'\\', '/'});
				if(lastSlash >= 0)
				{
					filename = filename.Substring(lastSlash + 1);
				}
				// EditingValue puts the trimmed name into the cell being edited, and it reaches
				// mData once the grid posts that edit.
				view.EditingValue = filename;
			}
			dlg.Dispose();
		}

		/// <summary>
		/// Reload any data as required.
		/// </summary>
		public void HandleReload()
		{
		}
	}
}
