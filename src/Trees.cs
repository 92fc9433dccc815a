using System.Collections;
using System.Xml;

namespace DropTeamEditor
{
	/// <summary>
	/// One grove of trees: its locations and the object files of its tree types, stored as a Trees
	/// element.
	/// </summary>
	public class Trees : PersistentObject
	{
		private bool mUseDetailTexture;
		private ArrayList mGroveLocations = new ArrayList();
		private ArrayList mTreeTypes = new ArrayList();

		public Trees()
		{
		}

		/// <summary>
		/// Locations and types are appended in document order.
		/// </summary>
		public override void Read(XmlElement rootElement)
		{
			mUseDetailTexture = GetChildBool(rootElement, "UseDetailTexture", false);
			foreach(XmlNode node in rootElement.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if(child != null && child.Name == "GroveLocation")
					mGroveLocations.Add(GetVec3Value(child));
				else if(child != null && child.Name == "TreeType")
					mTreeTypes.Add(GetElementText(child));
			}
		}

		public override void Write(XmlElement parent)
		{
			XmlElement element = CreateElement(parent, "Trees");
			Write(element, "UseDetailTexture", mUseDetailTexture);
			foreach(Vec3 location in mGroveLocations)
				Write(element, "GroveLocation", location);
			foreach(string type in mTreeTypes)
				Write(element, "TreeType", type);
		}

		public bool UseDetailTexture
		{
			get { return mUseDetailTexture; }
			set { mUseDetailTexture = value; }
		}

		public ArrayList GroveLocations
		{
			get { return mGroveLocations; }
		}

		public ArrayList TreeTypes
		{
			get { return mTreeTypes; }
		}
	}
}
