// Stand-in for the DevExpress WinForms controls, which no package registry serves: the few
// formatting types the editor sets, and the namespaces it only imports.
namespace DevExpress.Utils
{
	public enum FormatType { None, Numeric }

	public enum HorzAlignment { Default }

	/// <summary>
	/// The format of a column or editor. The stand-in keeps it; plain controls show the value.
	/// </summary>
	public class FormatInfo
	{
		public FormatType FormatType { get; set; }
	}
}

namespace DevExpress.Data
{
	public enum ColumnSortOrder { None }
}

namespace DevExpress.XtraEditors.Container { }
namespace DevExpress.XtraGrid.Registrator { }
namespace DevExpress.XtraGrid.Repository { }
namespace DevExpress.XtraGrid.Views.Card { }
namespace DevExpress.XtraTab { }
