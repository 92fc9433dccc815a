/*
 * Shows the current scenario's physical objects in an editable grid backed by a DataTable, and
 * keeps a running game in step with location edits as they happen. LoadData copies the scenario
 * list into rows and Save rebuilds the list from them, so the scenario itself only changes on
 * Save. A typed or picked location goes through PositionObject. For a new row, PositionObject
 * creates the object in the game; otherwise it moves the object from the position stored for that
 * row in mOriginalPositions. The Delete key removes the selected rows and, while the game runs,
 * deletes their objects from the game.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Blending;
using System.Data;

namespace DropTeamEditor
{
	public class PhysicalObjectsRecord : DevExpress.XtraEditors.XtraForm, IRecordForm
	{
		RecordButtonPanel recordButtonPanel1;
		private DevExpress.XtraGrid.GridControl mGrid;
		private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
		private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
		private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
		private DevExpress.XtraGrid.Blending.XtraGridBlending xtraGridBlending1;
		private System.Data.DataTable mDataTable;
		private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// For each DataRow, holds the location string the game last received for its object, or
		/// the loaded location. PositionObject moves the object from this value and then stores the
		/// new one here.
		/// </summary>
		private Hashtable mOriginalPositions = new Hashtable();

		/// <summary>
		/// Maps each loaded DataRow to its object's filename and location in the scenario, so that
		/// a reload can carry over the location the game last received for that object.
		/// </summary>
		private Hashtable mLoadedPositions = new Hashtable();

		public PhysicalObjectsRecord()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			mGrid.Tag = typeof(PhysicalObject);

			gridView1.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(MainForm.Instance.HandleValidatingEditor);
			
			// Because the lookup's value member is Filename, a Filename cell stores the chosen
			// filename string itself.
			repositoryItemLookUpEdit1.DataSource = PhysicalObject.GetPhysicalObjectFiles();

			MainForm.Instance.SetBackground( this );

			repositoryItemButtonEdit1.ButtonClick += new ButtonPressedEventHandler(HandlePositionButtonClicked);

			// Build data table.
			mDataTable = new DataTable();
			mDataTable.Columns.Add( "Filename", typeof( string ) );
			mDataTable.Columns.Add( "Location", typeof( string ) );
			mDataTable.Columns.Add( "PlaceOnGround", typeof( bool ) );
			// Facing is kept as text and turned back into a Vec3 only on Save.
			mDataTable.Columns.Add( "Facing", typeof( string ) );
			mDataTable.Columns.Add( "Facility", typeof( int ) );
			// IsNew has no grid column. It is false for every loaded row, and true for a row added
			// through the grid until its first location creates the object.
			mDataTable.Columns.Add( "IsNew", typeof( bool ) );
			mGrid.DataSource = mDataTable;
		
			LoadData();

			MainForm.RegisterRecordForm( this );
		}

		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed (e);
			MainForm.UnregisterRecordForm( this );
		}

		private void LoadData()
		{
			// The game keeps the objects where it last put them, also when the edits are dropped.
			Hashtable gamePositions = new Hashtable();
			foreach ( DataRow row in mLoadedPositions.Keys )
				gamePositions[ mLoadedPositions[ row ] ] = mOriginalPositions[ row ];

			// All are cleared together, so no row from an earlier load stays as a key.
			mDataTable.Rows.Clear();
			mOriginalPositions.Clear();
			mLoadedPositions.Clear();

			foreach ( PhysicalObject physicalObject in Scenario.CurrentScenario.PhysicalObjects )
			{
				DataRow row = mDataTable.NewRow();
				row["Filename"] = physicalObject.Filename;
				row["Location"] = physicalObject.Location;
				row["PlaceOnGround"] = physicalObject.PlaceOnGround;
				row["Facing"] = physicalObject.Facing.ToString();
				row["Facility"] = physicalObject.Facility;
				row["IsNew"] = false;
				// Two objects with the same filename and location share this key, and on reload
				// both take the position stored last under it.
				string loaded = physicalObject.Filename + "\t" + physicalObject.Location;
				mLoadedPositions[row] = loaded;
				// Worked case: an object loaded at L and since moved in the game to M keeps M here
				// after a reload, so its next move starts from where the game holds it. An object
				// not seen before starts from its scenario location.
				mOriginalPositions[row] = gamePositions.Contains( loaded ) ? gamePositions[ loaded ] : physicalObject.Location.ToString();

				mDataTable.Rows.Add( row );
			}
			mGrid.RefreshDataSource();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PhysicalObjectsRecord));
			this.recordButtonPanel1 = new DropTeamEditor.RecordButtonPanel();
			this.mGrid = new DevExpress.XtraGrid.GridControl();
			this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
			this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.repositoryItemButtonEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
			this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
			this.xtraGridBlending1 = new DevExpress.XtraGrid.Blending.XtraGridBlending();
			((System.ComponentModel.ISupportInitialize)(this.mGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// recordButtonPanel1
			// 
			this.recordButtonPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.recordButtonPanel1.Location = new System.Drawing.Point(0, 390);
			this.recordButtonPanel1.Name = "recordButtonPanel1";
			this.recordButtonPanel1.Size = new System.Drawing.Size(632, 40);
			this.recordButtonPanel1.TabIndex = 0;
			// 
			// mGrid
			// 
			this.mGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("mGrid.BackgroundImage")));
			this.mGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mGrid.EmbeddedNavigator.Name = "";
			this.mGrid.Location = new System.Drawing.Point(0, 0);
			this.mGrid.MainView = this.gridView1;
			this.mGrid.Name = "mGrid";
			this.mGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
																										   this.repositoryItemButtonEdit1,
																										   this.repositoryItemLookUpEdit1});
			this.mGrid.Size = new System.Drawing.Size(632, 390);
			this.mGrid.TabIndex = 1;
			this.mGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
																								 this.gridView1});
			// 
			// gridView1
			// 
			this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
																							 this.gridColumn1,
																							 this.gridColumn2,
																							 this.gridColumn3,
																							 this.gridColumn4,
																							 this.gridColumn5});
			this.gridView1.GridControl = this.mGrid;
			this.gridView1.Name = "gridView1";
			this.gridView1.OptionsView.ColumnAutoWidth = false;
			this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			this.gridView1.InitNewRow += new DevExpress.XtraGrid.Views.Grid.InitNewRowEventHandler(this.HandleInitNewRow);
			this.gridView1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.HandleGridKeyUp);
			this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.HandleCellValueChanged);
			// 
			// gridColumn1
			// 
			this.gridColumn1.Caption = "Filename";
			this.gridColumn1.ColumnEdit = this.repositoryItemLookUpEdit1;
			this.gridColumn1.FieldName = "Filename";
			this.gridColumn1.Name = "gridColumn1";
			this.gridColumn1.Visible = true;
			this.gridColumn1.VisibleIndex = 0;
			this.gridColumn1.Width = 185;
			// 
			// repositoryItemLookUpEdit1
			// 
			this.repositoryItemLookUpEdit1.AutoHeight = false;
			this.repositoryItemLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												   new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.repositoryItemLookUpEdit1.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
																													   new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Filename", "Filename", 200),
																													   new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", "Name", 75)});
			this.repositoryItemLookUpEdit1.DisplayMember = "Filename";
			this.repositoryItemLookUpEdit1.Name = "repositoryItemLookUpEdit1";
			this.repositoryItemLookUpEdit1.NullText = "";
			this.repositoryItemLookUpEdit1.PopupWidth = 350;
			this.repositoryItemLookUpEdit1.ValueMember = "Filename";
			// 
			// gridColumn2
			// 
			this.gridColumn2.Caption = "Location";
			this.gridColumn2.ColumnEdit = this.repositoryItemButtonEdit1;
			this.gridColumn2.FieldName = "Location";
			this.gridColumn2.Name = "gridColumn2";
			this.gridColumn2.Visible = true;
			this.gridColumn2.VisibleIndex = 1;
			this.gridColumn2.Width = 143;
			// 
			// repositoryItemButtonEdit1
			// 
			this.repositoryItemButtonEdit1.AutoHeight = false;
			this.repositoryItemButtonEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																												   new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis)});
			this.repositoryItemButtonEdit1.Name = "repositoryItemButtonEdit1";
			// 
			// gridColumn3
			// 
			this.gridColumn3.Caption = "Place on Ground";
			this.gridColumn3.FieldName = "PlaceOnGround";
			this.gridColumn3.Name = "gridColumn3";
			this.gridColumn3.Visible = true;
			this.gridColumn3.VisibleIndex = 2;
			this.gridColumn3.Width = 105;
			// 
			// gridColumn4
			// 
			this.gridColumn4.Caption = "Facing";
			this.gridColumn4.FieldName = "Facing";
			this.gridColumn4.Name = "gridColumn4";
			this.gridColumn4.Visible = true;
			this.gridColumn4.VisibleIndex = 3;
			this.gridColumn4.Width = 108;
			// 
			// gridColumn5
			// 
			this.gridColumn5.Caption = "Facility Group";
			this.gridColumn5.FieldName = "Facility";
			this.gridColumn5.Name = "gridColumn5";
			this.gridColumn5.Visible = true;
			this.gridColumn5.VisibleIndex = 4;
			// 
			// xtraGridBlending1
			// 
			this.xtraGridBlending1.GridControl = this.mGrid;
			// 
			// PhysicalObjectsRecord
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.ClientSize = new System.Drawing.Size(632, 430);
			this.ControlBox = false;
			this.Controls.Add(this.mGrid);
			this.Controls.Add(this.recordButtonPanel1);
			this.Name = "PhysicalObjectsRecord";
			this.Text = "Physical Objects";
			((System.ComponentModel.ISupportInitialize)(this.mGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void HandlePositionButtonClicked( object sender, ButtonPressedEventArgs e )
		{    
			GridView view = mGrid.MainView as GridView;
			if ( view != null )
			{
				DataRow row = view.GetDataRow( view.FocusedRowHandle );     
				if ( row != null )
				{
					string newPosition = DropTeamProcess.Instance.PickLocation( "Click location for " + row["Filename"] );
					if ( newPosition != null )
					{
						// The open editor and the row both take the picked value, and the game is
						// told directly through PositionObject. A null pick changes nothing.
						view.EditingValue = newPosition;
						row[ view.FocusedColumn.FieldName ] = newPosition;
						PositionObject( row, newPosition );
					}
				}
			}
		}

		/// <summary>
		/// Replaces the scenario's whole list with one object per row, in row order, including rows
		/// whose location was never set, and always returns true.
		/// </summary>
		public bool Save()
		{
			Scenario.CurrentScenario.PhysicalObjects.Clear();

			foreach ( DataRow row in mDataTable.Rows )
			{
				PhysicalObject physicalObject = new PhysicalObject();

				physicalObject.Filename = PersistentObject.ConvertDBString( row["Filename"] );
				physicalObject.Location = PersistentObject.ConvertDBVec3( row["Location"] );
				physicalObject.PlaceOnGround = PersistentObject.ConvertDBBool( row["PlaceOnGround"] );
				physicalObject.Facing = PersistentObject.ConvertDBVec3( row["Facing"] );
				physicalObject.Facility = PersistentObject.ConvertDBInt( row["Facility"] );

				Scenario.CurrentScenario.PhysicalObjects.Add( physicalObject );
			}

			return true;
		}

		/// <summary>
		/// A new row's first location creates the object and clears IsNew, so later edits move it
		/// instead. Otherwise the object moves from its stored position. Either way the new value
		/// is stored, so moves chain: L to M, then M to N.
		/// </summary>
		private void PositionObject( DataRow row, string newValue )
		{
			if ( PersistentObject.ConvertDBBool( row["IsNew"] ) )
			{
				DropTeamProcess.Instance.CreateObject( PersistentObject.ConvertDBString( row["Filename"] ), newValue );
				mOriginalPositions[row] = newValue;
				row["IsNew"] = false;
			}
			else
			{
				DropTeamProcess.Instance.PositionObject( (string)row["Filename"], (string)mOriginalPositions[ row ], newValue );
				mOriginalPositions[row] = newValue;
			}
		}

		/// <summary>
		/// Only Location edits reach the game; edits to other columns change just the row until
		/// Save.
		/// </summary>
		private void HandleCellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			GridView view = sender as GridView;
			DataRow row = view.GetDataRow( e.RowHandle );
			if ( row != null && e.Column.FieldName == "Location" )
				PositionObject( row, (string)e.Value );
		}

		private void HandleInitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
		{
			GridView view = sender as GridView;
			DataRow row = view.GetDataRow( e.RowHandle );
			if ( row != null )
				row["IsNew"] = true;
		}

		/// <summary>
		/// Drops unsaved grid edits, while LoadData carries over the positions the game has already
		/// received.
		/// </summary>
		public void HandleReload()
		{
			LoadData();
		}

		private void HandleGridKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if ( e.KeyCode == Keys.Delete && mGrid.FocusedView == mGrid.MainView )
			{
				int[] rows = ((GridView)mGrid.MainView).GetSelectedRows();
				// From the last row up, so that each deletion leaves the handles still to come in place.
				Array.Sort( rows );
				Array.Reverse( rows );

				mGrid.BeginUpdate();
				foreach ( int row in rows )
				{
					// Without a running game, rows leave the grid only. Otherwise the game deletes
					// the object named by the row's filename and its current Location text.
					if ( DropTeamProcess.Instance.IsRunning )
					{
						DataRow dataRow = ((GridView)mGrid.MainView).GetDataRow( row );
						if ( dataRow != null )
							DropTeamProcess.Instance.DeletePhysicalObject( PersistentObject.ConvertDBString( dataRow["Filename"] ), PersistentObject.ConvertDBString( dataRow["Location"] ) );
					}
					((GridView)mGrid.MainView).DeleteRow( row );
				}
				mGrid.EndUpdate();
				// Handled keeps the Delete key from being processed further.
				e.Handled = true;
			}
		}
	}
}
