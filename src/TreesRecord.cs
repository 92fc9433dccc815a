/*
 * Edits the current scenario's tree groups in a master-detail grid. The constructor copies
 * Scenario.CurrentScenario.Trees into three DataTables: one row per group with a generated ID,
 * plus location rows and type rows that point back to it through TreesID. The grid shows each
 * group with two detail views joined by DataRelations. The InitNewRow handlers keep new rows
 * linked by handing out fresh IDs and by copying the parent ID into new detail rows. Save discards
 * the scenario's list and rebuilds it from the tables, so edits reach the scenario only when Save
 * runs.
 */
namespace DropTeamEditor
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.Container;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Repository;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;

    public class TreesRecord : DevExpress.XtraEditors.XtraForm, IRecordForm
    {
        private RecordButtonPanel recordButtonPanel1;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
        private DataTable mTreesTable;
        private DataTable mLocationsTable;
        private DataTable mTypesTable;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Generated group IDs exist only inside this form. The constructor and
        /// HandleInitNewTreesRow both take and increment this counter, so IDs only grow and a row
        /// added in the grid never reuses a loaded or deleted ID.
        /// </summary>
        private int mNextTreesID = 1;

        public TreesRecord()
        {
            this.InitializeComponent();

            this.repositoryItemButtonEdit1.ButtonClick += new ButtonPressedEventHandler(HandleLocationButtonClicked);
            
            // The lookup shows Filename and Name columns, but ValueMember is Filename, so a type
            // cell stores only the file name string.
            this.repositoryItemLookUpEdit1.DataSource = PhysicalObject.GetPhysicalObjectFiles();
            
            Hashtable mapping = new Hashtable();
            // The mapping is keyed by each view's Name as set in InitializeComponent and is stored
            // on the grid control's Tag, so renaming a view changes its key.
            mapping[this.gridView1.Name] = typeof(Trees);
            mapping[this.gridView2.Name] = typeof(Vec3);
            this.gridView1.GridControl.Tag = mapping;
            this.gridView1.ValidatingEditor += new BaseContainerValidateEditorEventHandler(MainForm.Instance.HandleValidatingEditor);
            this.gridView2.ValidatingEditor += new BaseContainerValidateEditorEventHandler(MainForm.Instance.HandleValidatingEditor);

            this.mTreesTable = new DataTable( "Trees");
            this.mTreesTable.Columns.Add("ID", typeof(int));
            this.mTreesTable.Columns.Add("UseDetailTextures", typeof(bool));

            this.mLocationsTable = new DataTable("Locations");
            this.mLocationsTable.Columns.Add("TreesID", typeof(int));
            this.mLocationsTable.Columns.Add("Location", typeof(String));
            
            this.mTypesTable = new DataTable("Types");
            this.mTypesTable.Columns.Add("TreesID", typeof(int));
            this.mTypesTable.Columns.Add("Filename", typeof(String));
            
            // IDs are numbered from 1 in scenario order: three groups get IDs 1, 2 and 3, which
            // leaves mNextTreesID at 4 for the first group added in the grid.
            foreach(Trees trees in Scenario.CurrentScenario.Trees)
            {
                DataRow treesRow = this.mTreesTable.NewRow();
                treesRow["ID"] = this.mNextTreesID++;
                treesRow["UseDetailTextures"] = trees.UseDetailTexture;
                
                foreach(Vec3 location in trees.GroveLocations)
                {
                    DataRow locationRow = this.mLocationsTable.NewRow();
                    locationRow["TreesID"] = treesRow["ID"];
                    // Locations are held as text in the grid and are converted back to Vec3 values
                    // in Save.
                    locationRow["Location"] = location.ToString();
                    this.mLocationsTable.Rows.Add(locationRow);
                }

                foreach(string type in trees.TreeTypes)
                {
                    DataRow typeRow = this.mTypesTable.NewRow();
                    typeRow["TreesID"] = treesRow["ID"];
                    typeRow["Filename"] = type;
                    this.mTypesTable.Rows.Add(typeRow);
                }
 
                // Child rows can be added before their parent row because no relation or
                // constraint exists yet while the tables are being filled.
                this.mTreesTable.Rows.Add(treesRow);
            }

            DataSet dataSet = new DataSet();
            dataSet.Tables.Add( this.mTreesTable );
            dataSet.Tables.Add( this.mLocationsTable );
            dataSet.Tables.Add( this.mTypesTable );

            // These relation names must equal the RelationName of the grid level nodes,
            // "GroveLocations" and "TreeTypes". Renaming either side leaves that detail view
            // without data. A relation can only be made once its tables are in the DataSet.
            DataRelation locationsRelation = new DataRelation( "GroveLocations", this.mTreesTable.Columns[ "ID"], this.mLocationsTable.Columns[ "TreesID"]);
            DataRelation typesRelation = new DataRelation( "TreeTypes", this.mTreesTable.Columns[ "ID"], this.mTypesTable.Columns[ "TreesID"]);
            dataSet.Relations.Add( locationsRelation );
            dataSet.Relations.Add( typesRelation );
            this.gridControl1.DataSource = dataSet;
            // DataMember selects the Trees table as the master level that gridView1 shows.
            this.gridControl1.DataMember = "Trees";
        }

        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose( disposing );
        }
        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
			DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
			DevExpress.XtraGrid.GridLevelNode gridLevelNode2 = new DevExpress.XtraGrid.GridLevelNode();
			this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.gridControl1 = new DevExpress.XtraGrid.GridControl();
			this.gridView3 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.recordButtonPanel1 = new DropTeamEditor.RecordButtonPanel();
			((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// gridView2
			// 
			this.gridView2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumn2});
			this.gridView2.GridControl = this.gridControl1;
			this.gridView2.Name = "gridView2";
			this.gridView2.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			this.gridView2.ViewCaption = "Grove Locations";
			this.gridView2.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.HandleInitNewLocationRow);
			// 
			// gridColumn2
			// 
			this.gridColumn2.Caption = "Location";
			this.gridColumn2.ColumnEdit = this.repositoryItemButtonEdit1;
			this.gridColumn2.FieldName = "Location";
			this.gridColumn2.Name = "gridColumn2";
			this.gridColumn2.Visible = true;
			this.gridColumn2.VisibleIndex = 0;
			// 
			// repositoryItemButtonEdit1
			// 
			this.repositoryItemButtonEdit1.AutoHeight = false;
			this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Plus)});
			this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
			// 
			// gridControl1
			// 
			this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// gridControl1.EmbeddedNavigator
			// 
			this.gridControl1.EmbeddedNavigator.Name = "";
			gridLevelNode1.LevelTemplate = this.gridView2;
			gridLevelNode1.RelationName = "GroveLocations";
			gridLevelNode2.LevelTemplate = this.gridView3;
			gridLevelNode2.RelationName = "TreeTypes";
			this.gridControl1.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
			gridLevelNode1,
			gridLevelNode2});
			this.gridControl1.Location = new System.Drawing.Point(0, 0);
			this.gridControl1.MainView = this.gridView1;
			this.gridControl1.Name = "gridControl1";
			this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemButtonEdit1,
			this.repositoryItemLookUpEdit1});
			this.gridControl1.Size = new System.Drawing.Size(440, 226);
			this.gridControl1.TabIndex = 1;
			this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.gridView3,
			this.gridView1,
			this.gridView2});
			// 
			// gridView3
			// 
			this.gridView3.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumn3});
			this.gridView3.GridControl = this.gridControl1;
			this.gridView3.Name = "gridView3";
			this.gridView3.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			this.gridView3.ViewCaption = "Tree Types";
			this.gridView3.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.HandleInitNewTypeRow);
			// 
			// gridColumn3
			// 
			this.gridColumn3.Caption = "Object Filename";
			this.gridColumn3.ColumnEdit = this.repositoryItemLookUpEdit1;
			this.gridColumn3.FieldName = "Filename";
			this.gridColumn3.Name = "gridColumn3";
			this.gridColumn3.Visible = true;
			this.gridColumn3.VisibleIndex = 0;
			// 
			// repositoryItemLookUpEdit1
			// 
			this.repositoryItemLookUpEdit1.AutoHeight = false;
			this.repositoryItemLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemLookUpEdit1.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
			new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Filename", "", 200, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None),
			new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "", 100, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Default, DevExpress.Data.ColumnSortOrder.None)});
			this.repositoryItemLookUpEdit1.DisplayMember = "Filename";
			this.repositoryItemLookUpEdit1.Name = "repositoryItemLookUpEdit1";
			this.repositoryItemLookUpEdit1.NullText = "";
			this.repositoryItemLookUpEdit1.PopupWidth = 350;
			this.repositoryItemLookUpEdit1.ValueMember = "Filename";
			// 
			// gridView1
			// 
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
			this.gridColumn1});
			this.gridView1.GridControl = this.gridControl1;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsDetail.AllowExpandEmptyDetails = true;
			this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			this.gridView1.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.HandleInitNewTreesRow);
			// 
			// gridColumn1
			// 
			this.gridColumn1.Caption = "Use Detail Textures";
			this.gridColumn1.FieldName = "UseDetailTextures";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.Visible = true;
			this.gridColumn1.VisibleIndex = 0;
			// 
			// recordButtonPanel1
			// 
			this.recordButtonPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.recordButtonPanel1.Location = new System.Drawing.Point(0, 226);
			this.recordButtonPanel1.Name = "recordButtonPanel1";
			this.recordButtonPanel1.Size = new System.Drawing.Size(440, 40);
			this.recordButtonPanel1.TabIndex = 0;
			// 
			// TreesRecord
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(440, 266);
			this.ControlBox = false;
			this.Controls.Add(this.gridControl1);
			this.Controls.Add(this.recordButtonPanel1);
			this.Name = "TreesRecord";
			this.Text = "Trees";
			((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			this.ResumeLayout(false);

			#endregion
		}

        private void HandleLocationButtonClicked(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // A null result leaves the cell unchanged.
            String location = DropTeamProcess.Instance.PickLocation("Click Location");
            if(location != null)
            {
				// The button belongs to the location editor in the detail view, so the focused
				// view is that detail view. Setting EditingValue puts the picked text into the
				// open editor rather than writing it straight into the DataRow.
				DevExpress.XtraGrid.Views.Grid.GridView gridView = this.gridControl1.FocusedView as DevExpress.XtraGrid.Views.Grid.GridView;
				if(gridView != null)
				{
					gridView.EditingValue = location;
				}
            }
        }

        private void HandleInitNewTreesRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
        {
            GridView view = sender as GridView;
            if( view != null)
            {
                DataRow templateRow = view.GetDataRow(e.RowHandle);
                // The new group gets its ID before any of its detail views can be opened, and
                // detail rows created later copy this value.
                templateRow[ "ID" ] = this.mNextTreesID++;
            }
        }

        private void HandleInitNewLocationRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
        {
            GridView view = sender as GridView;
            if(view != null)
            {
                // For a detail view, ParentView is the master view and SourceRowHandle is the
                // master row that this detail belongs to.
                GridView parentView = (GridView)view.ParentView;
                DataRow parentRow = parentView.GetDataRow(view.SourceRowHandle);

                DataRow templateRow = view.GetDataRow(e.RowHandle);
                // Without this step the new row's TreesID would stay null, so the row would not
                // appear under its group and Save would match it to no group.
                templateRow[ "TreesID" ] = parentRow[ "ID" ];
            }
        }
        private void HandleInitNewTypeRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
        {
            GridView view = sender as GridView;
            if(view != null)
            {
                GridView parentView = (GridView)view.ParentView;
                DataRow parentRow = parentView.GetDataRow(view.SourceRowHandle);
                DataRow templateRow = view.GetDataRow(e.RowHandle);
                // This links new tree type rows to their group in the same way
                // HandleInitNewLocationRow links location rows.
                templateRow[ "TreesID" ] = parentRow[ "ID" ];
            }
        }
        public bool Save()
        {
            // The list is cleared before it is rebuilt, so groups and rows removed from the tables
            // also disappear from the scenario.
            Scenario.CurrentScenario.Trees.Clear();
            foreach(DataRow treesRow in this.mTreesTable.Rows)
            {
                Trees trees = new Trees();
                trees.UseDetailTexture = PersistentObject.ConvertDBBool(treesRow[ "UseDetailTextures" ]);
                
                // Each group scans every type row and every location row and keeps those whose
                // TreesID equals its ID. Equals compares the boxed ints by value, and a row with a
                // null TreesID matches no group.
                foreach(DataRow typeRow in this.mTypesTable.Rows)
                {
                    if(typeRow[ "TreesID" ].Equals(treesRow[ "ID" ]))
                    {
                        trees.TreeTypes.Add(PersistentObject.ConvertDBString(typeRow[ "Filename" ]));
                    }
                }
                foreach(DataRow locationRow in this.mLocationsTable.Rows)
                {
                    if(locationRow[ "TreesID" ].Equals(treesRow[ "ID" ]))
                    {
                        trees.GroveLocations.Add(PersistentObject.ConvertDBVec3(locationRow[ "Location" ]));
                    }
                }
                Scenario.CurrentScenario.Trees.Add(trees);
            }

            // Returns true unconditionally; nothing in this method reports a failure.
            return true;
        }

        public void HandleReload()
        {
        }
    }
}
