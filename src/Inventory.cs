/*
 * Loads and saves the scenario's list of InventoryItem objects as XML. Read adds one item for each
 * "Item" child element, and Write writes each item under a new "Inventory" element.
 */
using System.Collections;
using System.Xml;

namespace DropTeamEditor
{
	//
	// Items placed within the overworld that are not part of the path scenario
	//
	public class Inventory : PersistentObject
	{		
		private ArrayList mItems = new ArrayList();

		public Inventory()
		{
		}

		public override void Read(XmlElement rootElement) 
		{
			foreach( XmlNode node in rootElement.ChildNodes )
			{
				XmlElement element = node as XmlElement;

				// Child nodes that are not elements, or have any other name, are skipped.
				if( element != null && element.Name == "Item" )
				{
					InventoryItem item = new InventoryItem();
					item.Read(element);

					// Items are appended to any already held, so a second Read adds duplicates.
					mItems.Add(item);
				}
			}
		}		

		public override void Write(XmlElement parent)
		{
			// An empty list writes no Inventory element at all.
			if( mItems.Count > 0 )
			{
				XmlElement element = CreateElement(parent, "Inventory");

				foreach( InventoryItem item in mItems )
					item.Write(element);
			}
		}

		public ArrayList Items				{ get { return mItems; } }
	}	
}
