/*
 * Holds one game type's settings and moves them to and from a GameType XML element. Read fills
 * scalar fields from named children, then collects VictoryCondition, DeploymentZone and
 * FacilityOwnership children into lists, plus an optional AllFacilityOwnership account and
 * Inventory. Write emits the same names but skips values that sit at their empty state, so the
 * output stays sparse, and it hands each nested object to that object's own Write. CheckComplete
 * adds a rule that the objective text is given either once for both teams or separately for each
 * team.
 */
using System;
using System.Collections;
using System.Xml;

namespace DropTeamEditor
{
	public class GameType : PersistentObject
	{
        private string mName;

        private Vec3 mFlag1Location;
        private Vec3 mFlag2Location;
        private string mObjectiveText;
        private string mObjectiveTextTeam0;
        private string mObjectiveTextTeam1;
        private float mTeam0DeploymentRadius;
        private float mTeam1DeploymentRadius;
        /// <summary>
        /// The deployment zone, victory condition and facility ownership lists are created empty
        /// with the object, so they are never null.
        /// </summary>
        private ArrayList mDeploymentZones = new ArrayList();
        private Vec3 mTeam0Home;
        private Vec3 mTeam1Home;
        private float mTeam0InitialScore;
        private float mTeam1InitialScore;
        private float mTeam0NumDropships;
        private float mTeam1NumDropships;
        private ArrayList mVictoryConditions = new ArrayList();
        private ArrayList mFacilityOwnerships = new ArrayList();
        /// <summary>
        /// -1 means there is no AllFacilityOwnership element; any other value is written as one.
        /// </summary>
        private int mAllFacilityOwnership = -1;
        /// <summary>
        /// Starts true on a new object and is written on every Write, whether true or false.
        /// </summary>
        private bool mIsResupplyAllowed = true;
        /// <summary>
        /// Stays null unless an Inventory child was read; only a non-null inventory is written.
        /// </summary>
        private Inventory mInventory = null;


		public GameType()
		{
		}

        [Required(true)]
        public string Name { get { return mName; } set { mName = value; } }

        /// <summary>
        /// The lists are appended to and never cleared, so Read expects a freshly built object;
        /// reading twice would hold each entry twice.
        /// </summary>
        public override void Read(XmlElement rootElement)
        {
            mName = GetChildText(rootElement, "GameTypeName", true);
            mFlag1Location = GetChildVec3(rootElement, "Flag1Location", false);
            mFlag2Location = GetChildVec3(rootElement, "Flag2Location", false);
            mTeam0Home = GetChildVec3(rootElement, "Team0HomePosition", false);
            mTeam1Home = GetChildVec3(rootElement, "Team1HomePosition", false);
            mTeam0DeploymentRadius = GetChildFloat(rootElement, "Team0DeploymentRadius", false);
            mTeam1DeploymentRadius = GetChildFloat(rootElement, "Team1DeploymentRadius", false);
            mTeam0InitialScore = GetChildFloat(rootElement, "Team0InitialScore", false);
            mTeam1InitialScore = GetChildFloat(rootElement, "Team1InitialScore", false);
            mTeam0NumDropships = GetChildFloat(rootElement, "Team0NumDropships", false);
            mTeam1NumDropships = GetChildFloat(rootElement, "Team1NumDropships", false);
            
            mObjectiveText = GetChildText(rootElement, "ObjectiveText", false);
            mObjectiveTextTeam0 = GetChildText(rootElement, "ObjectiveTextTeam0", false);
            mObjectiveTextTeam1 = GetChildText(rootElement, "ObjectiveTextTeam1", false);

            mIsResupplyAllowed = GetChildBool(rootElement, "ResupplyAllowed", false, true);

            // Each child kind gets its own pass, so each list keeps document order for its kind
            // even when kinds are interleaved in the XML.
            foreach (XmlNode node in rootElement.ChildNodes)
            {
                XmlElement childElement = node as XmlElement;
                if (childElement != null && childElement.Name == "VictoryCondition")
                {
                    VictoryCondition victoryCondition = new VictoryCondition();
                    victoryCondition.Read(childElement);
                    mVictoryConditions.Add(victoryCondition);
                }
            }

            foreach (XmlNode node in rootElement.ChildNodes)
            {
                XmlElement childElement = node as XmlElement;
                if (childElement != null && childElement.Name == "DeploymentZone")
                {
                    DeploymentZone deploymentZone = new DeploymentZone();
                    deploymentZone.Read(childElement);
                    mDeploymentZones.Add(deploymentZone);
                }
            }

            foreach (XmlNode node in rootElement.ChildNodes)
            {
                XmlElement childElement = node as XmlElement;
                if (childElement != null && childElement.Name == "FacilityOwnership")
                {
                    FacilityOwnership facilityOwnership = new FacilityOwnership();
                    facilityOwnership.Read(childElement);
                    mFacilityOwnerships.Add(facilityOwnership);
                }
            }

            // If the element appears more than once, the last one wins; its AccountID is required
            // and truncated to an int, so 4.0 becomes 4.
            foreach (XmlNode node in rootElement.ChildNodes)
            {
                XmlElement childElement = node as XmlElement;
                if (childElement != null && childElement.Name == "AllFacilityOwnership")
                {
                    mAllFacilityOwnership = (int)GetChildFloat(childElement, "AccountID", true);
                }
            }

            // Likewise, a later Inventory child replaces an earlier one rather than adding to it.
            foreach (XmlNode node in rootElement.ChildNodes)
            {
                XmlElement childElement = node as XmlElement;
                if (childElement != null && childElement.Name == "Inventory")
                {
                    mInventory = new Inventory();
                    mInventory.Read(childElement);
                }
            }
        }

