/*
 * Holds the settings of one water surface grid and moves them to and from XML through the
 * PersistentObject helpers. Read fills every field from child elements. Write emits a WaterVolume
 * element whose children use the same names Read looks up. CheckComplete adds grid-size checks to
 * the base checks and reports problems as text. The properties expose the fields to the editor
 * without validation, so bad values only show up when CheckComplete runs.
 */
using System;
using System.Xml;

namespace DropTeamEditor
{
	public class WaterVolume : PersistentObject
	{
		/// <summary>
		/// Position of the volume, stored as read from the "x" and "y" children.
		/// </summary>
		private float mPositionX = 0;
		private float mPositionY = 0;



		/// <summary>
		/// Grid size in vertices; CheckComplete requires each one to be a power of two plus one.
		/// </summary>
		private int mWidthVertices = 0;
		private int mHeightVertices = 0;
		private float mVertexSpacing = 0;

		private float mPerlinRange = 0;
		private float mAmplitude = 0;
		private float mElevation = 0;

		private Vec3 mColor;
		private float mAlpha;

		/// <summary>
		/// A new volume starts with bounds of plus or minus 99999; Read overwrites them with
		/// whatever the MinX to MaxY lookups return.
		/// </summary>
		private float mMinX = -99999;
		private float mMaxX = 99999;
		private float mMinY = -99999;
		private float mMaxY = 99999;

		private string mBaseTexture = null;
		private bool mForceFixedFunction = false;
		private bool mIsGlowing = false;

		public WaterVolume()
		{
		}

		/// <summary>
		/// The last argument is true for position, grid size, vertex spacing and alpha, and false
		/// for every other value.
		/// </summary>
		public override void Read(XmlElement rootElement)
		{
			this.mPositionX = GetChildFloat(rootElement, "x", true);
			this.mPositionY = GetChildFloat(rootElement, "y", true);
			// Vertex counts are read as floats and then truncated by the int cast, so 257.9
			// becomes 257.
			this.mWidthVertices	 = (int)GetChildFloat(rootElement, "WidthVertices", true);
			this.mHeightVertices = (int)GetChildFloat(rootElement, "HeightVertices", true);
			this.mVertexSpacing  = GetChildFloat(rootElement, "VertexSpacing", true);
			
			this.mPerlinRange    = GetChildFloat(rootElement, "PerlinRange", false);
			this.mAmplitude		 = GetChildFloat(rootElement, "Amplitude", false);
			
			this.mElevation		 = GetChildFloat(rootElement, "Elevation", false);
			this.mColor			 = GetChildVec3(rootElement, "Color", false);
			
			this.mAlpha			 = GetChildFloat(rootElement, "Alpha", true);
			
			this.mMinX			 = GetChildFloat(rootElement, "MinX", false);
			this.mMinY			 = GetChildFloat(rootElement, "MinY", false);
			this.mMaxX			 = GetChildFloat(rootElement, "MaxX", false);
			this.mMaxY			 = GetChildFloat(rootElement, "MaxY", false);
			
			this.mBaseTexture	 = GetChildText(rootElement, "BaseTexture", false);
			this.mForceFixedFunction = GetChildBool(rootElement, "ForceFixedFunction", false);
			this.mIsGlowing		 = GetChildBool(rootElement, "IsGlowing", false);
		}

		/// <summary>
		/// Every value goes out as a child of one new element under parent, using the names that
		/// Read expects.
		/// </summary>
		public override void Write(XmlElement parent)
		{
			XmlElement element = CreateElement(parent, "WaterVolume");

				Write(element, "x",				this.mPositionX);
				Write(element, "y",				this.mPositionY);
				// The counts are cast to float so that they are written the same way Read parses
				// them.
				Write(element, "WidthVertices",  (float)this.mWidthVertices);
				Write(element, "HeightVertices", (float)this.mHeightVertices);
				Write(element, "VertexSpacing",	this.mVertexSpacing);
				
				Write(element, "PerlinRange",	this.mPerlinRange);
				Write(element, "Amplitude",		this.mAmplitude);
				
				Write(element, "Elevation",		this.mElevation);
				Write(element, "Color",			this.mColor);

				Write(element, "Alpha",			this.mAlpha);
				
				Write(element, "MinX",			this.mMinX);
				Write(element, "MinY",			this.mMinY);
				Write(element, "MaxX",			this.mMaxX);
				Write(element, "MaxY",			this.mMaxY);
				
				// BaseTexture is skipped when it is null or empty, and ForceFixedFunction is
				// skipped when it is false, while IsGlowing is always written.
				if (this.mBaseTexture != null && this.mBaseTexture.Length > 0)
					Write(element, "BaseTexture",	this.mBaseTexture);
				if (this.mForceFixedFunction)
					Write(element, "ForceFixedFunction", this.mForceFixedFunction);
				Write(element, "IsGlowing",		this.mIsGlowing);
		}

