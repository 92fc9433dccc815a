/*
 * Links a facility group to an account ID and stores the pair as a FacilityOwnership element under
 * a given parent.
 */
using System.Xml;

namespace DropTeamEditor
{
	public class FacilityOwnership : PersistentObject
	{
        private int mFacilityGroup = 0;
        private int mAccountID = 0;

		public FacilityOwnership()
		{
            
		}

        public override void Read(XmlElement rootElement)
        {
            // Both values are required and are read through the float helper, then truncated
            // toward zero, so 2.9 becomes 2.
            mFacilityGroup = (int)GetChildFloat(rootElement, "FacilityGroup", true);
            mAccountID = (int)GetChildFloat(rootElement, "AccountID", true);
        }

        public override void Write(XmlElement parent)
        {
            XmlElement rootElement = CreateElement(parent, "FacilityOwnership");

            // The values are written back as floats to match the reader.
            Write(rootElement, "FacilityGroup", (float)mFacilityGroup);
            Write(rootElement, "AccountID", (float)mAccountID);
        }

        public int FacilityGroup { get { return mFacilityGroup; } set { mFacilityGroup = value; } }
        public int AccountID { get { return mAccountID; } set { mAccountID = value; } }
    }
}
