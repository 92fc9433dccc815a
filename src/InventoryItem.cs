/*
 * Holds one inventory entry: an object filename and a limit for each of two teams. The limits
 * default to -1 and are written to XML only when they are zero or more.
 */
using System.Xml;

namespace DropTeamEditor
{
	//
	// Items placed within the overworld that are not part of the path scenario
	//
	public class InventoryItem : PersistentObject
	{		
		private string mObjectFilename;
		private int	   mLimitTeam0 = -1;
		private int    mLimitTeam1 = -1;

		public InventoryItem()
		{
		}

		public override void Read(XmlElement rootElement) 
		{
			mObjectFilename = GetChildText(rootElement, "ObjectFilename", true);
			// The limits are stored as floats and truncated when read, so "2.7" becomes 2. A
			// missing element gives -1.
			mLimitTeam0	    = (int)GetChildFloat(rootElement, "LimitTeam0", false, -1);
			mLimitTeam1		= (int)GetChildFloat(rootElement, "LimitTeam1", false, -1);
		}		

		public override void Write(XmlElement parent)
		{
			XmlElement element = CreateElement(parent, "Item");

			Write(element, "ObjectFilename", mObjectFilename);
			
			// Any negative limit is left out, so it reads back as -1.
			if( mLimitTeam0 >= 0 )
				Write(element, "LimitTeam0", (float)mLimitTeam0);

			if( mLimitTeam1 >= 0 )
				Write(element, "LimitTeam1", (float)mLimitTeam1);

		}

		[Filename(true)]
		public string ObjectFilename		{ get { return mObjectFilename; } set { mObjectFilename = value; } }

		public int LimitTeam0				{ get { return mLimitTeam0; } set { mLimitTeam0 = value; } }
		public int LimitTeam1				{ get { return mLimitTeam1; } set { mLimitTeam1 = value; } }
	}	
}