        public override void Write(XmlElement parent)
        {
            // Vectors are skipped when all three parts are zero, radii and dropship counts when
            // they are not above zero, and texts when null or empty. The name, the two initial
            // scores and ResupplyAllowed are always written. For example, a flag at (0, 5, 0) is
            // written but one at (0, 0, 0) is not.
            XmlElement rootElement = CreateElement(parent, "GameType");

            Write(rootElement, "GameTypeName", mName);

            if (mFlag1Location.x != 0 || mFlag1Location.y != 0 || mFlag1Location.z != 0)
                Write(rootElement, "Flag1Location", mFlag1Location);
            if (mFlag2Location.x != 0 || mFlag2Location.y != 0 || mFlag2Location.z != 0)
                Write(rootElement, "Flag2Location", mFlag2Location);
            if (mTeam0Home.x != 0 || mTeam0Home.y != 0 || mTeam0Home.z != 0)
                Write(rootElement, "Team0HomePosition", mTeam0Home);
            if (mTeam1Home.x != 0 || mTeam1Home.y != 0 || mTeam1Home.z != 0)
                Write(rootElement, "Team1HomePosition", mTeam1Home);
            if (mTeam0DeploymentRadius > 0)
                Write(rootElement, "Team0DeploymentRadius", mTeam0DeploymentRadius);
            if (mTeam1DeploymentRadius > 0)
                Write(rootElement, "Team1DeploymentRadius", mTeam1DeploymentRadius);
            Write(rootElement, "Team0InitialScore", mTeam0InitialScore);
            Write(rootElement, "Team1InitialScore", mTeam1InitialScore);
            if (mTeam0NumDropships > 0)
                Write(rootElement, "Team0NumDropships", mTeam0NumDropships);
            if (mTeam1NumDropships > 0)
                Write(rootElement, "Team1NumDropships", mTeam1NumDropships);

            if (mObjectiveText != null && mObjectiveText.Length > 0)
                Write(rootElement, "ObjectiveText", mObjectiveText);
            if (mObjectiveTextTeam0 != null && mObjectiveTextTeam0.Length > 0)
                Write(rootElement, "ObjectiveTextTeam0", mObjectiveTextTeam0);
            if (mObjectiveTextTeam1 != null && mObjectiveTextTeam1.Length > 0)
                Write(rootElement, "ObjectiveTextTeam1", mObjectiveTextTeam1);

            Write(rootElement, "ResupplyAllowed", mIsResupplyAllowed);

            // Written as a nested element holding an AccountID child, which is the shape Read
            // looks for.
            if (mAllFacilityOwnership != -1)
            {
                XmlElement allFacElement = CreateElement(rootElement, "AllFacilityOwnership");

                Write(allFacElement, "AccountID", (float)mAllFacilityOwnership);
            }

            // Nested objects follow the scalar values, grouped by kind, so a round trip can
            // reorder children relative to the source file.
            foreach (VictoryCondition victoryCondition in mVictoryConditions)
                victoryCondition.Write(rootElement);

            foreach (DeploymentZone deploymentZone in mDeploymentZones)
                deploymentZone.Write(rootElement);
            
            foreach (FacilityOwnership facilityOwnership in mFacilityOwnerships)
                facilityOwnership.Write(rootElement);

            if (mInventory != null)
                mInventory.Write(rootElement);
        }

