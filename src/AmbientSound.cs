/*
 * Holds one ambient sound filename; its attributes make CheckComplete report it if it is blank or
 * if the file is absent under the install's data folder.
 */
namespace DropTeamEditor
{
	public class AmbientSound : PersistentObject
	{
		#region Fields

		private string mFilename;

		#endregion
		#region Construction

		public AmbientSound()
		{
		}

		#endregion
		#region Properties

		[Filename(true), Required(true), FriendlyName("Ambient Sound Filename (from \"Ambient Sounds\" in the \"World\" group)")]
		public string Filename
		{
			get { return mFilename; }
			set { mFilename = value; }
		}

		#endregion
	}
}
