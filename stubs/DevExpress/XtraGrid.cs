// Stand-in for the DevExpress grid, which no package registry serves. A GridControl shows its
// views in plain DataGridViews that the views fill from DataViews: the main view the rows of
// DataSource and DataMember, and each level of LevelTree, under its caption, the child rows of
// the main view's focused row.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
	public class GridLevelNode
	{
		public BaseView LevelTemplate { get; set; }

		public string RelationName { get; set; }
	}

	public class GridLevelTree
	{
		private List<GridLevelNode> mNodes = new List<GridLevelNode>();

		public List<GridLevelNode> Nodes
		{
			get { return mNodes; }
		}
	}

	public class ControlNavigator
	{
		public string Name { get; set; }
	}

	public class GridControl : Panel, ISupportInitialize
	{
		private object mDataSource;
		private string mDataMember = "";
		private List<BaseView> mViewCollection = new List<BaseView>();
		private List<RepositoryItem> mRepositoryItems = new List<RepositoryItem>();
		private GridLevelTree mLevelTree = new GridLevelTree();
		private ControlNavigator mEmbeddedNavigator = new ControlNavigator();
		private int mUpdateCount;

		public BaseView MainView { get; set; }

		public List<BaseView> ViewCollection
		{
			get { return mViewCollection; }
		}

		public List<RepositoryItem> RepositoryItems
		{
			get { return mRepositoryItems; }
		}

		public GridLevelTree LevelTree
		{
			get { return mLevelTree; }
		}

		public ControlNavigator EmbeddedNavigator
		{
			get { return mEmbeddedNavigator; }
		}

		public object DataSource
		{
			get { return mDataSource; }
			set
			{
				mDataSource = value;
				Bind();
			}
		}

		public string DataMember
		{
			get { return mDataMember; }
			set
			{
				mDataMember = value;
				Bind();
			}
		}

		/// <summary>
		/// The view whose grid has the keyboard focus, else the main view.
		/// </summary>
		public BaseView FocusedView
		{
			get
			{
				foreach(BaseView view in mViewCollection)
				{
					if(((GridView)view).Grid.ContainsFocus)
						return view;
				}
				return MainView;
			}
		}

		internal bool IsUpdating
		{
			get { return mUpdateCount > 0; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public void BeginUpdate()
		{
			mUpdateCount++;
		}

		/// <summary>
		/// Rows deleted since BeginUpdate go now, so the row handles stay valid until then.
		/// </summary>
		public void EndUpdate()
		{
			mUpdateCount--;
			if(mUpdateCount == 0)
			{
				foreach(BaseView view in mViewCollection)
					((GridView)view).RemoveDeletedRows();
			}
		}

		public void RefreshDataSource()
		{
			((GridView)MainView).Fill();
		}

		/// <summary>
		/// Lays out the main view over the rows of DataSource (a DataTable, or a DataSet and
		/// DataMember), and under it one column a level with the level's caption.
		/// </summary>
		private void Bind()
		{
			DataTable table = mDataSource as DataTable;
			if(mDataSource is DataSet)
				table = ((DataSet)mDataSource).Tables[mDataMember];
			if(table == null || MainView == null)
				return;

			Controls.Clear();
			GridView mainView = (GridView)MainView;
			mainView.Bind(table, null);
			mainView.Grid.Dock = DockStyle.Fill;
			Control content = mainView.Grid;
			if(mLevelTree.Nodes.Count > 0)
			{
				TableLayoutPanel layout = new TableLayoutPanel();
				layout.Dock = DockStyle.Fill;
				layout.ColumnCount = mLevelTree.Nodes.Count;
				layout.RowCount = 2;
				layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
				layout.RowStyles.Add(new RowStyle(SizeType.Percent, 50));
				layout.Controls.Add(mainView.Grid, 0, 0);
				layout.SetColumnSpan(mainView.Grid, mLevelTree.Nodes.Count);
				for(int i = 0; i < mLevelTree.Nodes.Count; i++)
				{
					GridLevelNode node = mLevelTree.Nodes[i];
					GridView detailView = (GridView)node.LevelTemplate;
					layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / mLevelTree.Nodes.Count));
					detailView.Bind(table.ChildRelations[node.RelationName].ChildTable, mainView);

					Panel panel = new Panel();
					panel.Dock = DockStyle.Fill;
					detailView.Grid.Dock = DockStyle.Fill;
					panel.Controls.Add(detailView.Grid);
					Label caption = new Label();
					caption.Text = detailView.ViewCaption;
					caption.Dock = DockStyle.Top;
					caption.Height = 16;
					panel.Controls.Add(caption);
					layout.Controls.Add(panel, i, 1);
				}
				content = layout;
			}
			Controls.Add(content);
			mainView.Show(table.DefaultView);
		}
	}
}

