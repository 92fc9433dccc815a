/*
 * Stores one victory condition and saves it to or loads it from XML through the PersistentObject
 * helpers, with each value as a child of a "VictoryCondition" element. Write and Read must use the
 * same element names, and several of these differ from the property names: AwardScore is "Score",
 * EvaluatePeriod is "EvaluateFrequency" and IsSingleOccupier is "SingleOccupier". Read takes
 * TypeName first because its value picks the arguments passed for MaxPoints, TeamID and
 * PenaltyFactor. The properties are plain accessors over the fields and perform no checks.
 */
using System;
using System.Xml;

namespace DropTeamEditor
{
    public class VictoryCondition : PersistentObject
    {
        public VictoryCondition()
        {
        }

        /// <summary>
        /// Creates one "VictoryCondition" element under parent and fills it with one child element
        /// per field.
        /// </summary>
        public override void Write(XmlElement parent)
        {
            // Read passes each element name explicitly, so renaming an element here without the
            // same change in Read loses that value on load.
            XmlElement rootElement = PersistentObject.CreateElement(parent, "VictoryCondition");
            PersistentObject.Write(rootElement, "StartTime", this.mStartTime);
            PersistentObject.Write(rootElement, "Score", this.mAwardScore);
            PersistentObject.Write(rootElement, "EvaluateFrequency", this.mEvaluatePeriod);
            PersistentObject.Write(rootElement, "TypeName", this.mTypeName);
            PersistentObject.Write(rootElement, "MaxPoints", this.mMaxPoints);
            // TeamID is written as a float and Read casts it back to int, so a team ID of -1 is
            // written as -1f and read back as -1.
            PersistentObject.Write(rootElement, "TeamID", (float)this.mTeamID);
            PersistentObject.Write(rootElement, "PenaltyFactor", this.mPenaltyFactor);
            PersistentObject.Write(rootElement, "TargetLocation", this.mTargetLocation);
            PersistentObject.Write(rootElement, "TargetDistance", this.mTargetDistance);
            // Optional text fields are written only when they are non-null and non-empty, whereas
            // TypeName is written in every case.
            if(this.mObjectiveName != null && this.mObjectiveName.Length > 0)
            {
                PersistentObject.Write(rootElement, "ObjectiveName", this.mObjectiveName);
            }
            // SingleOccupier is written every time, even when its value is false.
            PersistentObject.Write(rootElement, "SingleOccupier", this.mIsSingleOccupier);
            if(this.mSpecificPhysicalObjectName != null && this.mSpecificPhysicalObjectName.Length > 0)
            {
                PersistentObject.Write(rootElement, "SpecificPhysicalObjectName", this.mSpecificPhysicalObjectName);
            }
            if(this.mPhysicalObjectName != null && this.mPhysicalObjectName.Length > 0)
            {
                PersistentObject.Write(rootElement, "PhysicalObjectName", this.mPhysicalObjectName);
            }
            if(this.mHumanReadableObjectName != null && this.mHumanReadableObjectName.Length > 0)
            {
                PersistentObject.Write(rootElement, "HumanReadableObjectName", this.mHumanReadableObjectName);
            }
        }
        
        /// <summary>
        /// Read takes the "VictoryCondition" element itself, whereas Write takes that element's
        /// parent and creates the element.
        /// </summary>
        public override void Read(XmlElement rootElement)
        {
            this.mStartTime = PersistentObject.GetChildFloat(rootElement, "StartTime", false);
            this.mAwardScore = PersistentObject.GetChildFloat(rootElement, "Score", false);
            this.mEvaluatePeriod = PersistentObject.GetChildFloat(rootElement, "EvaluateFrequency", false);
            // TypeName is the only field read with this flag set to true, and it is also the only
            // property marked Required.
            this.mTypeName = PersistentObject.GetChildText(rootElement, "TypeName", true);
            // The string comparison is ordinal and case-sensitive: "Proximity" gets 999999 as the
            // MaxPoints argument, and any other name, including null or "proximity", gets 50000.
            this.mMaxPoints = PersistentObject.GetChildFloat(rootElement, "MaxPoints", false, this.mTypeName == "Proximity" ? 999999f : 50000f);
            // For "Facility" the TeamID argument is -1 and the PenaltyFactor argument is 2; every
            // other type gets 0 and 0.5.
            this.mTeamID = (int) PersistentObject.GetChildFloat(rootElement, "TeamID", false, this.mTypeName == "Facility" ? -1f : 0f);
            this.mPenaltyFactor = PersistentObject.GetChildFloat(rootElement, "PenaltyFactor", false, this.mTypeName == "Facility" ? 2f : 0.5f);
            this.mTargetLocation = PersistentObject.GetChildVec3(rootElement, "TargetLocation", false);
            this.mTargetDistance = PersistentObject.GetChildFloat(rootElement, "TargetDistance", false);
            this.mObjectiveName = PersistentObject.GetChildText(rootElement, "ObjectiveName", false);
            this.mIsSingleOccupier = PersistentObject.GetChildBool(rootElement, "SingleOccupier", false, false);
            this.mSpecificPhysicalObjectName = PersistentObject.GetChildText(rootElement, "SpecificPhysicalObjectName", false);
            this.mPhysicalObjectName = PersistentObject.GetChildText(rootElement, "PhysicalObjectName", false);
            this.mHumanReadableObjectName = PersistentObject.GetChildText(rootElement, "HumanReadableObjectName", false);
        }
        
