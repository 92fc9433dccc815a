/*
 * Stores one team's deployment area as a team number and two corner points. It reads and writes
 * these values as XML through the PersistentObject helpers. Write nests the three values under a
 * new DeploymentZone element, and Read expects to be given that element.
 */
namespace DropTeamEditor
{
	using System;
	using System.Xml;

	public class DeploymentZone : PersistentObject
	{
		private int mTeamID;
		private Vec3 mMin;
		private Vec3 mMax;

		public DeploymentZone()
		{
		}

		public override void Read(XmlElement rootElement)
		{
			// TeamID is stored in the file as a float, so the cast truncates it; for example, 1.7
			// reads back as 1.
			mTeamID = (int)GetChildFloat(rootElement, "TeamID", true);
			mMin = GetChildVec3(rootElement, "MinPosition", true);
			mMax = GetChildVec3(rootElement, "MaxPosition", true);
		}

		public override void Write(XmlElement parent)
		{
			XmlElement child = CreateElement(parent, "DeploymentZone");
			Write(child, "TeamID", (float)mTeamID);
			Write(child, "MinPosition", mMin);
			Write(child, "MaxPosition", mMax);
		}

		public int TeamID
		{
			get { return mTeamID; }
			set 
			{
				// Only teams 0 and 1 are accepted; any other value throws and leaves the current
				// team unchanged.
				if(value == 0 || value == 1)
				{
					mTeamID = value;
				}
				else
				{
					throw new ApplicationException("TeamID must be 0 or 1");
				}
			}
		}

		public Vec3 Min
		{
			get { return mMin; }
			set { mMin = value; }
		}

		public Vec3 Max
		{
			get { return mMax; }
			set { mMax = value; }
		}
	}
}