namespace DevExpress.XtraGrid.Blending
{
	public class XtraGridBlending : Component
	{
		public GridControl GridControl { get; set; }
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public class GridColumn
	{
		private FormatInfo mDisplayFormat = new FormatInfo();
		private int mWidth = 75;

		public string Caption { get; set; }

		public string FieldName { get; set; }

		public string Name { get; set; }

		public bool Visible { get; set; }

		public int VisibleIndex { get; set; }

		public int Width
		{
			get { return mWidth; }
			set { mWidth = value; }
		}

		public RepositoryItem ColumnEdit { get; set; }

		public FormatInfo DisplayFormat
		{
			get { return mDisplayFormat; }
		}
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public class BaseView : Component
	{
	}

	public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

	public class CellValueChangedEventArgs : EventArgs
	{
		private int mRowHandle;
		private GridColumn mColumn;
		private object mValue;

		public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
		{
			mRowHandle = rowHandle;
			mColumn = column;
			mValue = value;
		}

		public int RowHandle
		{
			get { return mRowHandle; }
		}

		public GridColumn Column
		{
			get { return mColumn; }
		}

		public object Value
		{
			get { return mValue; }
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public enum NewItemRowPosition { None, Bottom }

	public class GridOptionsView
	{
		private bool mColumnAutoWidth = true;

		public NewItemRowPosition NewItemRowPosition { get; set; }

		public bool ShowGroupPanel { get; set; }

		public bool ColumnAutoWidth
		{
			get { return mColumnAutoWidth; }
			set { mColumnAutoWidth = value; }
		}
	}

	public class GridOptionsDetail
	{
		public bool AllowExpandEmptyDetails { get; set; }
	}

	public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);

	public class InitNewRowEventArgs : EventArgs
	{
		private int mRowHandle;

		public InitNewRowEventArgs(int rowHandle)
		{
			mRowHandle = rowHandle;
		}

		public int RowHandle
		{
			get { return mRowHandle; }
		}
	}

	/// <summary>
	/// A view of the rows of a DataView in a DataGridView that the view fills itself. A row handle
	/// is the row's index in the grid. The new-item row at the bottom has no row behind it until a
	/// value is committed there; then a DataRow is added, InitNewRow is raised, and the value goes
	/// into it. Each committed cell goes straight into its DataRow.
	/// </summary>
	public class GridView : BaseView, ISupportInitialize
	{
		private DataGridView mGrid = new DataGridView();
		private DataView mView;
		private List<GridColumn> mColumns = new List<GridColumn>();
		private GridOptionsView mOptionsView = new GridOptionsView();
		private GridOptionsDetail mOptionsDetail = new GridOptionsDetail();
		private GridView mParentView;
		private ArrayList mDeletedRows = new ArrayList();
		/// <summary>
		/// True while the view writes the grid or the rows itself, so that it does not take its
		/// own changes for the user's.
		/// </summary>
		private bool mWriting;

		public GridView()
		{
			// A grid of its own binding context is not reset when the form first makes one.
			mGrid.BindingContext = new BindingContext();
			mGrid.AllowUserToAddRows = false;
			mGrid.AllowUserToDeleteRows = false;
			mGrid.CellValidating += new DataGridViewCellValidatingEventHandler(HandleCellValidating);
			mGrid.CellValueChanged += new DataGridViewCellEventHandler(HandleCellValueChanged);
			mGrid.CellContentClick += new DataGridViewCellEventHandler(HandleCellContentClick);
			mGrid.CurrentCellChanged += new EventHandler(HandleCurrentCellChanged);
			mGrid.DataError += new DataGridViewDataErrorEventHandler(HandleDataError);
			mGrid.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(HandleEditingControlShowing);
			mGrid.KeyUp += new KeyEventHandler(HandleKeyUp);
			mGrid.Leave += new EventHandler(HandleLeave);
		}

		public event InitNewRowEventHandler InitNewRow;
		public event CellValueChangedEventHandler CellValueChanged;
		public event BaseContainerValidateEditorEventHandler ValidatingEditor;
		public event KeyEventHandler KeyUp;

		public string Name { get; set; }

		public GridControl GridControl { get; set; }

		public string ViewCaption { get; set; }

		public int ColumnPanelRowHeight { get; set; }

		public List<GridColumn> Columns
		{
			get { return mColumns; }
		}

		public GridOptionsView OptionsView
		{
			get { return mOptionsView; }
		}

		public GridOptionsDetail OptionsDetail
		{
			get { return mOptionsDetail; }
		}

		/// <summary>
		/// The main view, for a view that shows a level of it.
		/// </summary>
		public BaseView ParentView
		{
			get { return mParentView; }
		}

		/// <summary>
		/// The parent view's row whose child rows this view shows.
		/// </summary>
		public int SourceRowHandle
		{
			get { return mParentView.FocusedRowHandle; }
		}

		public int FocusedRowHandle
		{
			get { return mGrid.CurrentCellAddress.Y; }
		}

		public GridColumn FocusedColumn
		{
			get { return mGrid.CurrentCell == null ? null : (GridColumn)mGrid.Columns[mGrid.CurrentCell.ColumnIndex].Tag; }
		}

		/// <summary>
		/// Puts the value into the focused cell as if it had been typed there, and commits it.
		/// </summary>
		public object EditingValue
		{
			set
			{
				mGrid.BeginEdit(false);
				if(mGrid.EditingControl != null)
					mGrid.EditingControl.Text = Convert.ToString(value);
				mGrid.EndEdit();
			}
		}

		internal DataGridView Grid
		{
			get { return mGrid; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		public object GetRow(int rowHandle)
		{
			if(rowHandle < 0 || rowHandle >= mGrid.Rows.Count)
				return null;
			return mGrid.Rows[rowHandle].Tag;
		}

		public DataRow GetDataRow(int rowHandle)
		{
			DataRowView row = GetRow(rowHandle) as DataRowView;
			return row == null ? null : row.Row;
		}

		public int[] GetSelectedRows()
		{
			List<int> rows = new List<int>();
			foreach(DataGridViewCell cell in mGrid.SelectedCells)
			{
				if(!rows.Contains(cell.RowIndex) && GetRow(cell.RowIndex) != null)
					rows.Add(cell.RowIndex);
			}
			rows.Sort();
			return rows.ToArray();
		}

		/// <summary>
		/// Between the grid's BeginUpdate and EndUpdate the row is only marked, so the handles of
		/// the rows after it do not change.
		/// </summary>
		public void DeleteRow(int rowHandle)
		{
			object row = GetRow(rowHandle);
			if(row != null)
				mDeletedRows.Add(row);
			if(!GridControl.IsUpdating)
				RemoveDeletedRows();
		}

		internal void RemoveDeletedRows()
		{
			foreach(DataRowView row in mDeletedRows)
				row.Delete();
			mDeletedRows.Clear();
		}

		/// <summary>
		/// Makes one grid column a visible GridColumn of the table, in VisibleIndex order.
		/// </summary>
		internal void Bind(DataTable table, GridView parentView)
		{
			mParentView = parentView;
			mGrid.AutoSizeColumnsMode = mOptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
			if(ColumnPanelRowHeight > 0)
			{
				mGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
				mGrid.ColumnHeadersHeight = ColumnPanelRowHeight;
			}

			List<GridColumn> columns = mColumns.FindAll(delegate(GridColumn c) { return c.Visible; });
			columns.Sort(delegate(GridColumn a, GridColumn b) { return a.VisibleIndex.CompareTo(b.VisibleIndex); });
			mGrid.Columns.Clear();
			foreach(GridColumn column in columns)
			{
				DataColumn field = table.Columns[column.FieldName];
				DataGridViewColumn gridColumn;
				if(column.ColumnEdit is RepositoryItemLookUpEdit)
				{
					RepositoryItemLookUpEdit lookUp = (RepositoryItemLookUpEdit)column.ColumnEdit;
					DataGridViewComboBoxColumn comboColumn = new DataGridViewComboBoxColumn();
					foreach(DataRow item in ((DataTable)lookUp.DataSource).Rows)
						comboColumn.Items.Add(item[lookUp.ValueMember]);
					gridColumn = comboColumn;
				}
				else if(field.DataType == typeof(bool))
					gridColumn = new DataGridViewCheckBoxColumn();
				else
					gridColumn = new DataGridViewTextBoxColumn();
				gridColumn.ValueType = field.DataType;
				AddColumn(gridColumn, column);

				if(column.ColumnEdit is RepositoryItemButtonEdit && !(column.ColumnEdit is RepositoryItemLookUpEdit))
				{
					foreach(EditorButton editorButton in ((RepositoryItemButtonEdit)column.ColumnEdit).Buttons)
					{
						DataGridViewButtonColumn buttonColumn = new DataGridViewButtonColumn();
						buttonColumn.Text = editorButton.Caption;
						buttonColumn.UseColumnTextForButtonValue = true;
						AddColumn(buttonColumn, column);
						buttonColumn.HeaderText = "";
						buttonColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
						buttonColumn.Width = 28;
					}
				}
			}
		}

		private void AddColumn(DataGridViewColumn gridColumn, GridColumn column)
		{
			gridColumn.HeaderText = column.Caption;
			gridColumn.Width = column.Width;
			gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
			gridColumn.Tag = column;
			mGrid.Columns.Add(gridColumn);
		}

		/// <summary>
		/// Shows the rows of the view, a null view as no rows, and follows its changes.
		/// </summary>
		internal void Show(DataView view)
		{
			if(mView != null)
				mView.ListChanged -= new ListChangedEventHandler(HandleListChanged);
			mView = view;
			if(mView != null)
				mView.ListChanged += new ListChangedEventHandler(HandleListChanged);
			Fill();
		}

		/// <summary>
		/// Brings the grid in line with the rows: one grid row a row, then the new-item row. The
		/// grid rows are kept and written over, so the focused cell stays where it was; new ones
		/// are filled before they are added.
		/// </summary>
		internal void Fill()
		{
			int count = mView == null ? 0 : mView.Count + (mOptionsView.NewItemRowPosition == NewItemRowPosition.Bottom ? 1 : 0);
			mWriting = true;
			while(mGrid.Rows.Count > count)
				mGrid.Rows.RemoveAt(mGrid.Rows.Count - 1);
			for(int i = 0; i < count; i++)
			{
				DataRowView row = i < mView.Count ? mView[i] : null;
				if(i < mGrid.Rows.Count)
				{
					FillRow(mGrid.Rows[i], row);
					continue;
				}
				DataGridViewRow gridRow = new DataGridViewRow();
				gridRow.CreateCells(mGrid);
				FillRow(gridRow, row);
				mGrid.Rows.Add(gridRow);
			}
			mWriting = false;
		}

		private void FillRow(DataGridViewRow gridRow, DataRowView row)
		{
			gridRow.Tag = row;
			foreach(DataGridViewColumn column in mGrid.Columns)
			{
				object value = row == null ? DBNull.Value : row[((GridColumn)column.Tag).FieldName];
				if(column is DataGridViewComboBoxColumn && value != DBNull.Value && !((DataGridViewComboBoxColumn)column).Items.Contains(value))
					((DataGridViewComboBoxColumn)column).Items.Add(value);
				if(!(column is DataGridViewButtonColumn))
					gridRow.Cells[column.Index].Value = value == DBNull.Value ? null : value;
			}
		}

		private void HandleListChanged(object sender, ListChangedEventArgs e)
		{
			if(!mWriting)
				Fill();
		}

		/// <summary>
		/// Commits a changed cell to its row. A value in the new-item row first adds the row, and a
		/// new new-item row goes under it.
		/// </summary>
		private void HandleCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if(mWriting || e.RowIndex < 0)
				return;

			GridColumn column = (GridColumn)mGrid.Columns[e.ColumnIndex].Tag;
			object value = mGrid[e.ColumnIndex, e.RowIndex].Value;
			DataRowView row = (DataRowView)mGrid.Rows[e.RowIndex].Tag;
			bool isNew = row == null;
			if(isNew ? Convert.ToString(value) == "" : row[column.FieldName].Equals(value == null ? DBNull.Value : value))
				return;

			mWriting = true;
			if(isNew)
			{
				row = mView.AddNew();
				mGrid.Rows[e.RowIndex].Tag = row;
				if(InitNewRow != null)
					InitNewRow(this, new InitNewRowEventArgs(e.RowIndex));
			}
			row[column.FieldName] = value == null ? DBNull.Value : value;
			row.EndEdit();
			Fill();

			if(isNew)
				HandleCurrentCellChanged(this, EventArgs.Empty);
			if(CellValueChanged != null)
				CellValueChanged(this, new CellValueChangedEventArgs(e.RowIndex, column, value));
		}

		/// <summary>
		/// A level's rows follow the main view's focused row.
		/// </summary>
		private void HandleCurrentCellChanged(object sender, EventArgs e)
		{
			if(mParentView != null || GridControl == null)
				return;

			DataRowView row = GetRow(FocusedRowHandle) as DataRowView;
			foreach(GridLevelNode node in GridControl.LevelTree.Nodes)
				((GridView)node.LevelTemplate).Show(row == null ? null : row.CreateChildView(node.RelationName));
		}

		/// <summary>
		/// Only an edited value is checked. A refused value keeps the editor open and marks the row
		/// with the error text.
		/// </summary>
		private void HandleCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if(ValidatingEditor == null || !mGrid.IsCurrentCellInEditMode)
				return;

			BaseContainerValidateEditorEventArgs args = new BaseContainerValidateEditorEventArgs(e.FormattedValue);
			ValidatingEditor(this, args);
			e.Cancel = !args.Valid;
			mGrid.Rows[e.RowIndex].ErrorText = args.Valid ? "" : args.ErrorText;
		}

		/// <summary>
		/// The editing control is reused, so its Escape handler is hooked once.
		/// </summary>
		private void HandleEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			e.Control.PreviewKeyDown -= new PreviewKeyDownEventHandler(HandleEditorPreviewKeyDown);
			e.Control.PreviewKeyDown += new PreviewKeyDownEventHandler(HandleEditorPreviewKeyDown);
		}

		/// <summary>
		/// Escape cancels the edit and drops the row's error mark. Mono's DataGridView takes the
		/// editing control away with the focus and gives it to no other control, so the grid takes
		/// it back once the editor is gone.
		/// </summary>
		private void HandleEditorPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if(e.KeyCode != Keys.Escape)
				return;
			mGrid.Rows[mGrid.CurrentCellAddress.Y].ErrorText = "";
			mGrid.BeginInvoke(new MethodInvoker(delegate { mGrid.Focus(); }));
		}

		/// <summary>
		/// A cell's button focuses the cell beside it, then raises the repository item's
		/// ButtonClick. The mouse is released first, so that another program can take the clicks
		/// while the handler waits.
		/// </summary>
		private void HandleCellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if(e.RowIndex < 0 || !(mGrid.Columns[e.ColumnIndex] is DataGridViewButtonColumn))
				return;

			GridColumn column = (GridColumn)mGrid.Columns[e.ColumnIndex].Tag;
			int index = e.ColumnIndex;
			while(mGrid.Columns[index] is DataGridViewButtonColumn)
				index--;
			mGrid.Capture = false;
			mGrid.Focus();
			mGrid.CurrentCell = mGrid[index, e.RowIndex];
			RepositoryItemButtonEdit item = (RepositoryItemButtonEdit)column.ColumnEdit;
			item.RaiseButtonClick(mGrid, item.Buttons[e.ColumnIndex - index - 1]);
		}

		/// <summary>
		/// A value that does not convert, or a look-up value that is not in its list, raises no
		/// error dialog.
		/// </summary>
		private void HandleDataError(object sender, DataGridViewDataErrorEventArgs e)
		{
			e.ThrowException = false;
		}

		private void HandleKeyUp(object sender, KeyEventArgs e)
		{
			if(KeyUp != null)
				KeyUp(this, e);
		}

		/// <summary>
		/// A cell still open when the grid loses the focus is committed.
		/// </summary>
		private void HandleLeave(object sender, EventArgs e)
		{
			mGrid.EndEdit(DataGridViewDataErrorContexts.LeaveControl);
		}
	}
}
