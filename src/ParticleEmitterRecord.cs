/*
 * Edits the current scenario's particle emitters in a grid, one row per emitter. The constructor
 * copies every emitter into a DataTable whose column names match the grid columns' field names,
 * with the two Vec3 values held as strings. The user edits that table, and Save later rebuilds the
 * scenario's emitter list from its rows. Two button editors help fill cells: one picks an image
 * file and keeps only its name, the other asks the running process for a location.
 * Scenario.CurrentScenario and MainForm.Instance must exist before the form is built.
 */
namespace DropTeamEditor {
    using System;
    using System.Data;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Blending;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Registrator;
    using DevExpress.XtraGrid.Repository;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Base;
    public class ParticleEmitterRecord : DevExpress.XtraEditors.XtraForm, IRecordForm {
        RecordButtonPanel recordButtonPanel1;
        GridView gridView1;
        GridColumn gridColumn1;
        GridColumn gridColumn2;
        GridColumn gridColumn3;
        GridColumn gridColumn4;
        GridColumn gridColumn5;
        GridColumn gridColumn6;
        GridColumn gridColumn7;
        GridColumn gridColumn8;
        GridColumn gridColumn9;
        GridColumn gridColumn10;
        RepositoryItemButtonEdit repositoryItemButtonEdit1;
        RepositoryItemButtonEdit repositoryItemButtonEdit2;
        GridColumn gridColumn11;
        GridColumn gridColumn12;
        GridColumn gridColumn13;
        GridColumn gridColumn14;
        GridControl mGrid;
        XtraGridBlending xtraGridBlending1;
        DataTable mDataTable;
        System.ComponentModel.Container components = null;

