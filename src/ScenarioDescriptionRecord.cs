/*
 * Form that edits the current scenario's name and description. The constructor builds the
 * controls, calls MainForm.SetBackground, and copies Name and Description from
 * Scenario.CurrentScenario into the two editors. Only after that does it hook the button panel.
 * Save copies the editor text back and always reports success, while HandleReload leaves the
 * editors unchanged.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace DropTeamEditor
{
	public class ScenarioDescriptionRecord : DevExpress.XtraEditors.XtraForm, IRecordForm
	{
		private RecordButtonPanel recordButtonPanel1;
		private DevExpress.XtraEditors.MemoEdit mDescEdit;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private DevExpress.XtraEditors.TextEdit mNameEdit;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ScenarioDescriptionRecord()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			MainForm.Instance.SetBackground(this);

			// Reading CurrentScenario may first ask the main form to open a scenario.
			mDescEdit.Text = Scenario.CurrentScenario.Description;
			mNameEdit.Text = Scenario.CurrentScenario.Name;

			recordButtonPanel1.Hook();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScenarioDescriptionRecord));
            this.recordButtonPanel1 = new DropTeamEditor.RecordButtonPanel();
            this.mDescEdit = new DevExpress.XtraEditors.MemoEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.mNameEdit = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.mDescEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mNameEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // recordButtonPanel1
            // 
            this.recordButtonPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.recordButtonPanel1.Location = new System.Drawing.Point(0, 254);
            this.recordButtonPanel1.Name = "recordButtonPanel1";
            this.recordButtonPanel1.Size = new System.Drawing.Size(320, 40);
            this.recordButtonPanel1.TabIndex = 0;
            // 
            // mDescEdit
            // 
            this.mDescEdit.Location = new System.Drawing.Point(8, 80);
            this.mDescEdit.Name = "mDescEdit";
            this.mDescEdit.Size = new System.Drawing.Size(304, 168);
            this.mDescEdit.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(304, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Scenario Name:";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(8, 64);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(304, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Scenario Description:";
            // 
            // mNameEdit
            // 
            this.mNameEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mNameEdit.Location = new System.Drawing.Point(8, 24);
            this.mNameEdit.Name = "mNameEdit";
            this.mNameEdit.Size = new System.Drawing.Size(304, 20);
            this.mNameEdit.TabIndex = 4;
            // 
            // ScenarioDescriptionRecord
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(320, 294);
            this.ControlBox = false;
            this.Controls.Add(this.mNameEdit);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mDescEdit);
            this.Controls.Add(this.recordButtonPanel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ScenarioDescriptionRecord";
            this.Text = "Scenario Description";
            ((System.ComponentModel.ISupportInitialize)(this.mDescEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mNameEdit.Properties)).EndInit();
            this.ResumeLayout(false);
        }
		#endregion

		#region IRecordForm Members

		public bool Save()
		{
			Scenario.CurrentScenario.Name = mNameEdit.Text;
			Scenario.CurrentScenario.Description = mDescEdit.Text;
			// Nothing is checked here; the editor text, even if empty, is stored as it is.
			return true;
		}

		public void HandleReload()
		{
		}

		#endregion
	}
}
