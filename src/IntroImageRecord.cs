/*
 * Shows and edits the current scenario's intro image filename. The constructor builds the
 * controls, then loads the filename field from Scenario.CurrentScenario.IntroImage. The field is
 * linked to a read-only, zoomed picture box below it. Save copies the field's text back to the
 * scenario.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraTab;

namespace DropTeamEditor
{
	//
	// Dialog for displaying the intro image for the scenario
	//
	public class IntroImageRecord : DevExpress.XtraEditors.XtraForm, IRecordForm 
	{
		private RecordButtonPanel recordButtonPanel1;
		private DevExpress.XtraEditors.PictureEdit pictureEdit1;
		private FilenameField mFilenameEdit;
		private System.ComponentModel.Container components = null;

		public IntroImageRecord()
		{
			InitializeComponent();

			MainForm.Instance.SetBackground(this);

			// This has to run after InitializeComponent, because mFilenameEdit only exists once
			// that call has created it.
			mFilenameEdit.mEditor.Text = Scenario.CurrentScenario.IntroImage;		
		}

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(IntroImageRecord));
            this.recordButtonPanel1 = new DropTeamEditor.RecordButtonPanel();
            this.pictureEdit1 = new DevExpress.XtraEditors.PictureEdit();
            this.mFilenameEdit = new DropTeamEditor.FilenameField();
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // recordButtonPanel1
            // 
            this.recordButtonPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.recordButtonPanel1.Location = new System.Drawing.Point(0, 426);
            this.recordButtonPanel1.Name = "recordButtonPanel1";
            this.recordButtonPanel1.Size = new System.Drawing.Size(492, 40);
            this.recordButtonPanel1.TabIndex = 0;
            // 
            // pictureEdit1
            // 
            this.pictureEdit1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureEdit1.Location = new System.Drawing.Point(8, 40);
            this.pictureEdit1.Name = "pictureEdit1";
            this.pictureEdit1.Properties.ReadOnly = true;
            this.pictureEdit1.Properties.ShowMenu = false;
            this.pictureEdit1.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;
            this.pictureEdit1.Size = new System.Drawing.Size(480, 384);
            this.pictureEdit1.TabIndex = 1;
            // 
            // mFilenameEdit
            // 
            this.mFilenameEdit.Location = new System.Drawing.Point(8, 8);
            this.mFilenameEdit.Name = "mFilenameEdit";
            this.mFilenameEdit.PictureEdit = this.pictureEdit1;
            this.mFilenameEdit.Size = new System.Drawing.Size(480, 20);
            this.mFilenameEdit.TabIndex = 2;
            // 
            // IntroImageRecord
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(492, 466);
            this.ControlBox = false;
            this.Controls.Add(this.mFilenameEdit);
            this.Controls.Add(this.pictureEdit1);
            this.Controls.Add(this.recordButtonPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "IntroImageRecord";
            this.Text = "Intro Image";
            ((System.ComponentModel.ISupportInitialize)(this.pictureEdit1.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion


		//
		// Synchronize editable values to current stream
		//
		public bool Save()
		{
			// The text is stored as entered, with no check that the file exists, and Save always
			// reports success.
			Scenario.CurrentScenario.IntroImage = mFilenameEdit.mEditor.Text;

			return true;
		}

		public void HandleReload()
		{
		}
	}
}
