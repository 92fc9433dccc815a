/*
 * Dialog that shows an error message with an optional details box and an OK button.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DropTeamEditor
{
	public class ErrorForm : DevExpress.XtraEditors.XtraForm
	{
        /// <summary>
        /// OK is both the form's accept button and returns DialogResult.OK, so pressing Enter
        /// closes the dialog with that result.
        /// </summary>
        private DevExpress.XtraEditors.SimpleButton mOKButton;
        private Label mErrorLabel;
        private MemoEdit mDetailsBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ErrorForm(string error, string details)
		{
			// Required for Windows Form Designer support
			InitializeComponent();

            mErrorLabel.Text = error;
            // An empty or null details string hides the details box and cuts the form's height to
            // a third, so a 300-pixel-tall form becomes 100; otherwise the details fill the box.
            if (details == null || details.Length == 0)
            {
                mDetailsBox.Visible = false;
                Height /= 3;
            }
            else
                mDetailsBox.EditValue = details;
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ErrorForm));
            this.mOKButton = new DevExpress.XtraEditors.SimpleButton();
            this.mErrorLabel = new System.Windows.Forms.Label();
            this.mDetailsBox = new DevExpress.XtraEditors.MemoEdit();
            ((System.ComponentModel.ISupportInitialize)(this.mDetailsBox.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(388, 232);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.TabIndex = 0;
            this.mOKButton.Text = "OK";
            // 
            // mErrorLabel
            // 
            this.mErrorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right));
            this.mErrorLabel.Location = new System.Drawing.Point(8, 8);
            this.mErrorLabel.Name = "mErrorLabel";
            this.mErrorLabel.Size = new System.Drawing.Size(452, 48);
            this.mErrorLabel.TabIndex = 1;
            this.mErrorLabel.Text = "Error";
            // 
            // mDetailsBox
            // 
            this.mDetailsBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mDetailsBox.Location = new System.Drawing.Point(8, 56);
            this.mDetailsBox.Name = "mDetailsBox";
            this.mDetailsBox.Size = new System.Drawing.Size(456, 168);
            this.mDetailsBox.TabIndex = 2;
            // 
            // ErrorForm
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(472, 266);
            this.Controls.Add(this.mDetailsBox);
            this.Controls.Add(this.mErrorLabel);
            this.Controls.Add(this.mOKButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ErrorForm";
            this.Text = "Error";
            ((System.ComponentModel.ISupportInitialize)(this.mDetailsBox.Properties)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
	}
}