        /// <summary>
        /// Runs the base checks first, then appends at most one of two messages, each starting with
        /// "&gt; " and ending in CRLF. The text passes only when the common text alone is set, or
        /// when both team texts are set and the common text is empty.
        /// </summary>
        public override void CheckComplete(ref String missingItems)
        {
            base.CheckComplete (ref missingItems);
            // Fails when the common text is empty and either team text is empty: common empty,
            // Team0 "Attack" and Team1 empty gives this message.
            if ((mObjectiveText == null || mObjectiveText.Length == 0) &&
                    (mObjectiveTextTeam0 == null || mObjectiveTextTeam0.Length == 0 ||
                     mObjectiveTextTeam1 == null || mObjectiveTextTeam1.Length == 0))
                missingItems += "> A game type is missing its objective text; either the common ObjectiveText for both " +
                                "teams should be filled in, OR the specific ObjectiveText for each team should be filled in\r\n";

            // Fails when the common text is set alongside any team text: common "Hold" with Team1
            // "Defend" gives this message even if Team0 is empty.
            if ((mObjectiveText != null && mObjectiveText.Length > 0) && 
                    ((mObjectiveTextTeam0 != null && mObjectiveTextTeam0.Length > 0) ||
                     (mObjectiveTextTeam1 != null && mObjectiveTextTeam1.Length > 0)))
                missingItems += "> A game type has both the common objective text AND the team specific " +
                                "objective texts filled in; either the common ObjectiveText for both " +
                                "teams should be filled in, OR the specific ObjectiveText for each team " +
                                "should be filled in\r\n";
        }

        public Vec3 Flag1Location { get { return mFlag1Location; } set { mFlag1Location = value; } }
        public Vec3 Flag2Location { get { return mFlag2Location; } set { mFlag2Location = value; } }
        public string ObjectiveText { get { return(mObjectiveText); } set { mObjectiveText = value; } }
        public string ObjectiveTextTeam0 { get { return(mObjectiveTextTeam0); } set { mObjectiveTextTeam0 = value; } }
        public string ObjectiveTextTeam1 { get { return(mObjectiveTextTeam1); } set { mObjectiveTextTeam1 = value; } }
        public float Team0DeploymentRadius { get { return mTeam0DeploymentRadius; } set { mTeam0DeploymentRadius = value; } }
        public float Team1DeploymentRadius { get { return mTeam1DeploymentRadius; } set { mTeam1DeploymentRadius = value; } }
        /// <summary>
        /// The lists are returned live and have no setter, so callers edit the game type by adding
        /// to or removing from them directly.
        /// </summary>
        public ArrayList VictoryConditions { get { return(mVictoryConditions); } }
        public ArrayList DeploymentZones { get { return(mDeploymentZones); } }
        public Vec3 Team0Home { get { return mTeam0Home; } set { mTeam0Home = value; } }
        public Vec3 Team1Home { get { return mTeam1Home; } set { mTeam1Home = value; } }
        public float Team0InitialScore { get { return mTeam0InitialScore; } set { mTeam0InitialScore = value; } }
        public float Team1InitialScore { get { return mTeam1InitialScore; } set { mTeam1InitialScore = value; } }
        /// <summary>
        /// Dropship counts are floats and are written only when above zero.
        /// </summary>
        public float Team0NumDropships { get { return mTeam0NumDropships; } set { mTeam0NumDropships = value; } }
        public float Team1NumDropships { get { return mTeam1NumDropships; } set { mTeam1NumDropships = value; } }
        public int AllFacilityOwnership { get { return mAllFacilityOwnership; } set { mAllFacilityOwnership = value; } }
        public bool IsResupplyAllowed { get { return mIsResupplyAllowed; } set { mIsResupplyAllowed = value; } }
    }
}
