/*
 * Describes one placed object: its file, location, optional facility index and facing, and whether
 * it is placed on the ground, with XML Read and Write like the other persistent objects. A static
 * helper lists the physicalobjectgroup files in the install data folder together with the Name
 * that each file declares.
 */
namespace DropTeamEditor {
    using System;
    using System.Xml;
    using System.IO;
    using System.Data;
    public class PhysicalObject : PersistentObject {
        Vec3 mLocation;
        string mFilename;
        int mFacility;
        Vec3 mFacing;
        bool mPlaceOnGround = true;
        /// <summary>
        /// Shared by all instances and replaced on every GetPhysicalObjectFiles call.
        /// </summary>
        static DataTable mPhysicalObjectFiles;
        public PhysicalObject() {
        }
        /// <summary>
        /// Builds a new table on each call, so a table returned earlier is left as it was.
        /// Directory.GetFiles returns full paths, which are cut down to the file name. A file gets
        /// no row if its Name element is missing or empty, or if it fails to load.
        /// </summary>
        public static DataTable GetPhysicalObjectFiles() {
            mPhysicalObjectFiles = new DataTable();
            mPhysicalObjectFiles.Columns.Add("Filename", typeof(string));
            mPhysicalObjectFiles.Columns.Add("Name", typeof(string));
            string[] files = Directory.GetFiles(DropTeamProcess.Instance.InstallPath + "data", "*.physicalobjectgroup");
            foreach (string file in files) {
                string filename = file;
                int lastSlash = filename.LastIndexOfAny(new char[] {'\\', '/'});
                if (lastSlash > 0) filename = filename.Substring(lastSlash+1);
                string name = GetPhysicalObjectName(filename);
                if (name != null && name != "") {
                    DataRow row = mPhysicalObjectFiles.NewRow();
                    row["Filename"] = filename;
                    row["Name"] = name;
                    mPhysicalObjectFiles.Rows.Add(row);
                }
            }
            return mPhysicalObjectFiles;
        }
        /// <summary>
        /// Loads the file from the data folder with no XmlResolver, so no external resources are
        /// fetched. Returns the text of the first direct child of the root that is named Name.
        /// Returns an empty string when there is no such child or when loading throws; the
        /// exception is only printed to the console.
        /// </summary>
        static private string GetPhysicalObjectName(string filename) {
            string name = "";
            // Read XML
            try {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(DropTeamProcess.Instance.InstallPath + "data\\" + filename);
                foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes) {
                    XmlElement element = node as XmlElement;
                    if (element != null && element.Name == "Name") {
                        name = GetElementText(element);
                        break;
                    }
                }
            } catch (Exception e) {
                Console.Out.WriteLine(e.ToString());
            }
            return name;
        }
        public override void Write(XmlElement parent) {
            XmlElement element = CreateElement(parent, "PhysicalObject");
            Write(element, "Filename", mFilename);
            Write(element, "Location", mLocation);
            // A negative facility is left out of the output, and Read passes -1 as the extra
            // argument for Facility. The int is written as a float, and Read casts it back to int.
            if (mFacility >= 0)
                Write(element, "Facility", (float)mFacility);
            // Facing is written only when some component is nonzero, so a zero facing produces no
            // element.
            if (mFacing.x != 0 || mFacing.y != 0 || mFacing.z != 0)
                Write(element, "Facing", mFacing);
            Write(element, "PlaceOnGround", mPlaceOnGround);
        }
        public override void Read(XmlElement rootElement) {
            mFilename = GetChildText(rootElement, "Filename", true);
            mLocation = GetChildVec3(rootElement, "Location", true);
            mFacility = (int)GetChildFloat(rootElement, "Facility", false, -1);
            mFacing = GetChildVec3(rootElement, "Facing", false);
            mPlaceOnGround = GetChildBool(rootElement, "PlaceOnGround", false, true);
        }

        public Vec3 Location {
            get { return mLocation; }
            set { mLocation = value; }
        }

        [Required(true)]
        [Filename(true)]
        public string Filename {
            get { return mFilename; }
            set { mFilename = value; }
        }

        public int Facility {
            get { return mFacility; }
            set { mFacility = value; }
        }
        
        public Vec3 Facing {
            get { return mFacing; }
            set { mFacing = value; }
        }

        public bool PlaceOnGround {
            get { return mPlaceOnGround; }
            set { mPlaceOnGround = value; }
        }
    }
}
