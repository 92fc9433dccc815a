using System;
using System.Windows.Forms;

namespace DropTeamEditor
{
	/// <summary>
	/// The OK and Cancel buttons at the foot of every record form. OK saves the form it sits on
	/// and closes it when Save succeeds; Cancel closes it unsaved.
	/// </summary>
	public class RecordButtonPanel : DevExpress.XtraEditors.XtraUserControl
	{
		private DevExpress.XtraEditors.SimpleButton mOKButton;
		private DevExpress.XtraEditors.SimpleButton mCancelButton;

		public RecordButtonPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Makes OK and Cancel the form's accept and cancel buttons.
		/// </summary>
		public void Hook()
		{
			Form form = FindForm();
			form.AcceptButton = mOKButton;
			form.CancelButton = mCancelButton;
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.mOKButton = new DevExpress.XtraEditors.SimpleButton();
			this.mCancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// mOKButton
			// 
			this.mOKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.mOKButton.Location = new System.Drawing.Point(152, 8);
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.Size = new System.Drawing.Size(75, 24);
			this.mOKButton.TabIndex = 0;
			this.mOKButton.Text = "OK";
			this.mOKButton.Click += new System.EventHandler(this.HandleOKClick);
			// 
			// mCancelButton
			// 
			this.mCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.mCancelButton.Location = new System.Drawing.Point(236, 8);
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.Size = new System.Drawing.Size(75, 24);
			this.mCancelButton.TabIndex = 1;
			this.mCancelButton.Text = "Cancel";
			this.mCancelButton.Click += new System.EventHandler(this.HandleCancelClick);
			// 
			// RecordButtonPanel
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.mOKButton);
			this.Controls.Add(this.mCancelButton);
			this.Name = "RecordButtonPanel";
			this.Size = new System.Drawing.Size(320, 40);
			this.ResumeLayout(false);
		}
		#endregion

		private void HandleOKClick(object sender, EventArgs e)
		{
			Form form = FindForm();
			if(((IRecordForm)form).Save())
				form.Close();
		}

		private void HandleCancelClick(object sender, EventArgs e)
		{
			FindForm().Close();
		}
	}
}
