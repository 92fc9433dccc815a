/*
 * Describes a set of object files to place procedurally, together with terrain-normal limits,
 * separation, probability, a center and radius, average scale, a colour override and a
 * static-group flag, and copies all of it to and from XML. Read fills the fields from the element
 * it is given. Write emits them under a new "ProceduralObject" child of its argument, using the
 * same names.
 */
using System;
using System.Collections;
using System.Xml;

namespace DropTeamEditor
{
	public class ProceduralObject : PersistentObject
	{
		private ArrayList				mObjects = new ArrayList();
		private float					mMaxNormal;
		private float					mMinNormal;
		private float					mSeparationDistance;
		private float					mProbability;
		private Vec3					mCenter;
		private float					mRadius;
		private bool					mIsStaticGroup;
		private float					mAverageScale;
		private Vec3					mColorOverride;

		public ProceduralObject()
		{
		}

		public override void Read(XmlElement rootElement)
		{
			// The last argument gives the two normal limits the values 1 and 0 as defaults; the
			// other values pass only true or false.
			mMaxNormal = GetChildFloat( rootElement, "MaxTerrainNormal", false, 1 );
			mMinNormal = GetChildFloat( rootElement, "MinTerrainNormal", false, 0 );
			mSeparationDistance = GetChildFloat( rootElement, "SeparationDistance", true );
			mProbability = GetChildFloat( rootElement, "Probability", true );
			mCenter = GetChildVec3( rootElement, "Center", true );
			mRadius = GetChildFloat( rootElement, "Radius", true );
			mAverageScale = GetChildFloat( rootElement, "AverageScale", true );
			mColorOverride = GetChildVec3( rootElement, "ColorOverride", false );

			mIsStaticGroup = GetChildBool( rootElement, "StaticGroup", false, false );

			// Each child element named Object adds its text to the list, in document order. The
			// list is not cleared first, so a second Read on the same instance appends to the
			// entries already there.
			foreach ( XmlNode node in rootElement.ChildNodes )
			{
				XmlElement element = node as XmlElement;
				if ( element != null && element.Name == "Object" )
				{
					mObjects.Add( GetElementText( element ) );
				}
			}
		}

		public override void Write(System.Xml.XmlElement parent)
		{
			XmlElement rootElement = CreateElement( parent, "ProceduralObject" );

			Write( rootElement, "MaxTerrainNormal", mMaxNormal );
			Write( rootElement, "MinTerrainNormal", mMinNormal );
			Write( rootElement, "SeparationDistance", mSeparationDistance );
			Write( rootElement, "Probability", mProbability );
			Write( rootElement, "Center", mCenter );
			Write( rootElement, "Radius", mRadius );
			Write( rootElement, "AverageScale", mAverageScale );
			Write( rootElement, "ColorOverride", mColorOverride );
			Write( rootElement, "StaticGroup", mIsStaticGroup );

			// Object filenames follow the scalar values, one Object element each. The loop casts
			// every entry to string, so a non-string entry in the list throws.
			foreach ( string objectFilename in mObjects )
				Write( rootElement, "Object", objectFilename );
		}

		/// <summary>
		/// Returns the live list, so callers change what Write emits by adding to or removing from
		/// it.
		/// </summary>
		public ArrayList Objects
		{
			get { return mObjects; }
		}

		public float MaxNormal
		{
			get { return mMaxNormal; }
			set { mMaxNormal = value; }
		}

		public float MinNormal
		{
			get { return mMinNormal; }
			set { mMinNormal = value; }
		}

		public float SeparationDistance
		{
			get { return mSeparationDistance; }
			set { mSeparationDistance = value; }
		}

		public float Probability
		{
			get { return mProbability; }
			set { mProbability = value; }
		}

		public Vec3 Center
		{
			get { return mCenter; }
			set { mCenter = value; }
		}

		public float Radius
		{
			get { return mRadius; }
			set { mRadius = value; }
		}

		public bool IsStaticGroup
		{
			get { return mIsStaticGroup; }
			set { mIsStaticGroup = value; }
		}

		public float AverageScale
		{
			get { return mAverageScale; }
			set { mAverageScale = value; }
		}

		public Vec3 ColorOverride
		{
			get { return mColorOverride; }
			set { mColorOverride = value; }
		}
	}
}