		/// <summary>
		/// Nothing is thrown here, so callers must inspect missingItems afterwards; each bad
		/// dimension appends one line to it.
		/// </summary>
		public override void CheckComplete(ref string missingItems)
		{
			base.CheckComplete(ref missingItems);

			if (!IsPowerOf2Plus1(this.mWidthVertices))
				missingItems += "> The WidthVertices value for water volumes must be a power of 2 plus 1 (such as 257,513,1025, etc.) - there is now a water volume with an illegal WidthVertices of " + this.mWidthVertices + "\r\n";

			if (!IsPowerOf2Plus1(this.mHeightVertices))
				missingItems += "> The HeightVertices value for water volumes must be a power of 2 plus 1 (such as 257,513,1025, etc.) - there is now a water volume with an illegal HeightVertices of " + this.mHeightVertices + "\r\n";
		}


		public float				PositionX				{ get { return this.mPositionX; } 				set { this.mPositionX = value; } }
		public float				PositionY				{ get { return this.mPositionY; } 				set { this.mPositionY = value; } }


		/// <summary>
		/// These setters accept any value; an illegal size is only reported by CheckComplete.
		/// </summary>
		public int					WidthVertices			{ get { return this.mWidthVertices; }		set { this.mWidthVertices = value; } }
		public int					HeightVertices			{ get { return this.mHeightVertices; }		set { this.mHeightVertices = value; } }
		[Required(true)]
		public float				VertexSpacing			{ get { return this.mVertexSpacing; }		set { this.mVertexSpacing = value; } }

		public float				PerlinRange				{ get { return this.mPerlinRange; }			set { this.mPerlinRange = value; } }
		public float				Amplitude				{ get { return this.mAmplitude; }			set { this.mAmplitude = value; } }
		public float				Elevation				{ get { return this.mElevation; }			set { this.mElevation = value; } }
		public Vec3				Color					{ get { return this.mColor; }				set { this.mColor = value; } }
		public float				Alpha					{ get { return this.mAlpha; }				set { this.mAlpha = value; } }
		
		public float				MinX					{ get { return this.mMinX; }				set { this.mMinX = value; } }
		public float				MaxX					{ get { return this.mMaxX; }				set { this.mMaxX = value; } }
		public float				MinY					{ get { return this.mMinY; }				set { this.mMinY = value; } }
		public float				MaxY					{ get { return this.mMaxY; }				set { this.mMaxY = value; } }
		
		[Filename(true)]
		public string				BaseTexture				{ get { return this.mBaseTexture; }			set { this.mBaseTexture = value; } }
		public bool					ForceFixedFunction		{ get { return this.mForceFixedFunction; }	set { this.mForceFixedFunction = value; } }
		public bool					IsGlowing				{ get { return this.mIsGlowing; }			set { this.mIsGlowing = value; } }


		/// <summary>
		/// Compares the number with 2^exponent + 1 for exponents 0 through 1023 and stops at the
		/// first match. For example, 257 matches at exponent 8, and 2 and 3 match at exponents 0
		/// and 1. Values such as 0, 1 and negatives never match, so the loop scans all 1024
		/// exponents before returning false.
		/// </summary>
		private bool IsPowerOf2Plus1(double number)
		{
			bool found = false;

			for (int exponent = 0; exponent < 1024 && found == false; exponent++)
				if ( Math.Pow(2, exponent) + 1 == number)
					found = true;

			return found;
		}
	}
}