        /// <summary>
        /// InitializeComponent must run first because the following lines use the grid, view and
        /// button editors it creates. The table is filled completely before it becomes the grid's
        /// DataSource, so the grid shows every row as soon as it is bound.
        /// </summary>
        public ParticleEmitterRecord() {
            InitializeComponent();
            mGrid.Tag = typeof(DropTeamEditor.ParticleEmitter);
            // Cell validation is handled by the shared main form, not by this form.
            gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(MainForm.Instance.HandleValidatingEditor);
            repositoryItemButtonEdit1.ButtonClick += new ButtonPressedEventHandler(this.HandleEditorButtonClicked);
            repositoryItemButtonEdit2.ButtonClick += new ButtonPressedEventHandler(this.HandlePositionButtonClicked);
            mDataTable = new DataTable();
            mDataTable.Columns.Add("ParticleFilename", typeof(string));
            mDataTable.Columns.Add("InitialDiameter", typeof(float));
            mDataTable.Columns.Add("FadeRate", typeof(float));
            mDataTable.Columns.Add("GrowRate", typeof(float));
            mDataTable.Columns.Add("UseRandomInternalTextures", typeof(bool));
            // EmissionDirection and Position are string columns that hold Vec3.ToString() text.
            // Save parses that text back with ConvertDBVec3, so text typed into these cells must
            // be in a form that converter accepts.
            mDataTable.Columns.Add("EmissionDirection", typeof(string));
            mDataTable.Columns.Add("Spread", typeof(float));
            mDataTable.Columns.Add("EmissionRate", typeof(float));
            mDataTable.Columns.Add("EmissionSpeed", typeof(float));
            mDataTable.Columns.Add("Position", typeof(string));
            mDataTable.Columns.Add("PositionVariance", typeof(float));
            mDataTable.Columns.Add("AveragePeriod", typeof(float));
            mDataTable.Columns.Add("AverageDuration", typeof(float));
            mDataTable.Columns.Add("InitialAlphaFadeRate", typeof(float));
            foreach (ParticleEmitter emitter in Scenario.CurrentScenario.ParticleEmitters) {
                DataRow row = mDataTable.NewRow();
                row["ParticleFilename"] = emitter.ParticleFilename;
                row["InitialDiameter"] = emitter.InitialDiameter;
                row["FadeRate"] = emitter.FadeRate;
                row["GrowRate"] = emitter.GrowRate;
                row["UseRandomInternalTextures"] = emitter.UseRandomInternalTextures;
                row["EmissionDirection"] = emitter.EmissionDirection.ToString();
                row["Spread"] = emitter.Spread;
                row["EmissionRate"] = emitter.EmissionRate;
                row["EmissionSpeed"] = emitter.EmissionSpeed;
                row["Position"] = emitter.Position.ToString();
                row["PositionVariance"] = emitter.PositionVariance;
                row["AveragePeriod"] = emitter.AveragePeriod;
                row["AverageDuration"] = emitter.AverageDuration;
                row["InitialAlphaFadeRate"] = emitter.InitialAlphaFadeRate;
                mDataTable.Rows.Add(row);
            }
            mGrid.DataSource = mDataTable;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) 
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DropTeamEditor.ParticleEmitterRecord));
			this.recordButtonPanel1 = new DropTeamEditor.RecordButtonPanel();
			this.mGrid = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn6 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn7 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn8 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn9 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn10 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemButtonEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.gridColumn11 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn12 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn13 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn14 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.xtraGridBlending1 = new DevExpress.XtraGrid.Blending.XtraGridBlending();
			((System.ComponentModel.ISupportInitialize)(this.mGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit2)).BeginInit();
			this.SuspendLayout();
			// 
			// recordButtonPanel1
			// 
			this.recordButtonPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.recordButtonPanel1.Location = new System.Drawing.Point(0, 326);
			this.recordButtonPanel1.Name = "recordButtonPanel1";
			this.recordButtonPanel1.Size = new System.Drawing.Size(632, 40);
			this.recordButtonPanel1.TabIndex = 0;
			// 
			// mGrid
			// 
			this.mGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mGrid.BackgroundImage")));
			this.mGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// mGrid.EmbeddedNavigator
			// 
			this.mGrid.EmbeddedNavigator.Name = "";
			this.mGrid.Location = new System.Drawing.Point(0, 0);
			this.mGrid.MainView = this.gridView1;
			this.mGrid.Name = "mGrid";
			this.mGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																										   this.repositoryItemButtonEdit1,
																										   this.repositoryItemButtonEdit2});
			this.mGrid.Size = new System.Drawing.Size(632, 326);
			this.mGrid.TabIndex = 1;
			this.mGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																								 this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.ColumnPanelRowHeight = 35;
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																							 this.gridColumn1,
																							 this.gridColumn2,
																							 this.gridColumn3,
																							 this.gridColumn4,
																							 this.gridColumn5,
																							 this.gridColumn6,
																							 this.gridColumn7,
																							 this.gridColumn8,
																							 this.gridColumn9,
																							 this.gridColumn10,
																							 this.gridColumn11,
																							 this.gridColumn12,
																							 this.gridColumn13,
																							 this.gridColumn14});
			this.gridView1.GridControl = this.mGrid;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsView.ColumnAutoWidth = false;
			this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			// 
			// gridColumn1
			// 
			this.gridColumn1.Caption = "Particle\nFilename";
			this.gridColumn1.ColumnEdit = this.repositoryItemButtonEdit1;
			this.gridColumn1.FieldName = "ParticleFilename";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.Visible = true;
			this.gridColumn1.VisibleIndex = 0;
			this.gridColumn1.Width = 134;
			// 
			// repositoryItemButtonEdit1
			// 
			this.repositoryItemButtonEdit1.AutoHeight = false;
			this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												   new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
			// 
			// gridColumn2
			// 
			this.gridColumn2.Caption = "Initial\nDiameter";
			this.gridColumn2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn2.FieldName = "InitialDiameter";
			this.gridColumn2.Name = "gridColumn2";
			this.gridColumn2.Visible = true;
			this.gridColumn2.VisibleIndex = 2;
			this.gridColumn2.Width = 64;
			// 
			// gridColumn3
			// 
			this.gridColumn3.Caption = "Fade\nRate";
			this.gridColumn3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn3.FieldName = "FadeRate";
			this.gridColumn3.Name = "gridColumn3";
			this.gridColumn3.Visible = true;
			this.gridColumn3.VisibleIndex = 3;
			this.gridColumn3.Width = 48;
			// 
			// gridColumn4
			// 
			this.gridColumn4.Caption = "Grow\nRate";
			this.gridColumn4.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn4.FieldName = "GrowRate";
			this.gridColumn4.Name = "gridColumn4";
			this.gridColumn4.Visible = true;
			this.gridColumn4.VisibleIndex = 4;
			this.gridColumn4.Width = 47;
			// 
			// gridColumn5
			// 
			this.gridColumn5.Caption = "Use Random\nInternal Textures";
			this.gridColumn5.FieldName = "UseRandomInternalTextures";
			this.gridColumn5.Name = "gridColumn5";
			this.gridColumn5.Visible = true;
			this.gridColumn5.VisibleIndex = 5;
			this.gridColumn5.Width = 104;
			// 
			// gridColumn6
			// 
			this.gridColumn6.Caption = "Emission\nDirection";
			this.gridColumn6.FieldName = "EmissionDirection";
			this.gridColumn6.Name = "gridColumn6";
			this.gridColumn6.Visible = true;
			this.gridColumn6.VisibleIndex = 6;
			this.gridColumn6.Width = 63;
			// 
			// gridColumn7
			// 
			this.gridColumn7.Caption = "Spread";
			this.gridColumn7.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn7.FieldName = "Spread";
			this.gridColumn7.Name = "gridColumn7";
			this.gridColumn7.Visible = true;
			this.gridColumn7.VisibleIndex = 7;
			this.gridColumn7.Width = 65;
			// 
			// gridColumn8
			// 
			this.gridColumn8.Caption = "Emission\nRate";
			this.gridColumn8.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn8.FieldName = "EmissionRate";
			this.gridColumn8.Name = "gridColumn8";
			this.gridColumn8.Visible = true;
			this.gridColumn8.VisibleIndex = 8;
			this.gridColumn8.Width = 65;
			// 
			// gridColumn9
			// 
			this.gridColumn9.Caption = "Emission\nSpeed";
			this.gridColumn9.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn9.FieldName = "EmissionSpeed";
			this.gridColumn9.Name = "gridColumn9";
			this.gridColumn9.Visible = true;
			this.gridColumn9.VisibleIndex = 9;
			this.gridColumn9.Width = 66;
			// 
			// gridColumn10
			// 
			this.gridColumn10.Caption = "Position";
			this.gridColumn10.ColumnEdit = this.repositoryItemButtonEdit2;
			this.gridColumn10.FieldName = "Position";
			this.gridColumn10.Name = "gridColumn10";
			this.gridColumn10.Visible = true;
			this.gridColumn10.VisibleIndex = 1;
			this.gridColumn10.Width = 119;
			// 
			// repositoryItemButtonEdit2
			// 
			this.repositoryItemButtonEdit2.AutoHeight = false;
			this.repositoryItemButtonEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												   new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.OK)});
			this.repositoryItemButtonEdit2.Name = "repositoryItemButtonEdit2";
			// 
			// gridColumn11
			// 
			this.gridColumn11.Caption = "Position\nVariance";
			this.gridColumn11.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn11.FieldName = "PositionVariance";
			this.gridColumn11.Name = "gridColumn11";
			this.gridColumn11.Visible = true;
			this.gridColumn11.VisibleIndex = 10;
			this.gridColumn11.Width = 65;
			// 
			// gridColumn12
			// 
			this.gridColumn12.Caption = "Average\nPeriod";
			this.gridColumn12.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn12.FieldName = "AveragePeriod";
			this.gridColumn12.Name = "gridColumn12";
			this.gridColumn12.Visible = true;
			this.gridColumn12.VisibleIndex = 11;
			this.gridColumn12.Width = 72;
			// 
			// gridColumn13
			// 
			this.gridColumn13.Caption = "Average\nDuration";
			this.gridColumn13.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn13.FieldName = "AverageDuration";
			this.gridColumn13.Name = "gridColumn13";
			this.gridColumn13.Visible = true;
			this.gridColumn13.VisibleIndex = 12;
			this.gridColumn13.Width = 73;
			// 
			// gridColumn14
			// 
			this.gridColumn14.Caption = "Initial Alpha\nFade Rate";
			this.gridColumn14.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.gridColumn14.FieldName = "InitialAlphaFadeRate";
			this.gridColumn14.Name = "gridColumn14";
			this.gridColumn14.Visible = true;
			this.gridColumn14.VisibleIndex = 13;
			this.gridColumn14.Width = 89;
			// 
			// xtraGridBlending1
			// 
			this.xtraGridBlending1.GridControl = this.mGrid;
			// 
			// ParticleEmitterRecord
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(632, 366);
			this.ControlBox = false;
			this.Controls.Add(this.mGrid);
			this.Controls.Add(this.recordButtonPanel1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "ParticleEmitterRecord";
			this.Text = "Particle Emitters";
			((System.ComponentModel.ISupportInitialize)(this.mGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit2)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion


        /// <summary>
        /// Opens a file dialog in the install data folder, limited to png, jpg, jpeg, bmp and tga
        /// files. On OK it puts the chosen name into the cell being edited through the view's
        /// EditingValue; cancelling leaves the cell unchanged.
        /// </summary>
        private void HandleEditorButtonClicked(object sender, ButtonPressedEventArgs e) {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.InitialDirectory = DropTeamProcess.Instance.InstallPath + "data";
            dlg.Multiselect = false;
            dlg.Filter = "Image Files|*.png;*.jpg;*.jpeg;*.bmp;*.tga";
            if (dlg.ShowDialog(this) == DialogResult.OK) {
                GridView view = (GridView)mGrid.MainView;
                string filename = dlg.FileName;
                // Only the file name is kept: "..\\data\\smoke.png" or "../data/smoke.png" becomes
                // "smoke.png". A file picked outside the data folder loses its directory.
                int lastSlash = filename.LastIndexOfAny(new char[] {'\\', '/'});
                // A path with no separator is kept whole.
                if (lastSlash >= 0) filename = filename.Substring(lastSlash+1);
                view.EditingValue = filename;
            }
        }

        /// <summary>
        /// Asks DropTeamProcess to pick a location and does nothing if it returns null. Otherwise
        /// it stores the returned text both as the editor's value and directly in the focused
        /// column of the focused row's DataRow, so the table holds it without waiting for the
        /// editor to post. When the focused row has no DataRow, nothing is changed.
        /// </summary>
        private void HandlePositionButtonClicked(object sender, ButtonPressedEventArgs e) {
            string location = DropTeamProcess.Instance.PickLocation("Click Particle Emitter Location");
            if (location != null) {
                GridView view = (GridView)mGrid.MainView;
                DataRow row = view.GetDataRow(view.FocusedRowHandle);
                if (row != null) {
                    view.EditingValue = location;
                    row[view.FocusedColumn.FieldName] = location;
                }
            }
        }

        /// <summary>
        /// Replaces the scenario's emitter list with new ParticleEmitter objects built from the
        /// table rows in their current order; the objects that were in the list before are dropped,
        /// not updated. Each cell goes through a ConvertDB helper that turns the row's object
        /// value, which is string text for the Vec3 columns, into the property's type. Returns true
        /// whenever it runs to the end.
        /// </summary>
        public bool Save() {
            Scenario.CurrentScenario.ParticleEmitters.Clear();
            foreach (DataRow row in mDataTable.Rows) {
                ParticleEmitter emitter = new ParticleEmitter();
                emitter.ParticleFilename = ConvertDBString(row["ParticleFilename"]);
                emitter.InitialDiameter = ConvertDBFloat(row["InitialDiameter"]);
                emitter.FadeRate = ConvertDBFloat(row["FadeRate"]);
                emitter.GrowRate = ConvertDBFloat(row["GrowRate"]);
                emitter.UseRandomInternalTextures = ConvertDBBool(row["UseRandomInternalTextures"]);
                emitter.EmissionDirection = ConvertDBVec3(row["EmissionDirection"]);
                emitter.Spread = ConvertDBFloat(row["Spread"]);
                emitter.EmissionRate = ConvertDBFloat(row["EmissionRate"]);
                emitter.EmissionSpeed = ConvertDBFloat(row["EmissionSpeed"]);
                emitter.Position = ConvertDBVec3(row["Position"]);
                emitter.PositionVariance = ConvertDBFloat(row["PositionVariance"]);
                emitter.AveragePeriod = ConvertDBFloat(row["AveragePeriod"]);
                emitter.AverageDuration = ConvertDBFloat(row["AverageDuration"]);
                emitter.InitialAlphaFadeRate = ConvertDBFloat(row["InitialAlphaFadeRate"]);
                Scenario.CurrentScenario.ParticleEmitters.Add(emitter);
            }
            return true;
        }

        /// <summary>
        /// These four wrappers forward to the PersistentObject converters of the same name.
        /// </summary>
        private static string ConvertDBString(object value) {
            return PersistentObject.ConvertDBString(value);
        }

        private static float ConvertDBFloat(object value) {
            return PersistentObject.ConvertDBFloat(value);
        }

        private static bool ConvertDBBool(object value) {
            return PersistentObject.ConvertDBBool(value);
        }

        private static Vec3 ConvertDBVec3(object value) {
            return PersistentObject.ConvertDBVec3(value);
        }

        /// <summary>
        /// Required by IRecordForm; here it does nothing, so the table keeps its current rows.
        /// </summary>
        public void HandleReload() {
        }
    }
}
