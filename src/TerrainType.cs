using System.Xml;

namespace DropTeamEditor
{
	/// <summary>
	/// One terrain type of the scenario's terrain and its plants, stored as a TerrainType element
	/// under Terrain.
	/// </summary>
	public class TerrainType : PersistentObject
	{
		private string mName;
		private PlantSpec mPlants = new PlantSpec();

		public TerrainType()
		{
		}

		/// <summary>
		/// The name is read from TerrainTypeName, because GetChild searches all descendants and
		/// a Name element here would clash with the scenario's own Name.
		/// </summary>
		public override void Read(XmlElement rootElement)
		{
			mName = GetChildText(rootElement, "TerrainTypeName", true);
			XmlElement plants = GetChild(rootElement, "Plants", false);
			if(plants != null)
				mPlants.Read(plants);
		}

		/// <summary>
		/// Plants are written only when some probability is set.
		/// </summary>
		public override void Write(XmlElement parent)
		{
			XmlElement element = CreateElement(parent, "TerrainType");
			Write(element, "TerrainTypeName", mName);
			if(!mPlants.IsEmpty)
				mPlants.Write(element);
		}

		[Required(true)]
		public string Name
		{
			get { return mName; }
		}
	}
}