        [Required(true)]
        public String TypeName
        {
            get
            {
                return this.mTypeName;
            }
            set
            {
                this.mTypeName = value;
            }
        }

        public bool IsSingleOccupier
        {
            get
            {
                return this.mIsSingleOccupier;
            }
            set
            {
                this.mIsSingleOccupier = value;
            }
        }

        public String SpecificPhysicalObjectName
        {
            get
            {
                return this.mSpecificPhysicalObjectName;
            }
            set
            {
                this.mSpecificPhysicalObjectName = value;
            }
        }

        public String PhysicalObjectName
        {
            get
            {
                return this.mPhysicalObjectName;
            }
            set
            {
                this.mPhysicalObjectName = value;
            }
        }

        public String HumanReadableObjectName
        {
            get
            {
                return this.mHumanReadableObjectName;
            }
            set
            {
                this.mHumanReadableObjectName = value;
            }
        }

        /// <summary>
        /// TeamID is an int in memory but a float in the XML, so integers up to 16,777,216 in
        /// magnitude survive the round trip exactly.
        /// </summary>
        public int TeamID
        {
            get
            {
                return this.mTeamID;
            }
            set
            {
                this.mTeamID = value;
            }
        }
        
        public float StartTime
        {
            get
            {
                return this.mStartTime;
            }
            set
            {
                this.mStartTime = value;
            }
        }
        public float AwardScore
        {
            get
            {
                return this.mAwardScore;
            }
            set
            {
                this.mAwardScore = value;
            }
        }
        public float EvaluatePeriod
        {
            get
            {
                return this.mEvaluatePeriod;
            }
            set
            {
                this.mEvaluatePeriod = value;
            }
        }
        public float MaxPoints
        {
            get
            {
                return this.mMaxPoints;
            }
            set
            {
                this.mMaxPoints = value;
            }
        }
        public float PenaltyFactor
        {
            get
            {
                return this.mPenaltyFactor;
            }
            set
            {
                this.mPenaltyFactor = value;
            }
        }
        /// <summary>
        /// The getter returns the stored reference, so changing x, y or z on the result also
        /// changes this condition's target.
        /// </summary>
        public Vec3 TargetLocation
        {
            get
            {
                return this.mTargetLocation;
            }
            set
            {
                this.mTargetLocation = value;
            }
        }
        public float TargetDistance
        {
            get
            {
                return this.mTargetDistance;
            }
            set
            {
                this.mTargetDistance = value;
            }
        }
        public String ObjectiveName
        {
            get
            {
                return this.mObjectiveName;
            }
            set
            {
                this.mObjectiveName = value;
            }
        }

        private String mTypeName;
        private float mStartTime;
        private float mAwardScore;
        private float mEvaluatePeriod;
        private float mMaxPoints;
        private float mPenaltyFactor;
        /// <summary>
        /// The field stays null until Read or the setter assigns it.
        /// </summary>
        private Vec3 mTargetLocation;
        private float mTargetDistance;
        private String mObjectiveName;
        private bool mIsSingleOccupier;
        private String mSpecificPhysicalObjectName;
        private String mPhysicalObjectName;
        private String mHumanReadableObjectName;
        private int mTeamID;
    }
}
