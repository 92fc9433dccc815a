/*
 * Shows and edits the scenario's environment map base name, and previews six cube faces built from
 * it. The constructor copies the name from Scenario.CurrentScenario into the FilenameField editor
 * and fills the previews once. It then listens for edits, so each change reloads all six pictures.
 * Save writes the edited text back to the scenario and always reports success. Images that are
 * missing or fail to load show the shared FilenameField.BadImage placeholder.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DropTeamEditor
{
	public class EnvironmentMapRecord : DevExpress.XtraEditors.XtraForm, IRecordForm
	{
        private System.Windows.Forms.Label label1;
        private RecordButtonPanel recordButtonPanel1;
        private DevExpress.XtraEditors.PictureEdit mFrontPicture;
        private DevExpress.XtraEditors.PictureEdit mLeftPicture;
        private DevExpress.XtraEditors.PictureEdit mRightPicture;
        private DevExpress.XtraEditors.PictureEdit mBackPicture;
        private DevExpress.XtraEditors.PictureEdit mTopPicture;
        private DevExpress.XtraEditors.PictureEdit mBottomPicture;
        private FilenameField mBaseEdit;
  
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public EnvironmentMapRecord()
		{
			// Required for Windows Form Designer support
			InitializeComponent();
            MainForm.Instance.SetBackground(this);

            mBaseEdit.mEditor.Text = Scenario.CurrentScenario.EnvironmentMapBaseFilename;
            // The first load is called by hand before the handler is attached, so the initial fill
            // happens exactly once and setting the text above does not trigger it.
            HandleFilenameChanged(null, null);
            mBaseEdit.mEditor.EditValueChanged += new EventHandler(HandleFilenameChanged);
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EnvironmentMapRecord));
            this.mBaseEdit = new FilenameField();
            this.label1 = new System.Windows.Forms.Label();
            this.mFrontPicture = new DevExpress.XtraEditors.PictureEdit();
            this.mLeftPicture = new DevExpress.XtraEditors.PictureEdit();
            this.mRightPicture = new DevExpress.XtraEditors.PictureEdit();
            this.mBackPicture = new DevExpress.XtraEditors.PictureEdit();
            this.mTopPicture = new DevExpress.XtraEditors.PictureEdit();
            this.mBottomPicture = new DevExpress.XtraEditors.PictureEdit();
            this.recordButtonPanel1 = new RecordButtonPanel();
            ((System.ComponentModel.ISupportInitialize)(this.mFrontPicture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mLeftPicture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRightPicture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mBackPicture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTopPicture.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mBottomPicture.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // mBaseEdit
            // 
            this.mBaseEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mBaseEdit.Location = new System.Drawing.Point(8, 24);
            this.mBaseEdit.Name = "mBaseEdit";
            this.mBaseEdit.Size = new System.Drawing.Size(504, 20);
            this.mBaseEdit.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "Base Filename:";
            // 
            // mFrontPicture
            // 
            this.mFrontPicture.Location = new System.Drawing.Point(136, 184);
            this.mFrontPicture.Name = "mFrontPicture";
            this.mFrontPicture.Properties.ReadOnly = true;
            this.mFrontPicture.Properties.ShowMenu = false;
            this.mFrontPicture.Size = new System.Drawing.Size(120, 120);
            this.mFrontPicture.TabIndex = 12;
            // 
            // mLeftPicture
            // 
            this.mLeftPicture.Location = new System.Drawing.Point(8, 184);
            this.mLeftPicture.Name = "mLeftPicture";
            this.mLeftPicture.Properties.ReadOnly = true;
            this.mLeftPicture.Properties.ShowMenu = false;
            this.mLeftPicture.Size = new System.Drawing.Size(120, 120);
            this.mLeftPicture.TabIndex = 13;
            // 
            // mRightPicture
            // 
            this.mRightPicture.Location = new System.Drawing.Point(264, 184);
            this.mRightPicture.Name = "mRightPicture";
            this.mRightPicture.Properties.ReadOnly = true;
            this.mRightPicture.Properties.ShowMenu = false;
            this.mRightPicture.Size = new System.Drawing.Size(120, 120);
            this.mRightPicture.TabIndex = 14;
            // 
            // mBackPicture
            // 
            this.mBackPicture.Location = new System.Drawing.Point(392, 184);
            this.mBackPicture.Name = "mBackPicture";
            this.mBackPicture.Properties.ReadOnly = true;
            this.mBackPicture.Properties.ShowMenu = false;
            this.mBackPicture.Size = new System.Drawing.Size(120, 120);
            this.mBackPicture.TabIndex = 15;
            // 
            // mTopPicture
            // 
            this.mTopPicture.Location = new System.Drawing.Point(136, 56);
            this.mTopPicture.Name = "mTopPicture";
            this.mTopPicture.Properties.ReadOnly = true;
            this.mTopPicture.Properties.ShowMenu = false;
            this.mTopPicture.Size = new System.Drawing.Size(120, 120);
            this.mTopPicture.TabIndex = 16;
            // 
            // mBottomPicture
            // 
            this.mBottomPicture.Location = new System.Drawing.Point(136, 312);
            this.mBottomPicture.Name = "mBottomPicture";
            this.mBottomPicture.Properties.ReadOnly = true;
            this.mBottomPicture.Properties.ShowMenu = false;
            this.mBottomPicture.Size = new System.Drawing.Size(120, 120);
            this.mBottomPicture.TabIndex = 17;
            // 
            // recordButtonPanel1
            // 
            this.recordButtonPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.recordButtonPanel1.Location = new System.Drawing.Point(0, 438);
            this.recordButtonPanel1.Name = "recordButtonPanel1";
            this.recordButtonPanel1.Size = new System.Drawing.Size(520, 40);
            this.recordButtonPanel1.TabIndex = 18;
            // 
            // EnvironmentMapRecord
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(520, 478);
            this.Controls.Add(this.recordButtonPanel1);
            this.Controls.Add(this.mBottomPicture);
            this.Controls.Add(this.mTopPicture);
            this.Controls.Add(this.mBackPicture);
            this.Controls.Add(this.mRightPicture);
            this.Controls.Add(this.mLeftPicture);
            this.Controls.Add(this.mFrontPicture);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mBaseEdit);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "EnvironmentMapRecord";
            this.Text = "Environment Map";
            ((System.ComponentModel.ISupportInitialize)(this.mFrontPicture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mLeftPicture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mRightPicture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mBackPicture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mTopPicture.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mBottomPicture.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        public bool Save()
        {
            // Stores the text as typed, even if it is empty; nothing checks that the face images
            // exist.
            Scenario.CurrentScenario.EnvironmentMapBaseFilename = mBaseEdit.mEditor.Text;
            return(true);
        }


        /// <summary>
        /// A bare name with no backslash resolves under the install's data folder, joined with the
        /// platform's separator. For example, "skyTop.png" becomes InstallPath + "data/skyTop.png"
        /// under Mono.
        /// </summary>
        private void LoadImage(string filename, DevExpress.XtraEditors.PictureEdit target)
        {
            if (filename.IndexOf("\\") == -1)
                filename = DropTeamProcess.Instance.InstallPath + "data" + System.IO.Path.DirectorySeparatorChar + filename;

            // When the .png name is not on disk, the .jpg name is tried instead, so "skyFront.png"
            // falls back to "skyFront.jpg"; if that also fails to load, the placeholder is shown.
            if (!System.IO.File.Exists(filename))
                filename = filename.Replace(".png", ".jpg");
            

            Image image = null;
            try
            {
                image = Image.FromFile(filename);
            }
            catch (Exception)
            {
                image = FilenameField.BadImage;
            }
            // The previous preview is released, unless it is the shared placeholder.
            if (target.Image != null && target.Image != FilenameField.BadImage)
                target.Image.Dispose();
            if (image != null)
                target.Image = image;
        }

        private void HandleFilenameChanged(object sender, EventArgs e)
        {
            string baseFilename = mBaseEdit.mEditor.Text;
            // An empty or null name leaves the six previews as they were. For base "sky" the faces
            // load from skyFront.png, skyRightEnv2.png, skyLeftEnv2.png, skyBackEnv2.png,
            // skyTop.png and skyBottom.png.
            if (baseFilename != null && baseFilename.Length > 0)
            {
                LoadImage(baseFilename + "Front.png", mFrontPicture);
                LoadImage(baseFilename + "RightEnv2.png", mRightPicture);
                LoadImage(baseFilename + "LeftEnv2.png", mLeftPicture);
                LoadImage(baseFilename + "BackEnv2.png", mBackPicture);
                LoadImage(baseFilename + "Top.png", mTopPicture);
                LoadImage(baseFilename + "Bottom.png", mBottomPicture);
            }
        }

        public void HandleReload()
        {
        }
    }
}
