// Stand-in for the DevExpress WinForms editors, which no package registry serves: each type is
// built on a plain Windows Forms control and does what the editor's forms expect of it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
	public class XtraForm : Form { }

	public class XtraUserControl : UserControl { }

	public class SimpleButton : Button { }

	/// <summary>
	/// A text box. EditValueChanged is raised whenever the text changes, from code too.
	/// </summary>
	public class TextEdit : Control
	{
		protected TextBox mTextBox = new TextBox();
		private RepositoryItem mProperties;

		public TextEdit() : this(new RepositoryItem())
		{
		}

		protected TextEdit(RepositoryItem properties)
		{
			mProperties = properties;
			mTextBox.Dock = DockStyle.Fill;
			mTextBox.TextChanged += new EventHandler(HandleTextChanged);
			Controls.Add(mTextBox);
		}

		public event EventHandler EditValueChanged;

		public RepositoryItem Properties
		{
			get { return mProperties; }
		}

		public override string Text
		{
			get { return mTextBox.Text; }
			set { mTextBox.Text = value; }
		}

		public object EditValue
		{
			get { return Text; }
			set { Text = Convert.ToString(value); }
		}

		private void HandleTextChanged(object sender, EventArgs e)
		{
			if(EditValueChanged != null)
				EditValueChanged(this, e);
		}
	}

	/// <summary>
	/// A multi-line text box that takes Enter as a line break.
	/// </summary>
	public class MemoEdit : TextEdit
	{
		public MemoEdit()
		{
			mTextBox.Multiline = true;
			mTextBox.AcceptsReturn = true;
			mTextBox.ScrollBars = ScrollBars.Vertical;
		}

		// The memo gives its line breaks as "\r\n", whatever the platform's text box inserts.
		public override string Text
		{
			get { return string.Join("\r\n", mTextBox.Lines); }
			set { mTextBox.Text = value; }
		}
	}

	/// <summary>
	/// A text box with the buttons of Properties.Buttons at its right; a click raises
	/// Properties.ButtonClick.
	/// </summary>
	public class ButtonEdit : TextEdit
	{
		public ButtonEdit() : base(new RepositoryItemButtonEdit())
		{
		}

		public new RepositoryItemButtonEdit Properties
		{
			get { return (RepositoryItemButtonEdit)base.Properties; }
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			foreach(EditorButton editorButton in Properties.Buttons)
			{
				Button button = new Button();
				button.Text = editorButton.Caption;
				button.Tag = editorButton;
				button.Width = 24;
				button.Font = new Font(button.Font.FontFamily, 7);
				button.Dock = DockStyle.Right;
				button.Click += new EventHandler(HandleButtonClick);
				Controls.Add(button);
			}
		}

		private void HandleButtonClick(object sender, EventArgs e)
		{
			Properties.RaiseButtonClick(this, (EditorButton)((Button)sender).Tag);
		}
	}

	/// <summary>
	/// A picture box sized as Properties.SizeMode says.
	/// </summary>
	public class PictureEdit : PictureBox
	{
		private RepositoryItemPictureEdit mProperties = new RepositoryItemPictureEdit();

		public RepositoryItemPictureEdit Properties
		{
			get { return mProperties; }
		}

		public new Image Image
		{
			get { return base.Image; }
			set
			{
				SizeMode = mProperties.SizeMode == PictureSizeMode.Zoom ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.StretchImage;
				base.Image = value;
			}
		}
	}
}

namespace DevExpress.XtraEditors.Controls
{
	public enum ButtonPredefines { OK, Ellipsis, Plus, Combo }

	public enum PictureSizeMode { Stretch, Zoom }

	public class EditorButton
	{
		private ButtonPredefines mKind;

		public EditorButton() : this(ButtonPredefines.Ellipsis)
		{
		}

		public EditorButton(ButtonPredefines kind)
		{
			mKind = kind;
		}

		/// <summary>
		/// The text that stands for the button's kind.
		/// </summary>
		public string Caption
		{
			get
			{
				switch(mKind)
				{
					case ButtonPredefines.OK: return "OK";
					case ButtonPredefines.Plus: return "+";
					case ButtonPredefines.Combo: return "v";
					default: return "...";
				}
			}
		}
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

	public class ButtonPressedEventArgs : EventArgs
	{
		private EditorButton mButton;

		public ButtonPressedEventArgs(EditorButton button)
		{
			mButton = button;
		}

		public EditorButton Button
		{
			get { return mButton; }
		}
	}

	/// <summary>
	/// A column of a look-up's drop-down. The stand-in's drop-down shows the display member only.
	/// </summary>
	public class LookUpColumnInfo
	{
		public LookUpColumnInfo(string fieldName, string caption, int width)
		{
		}

		public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment, DevExpress.Data.ColumnSortOrder sortOrder)
		{
		}
	}

	public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);

	/// <summary>
	/// The edited value before it is committed. Setting Valid to false keeps the editor open.
	/// </summary>
	public class BaseContainerValidateEditorEventArgs : EventArgs
	{
		private object mValue;
		private bool mValid = true;
		private string mErrorText;

		public BaseContainerValidateEditorEventArgs(object value)
		{
			mValue = value;
		}

		public object Value
		{
			get { return mValue; }
		}

		public bool Valid
		{
			get { return mValid; }
			set { mValid = value; }
		}

		public string ErrorText
		{
			get { return mErrorText; }
			set { mErrorText = value; }
		}
	}
}

namespace DevExpress.XtraEditors.Repository
{
	/// <summary>
	/// The settings of an editor, shared by an editor control and by the grid cells that use it.
	/// </summary>
	public class RepositoryItem : Component, ISupportInitialize
	{
		private FormatInfo mDisplayFormat = new FormatInfo();
		private FormatInfo mEditFormat = new FormatInfo();

		public string Name { get; set; }

		public bool AutoHeight { get; set; }

		public FormatInfo DisplayFormat
		{
			get { return mDisplayFormat; }
		}

		public FormatInfo EditFormat
		{
			get { return mEditFormat; }
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public class RepositoryItemButtonEdit : RepositoryItem
	{
		private List<EditorButton> mButtons = new List<EditorButton>();

		public event ButtonPressedEventHandler ButtonClick;

		public List<EditorButton> Buttons
		{
			get { return mButtons; }
		}

		internal void RaiseButtonClick(object sender, EditorButton button)
		{
			if(ButtonClick != null)
				ButtonClick(sender, new ButtonPressedEventArgs(button));
		}
	}

	/// <summary>
	/// A drop-down of the rows of DataSource, a DataTable. The stand-in's grid lists and stores
	/// the ValueMember of each row (the editor's look-ups show the same field), and adds a value
	/// that is not in the list, so that it still shows as its text.
	/// </summary>
	public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
	{
		private List<LookUpColumnInfo> mColumns = new List<LookUpColumnInfo>();

		public List<LookUpColumnInfo> Columns
		{
			get { return mColumns; }
		}

		public object DataSource { get; set; }

		public string DisplayMember { get; set; }

		public string ValueMember { get; set; }

		public string NullText { get; set; }

		public int PopupWidth { get; set; }
	}

	public class RepositoryItemPictureEdit : RepositoryItem
	{
		public bool ReadOnly { get; set; }

		public bool ShowMenu { get; set; }

		public PictureSizeMode SizeMode { get; set; }
	}
}
