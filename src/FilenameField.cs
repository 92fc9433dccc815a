/*
 * A text editor with a browse button for choosing an image file name, which can preview the chosen
 * image in an attached PictureEdit. Browsing stores only the bare file name, which sets the editor
 * text. When a preview is attached, that change raises EditValueChanged, so LoadImage resolves the
 * name under the install's data folder and shows it. A single static placeholder image stands in
 * for any file that fails to load, and BadImage shares it with other forms.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;

namespace DropTeamEditor
{
	public class FilenameField : DevExpress.XtraEditors.XtraUserControl
	{
        /// <summary>
        /// Public so that owning forms can read, set and listen to the text directly.
        /// </summary>
        public DevExpress.XtraEditors.ButtonEdit mEditor;
        private DevExpress.XtraEditors.PictureEdit mPictureEdit;
        /// <summary>
        /// Loaded lazily from BadImage.bmp beside the executable on first use, then kept for the
        /// life of the process; LoadImage never disposes it.
        /// </summary>
        private static Image mBadImage = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public FilenameField()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        public DevExpress.XtraEditors.PictureEdit PictureEdit
        {
            get
            {
                return(mPictureEdit);
            }

            // The handler is subscribed once, and only while a control is attached. It previews
            // into whichever control is current.
            set
            {
                mPictureEdit = value;
                // Removing before adding keeps at most one subscription, since delegates to the
                // same method on the same instance compare equal. Assigning null leaves the
                // handler detached and the old picture untouched.
                mEditor.EditValueChanged -= new EventHandler(HandleFilenameChanged);
                if (mPictureEdit != null)
                {
                    mEditor.EditValueChanged += new EventHandler(HandleFilenameChanged);
                    mPictureEdit.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
                }
            }
        }

        public static Image BadImage
        {
            get
            {
                if (FilenameField.mBadImage == null)
                {
                    string imagePath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BadImage.bmp");
                    FilenameField.mBadImage = Image.FromFile(imagePath);
                }
                return(FilenameField.mBadImage);
            }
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mEditor = new DevExpress.XtraEditors.ButtonEdit();
            ((System.ComponentModel.ISupportInitialize)(this.mEditor.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // mEditor
            // 
            this.mEditor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mEditor.Location = new System.Drawing.Point(0, 0);
            this.mEditor.Name = "mEditor";
            this.mEditor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                                                                                            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.mEditor.Properties.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.HandleButtonClick);
            this.mEditor.Size = new System.Drawing.Size(240, 20);
            this.mEditor.TabIndex = 0;
            this.Controls.Add(this.mEditor);
            this.Name = "FilenameField";
            this.Size = new System.Drawing.Size(240, 20);
            ((System.ComponentModel.ISupportInitialize)(this.mEditor.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Browsing starts in the install's data folder. Only the file name is kept, so LoadImage
        /// resolves it back under data. For example, C:\Game\data\sky.png or /game/data/sky.png
        /// becomes sky.png.
        /// </summary>
        private void HandleButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = DropTeamProcess.Instance.InstallPath + "data";
            dialog.Multiselect = false;
            dialog.Filter = "Image Files|*.png;*.jpg;*.jpeg;*.bmp;*.tga";
            if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
            {
                String filename = dialog.FileName;
                if (filename.IndexOfAny(new char[] {'\\', '/'}) >= 0)
                    filename = filename.Substring(filename.LastIndexOfAny(new char[] {'\\', '/'}) + 1);
                mEditor.Text = filename;
            }
            // The dialog is disposed whether or not a file was chosen.
            dialog.Dispose();
        }

        private void HandleFilenameChanged(object sender, EventArgs e)
        {
            // Runs only while a preview control is attached, through the subscription made in the
            // PictureEdit setter.
            LoadImage(mEditor.Text, mPictureEdit);
        }

        private void LoadImage(string filename, DevExpress.XtraEditors.PictureEdit target)
        {
            // A name containing a backslash is used as given; otherwise it is joined to the data
            // folder, so "sky.png" becomes InstallPath + "data\sky.png" on Windows.
            if (filename.IndexOf("\\") == -1)
                filename = DropTeamProcess.Instance.InstallPath + "data" + System.IO.Path.DirectorySeparatorChar + filename;

            
            Image image = null;
            try
            {
                image = Image.FromFile(filename);
            }
            catch (Exception)
            {
                // Fills the same placeholder that BadImage would, so whichever path runs first
                // creates it.
                if (FilenameField.mBadImage == null)
                {
                    filename = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BadImage.bmp");
                    FilenameField.mBadImage = Image.FromFile(filename);
                }
                image = FilenameField.mBadImage;
            }
            // The previous preview is released, unless it is the shared placeholder.
            if (target.Image != null && target.Image != FilenameField.mBadImage)
                target.Image.Dispose();
            if (image != null)
                target.Image = image;
        }
    }
}
