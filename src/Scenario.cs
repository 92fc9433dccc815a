/*
 * Holds one scenario's world, terrain, fog and sky settings plus lists of the objects placed in
 * it, and converts them to and from an XML document. The filename constructor loads the file and
 * calls Read, which fills fields from child elements by name. Save builds a new document with a
 * Scenario root, calls Write, which emits the same element names, and writes the result into the
 * data folder. One static current scenario is shared across the editor: the default constructor
 * and every successful load replace it, and CurrentScenario asks the main form to open one while
 * it is empty.
 */
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;

namespace DropTeamEditor
{
	public class Scenario : PersistentObject
	{
		/// <summary>
		/// Shared by all instances and never cleared in this class. It is replaced by the default
		/// constructor and by each load whose Read finishes without an exception.
		/// </summary>
		private static Scenario mCurrentScenario;

		/// <summary>
		/// Bare file name with no folder part; Save joins it to the data folder path.
		/// </summary>
		private string mFilename;

		/// <summary>
		/// The only string field given an initial value; the other strings stay null until Read or
		/// a setter assigns them.
		/// </summary>
		private string mDescription = "";
		private string mName;
		private string mIntroImage;

		private float mGravity;

		private float mAtmosphericDensity;

		private string mPlanet;
		private string mStarSystem;

		private string mUnitTexturePrefix;

		private SkyBox mSkyBox = new SkyBox();

		/// <summary>
		/// Holds AmbientSound items; the period below is saved only while this list has at least
		/// one entry.
		/// </summary>
		private ArrayList mAmbientSounds = new ArrayList();
		private ArrayList mParticleEmitters = new ArrayList();
		private float mAmbientSoundPeriod;

		private string mElevationsFilename;
		private string mTextureFilename;
		private string mShadowMapTextureFilename;
		private float mVertexSpacing;
		private float mElevationScale;
		/// <summary>
		/// Held as an int but read and written as a float element, so the value passes through a
		/// float in both directions.
		/// </summary>
		private int mWidthVertices;
		private int mHeightVertices;
		private bool mFlipVerticalAxis;

		private Vec3 mFogColor = new Vec3();
		private float mFogMinDistance;
		private float mFogMaxDistance;
		private float mMaxViewDistance;

		private string mMaskFilename;
		private string mRedMaskDetailTextureFilename;
		private string mGreenMaskDetailTextureFilename;
		private string mBlueMaskDetailTextureFilename;

		private string mPlantTexturesFilename;

		private string mEnvironmentMapBaseFilename;

		/// <summary>
		/// These lists are untyped ArrayLists. Write walks them with typed foreach loops, so an
		/// item of another type throws InvalidCastException when the scenario is saved.
		/// </summary>
		private ArrayList mTerrainTypes = new ArrayList();
		private ArrayList mWaterVolumes = new ArrayList();
		private ArrayList mPhysicalObjects = new ArrayList();

		/// <summary>
		/// The same rule applies here: Write expects only GameType, Trees and ProceduralObject
		/// items in these three lists.
		/// </summary>
		private ArrayList mGameTypes = new ArrayList();
		private ArrayList mTrees = new ArrayList();
		private ArrayList mProceduralObjects = new ArrayList();

		/// <summary>
		/// Becomes current with every field at its default, an empty description and a blank sky box.
		/// </summary>
		public Scenario()
		{
			mCurrentScenario = this;
		}
		
		/// <summary>
		/// Keeps only the part after the last backslash or slash, e.g. "C:\maps\map1.xml" or
		/// "/maps/map1.xml" gives "map1.xml".
		/// Save writes to the data folder under the install path using this name, whatever folder
		/// the file was loaded from.
		/// </summary>
		public Scenario(string filename)
		{
			mFilename = filename;
			// A null filename throws NullReferenceException here, outside the try block, so it
			// reaches the caller instead of being reported through ShowError.
			int index = mFilename.LastIndexOfAny(new char[] {'\\', '/'});
			if(index >= 0)
				mFilename = mFilename.Substring(index+1);
			
			// Any exception from loading or parsing is caught below. Fields assigned before the
			// failure keep their values, and the object does not become current.
			XmlDocument doc = new XmlDocument();
			try
			{
				doc.Load(filename);
				Read(doc.DocumentElement);
				// Set only after Read returns, so a file that fails partway never replaces the
				// current scenario.
				mCurrentScenario = this;
			}
			catch(Exception e)
			{
				// e.Message gives the short text, and e.ToString() adds the exception type and
				// stack trace as detail.
				MainForm.Instance.ShowError(e.Message, e.ToString());
			}
		}
		
		/// <summary>
		/// Returns whatever mCurrentScenario holds after the optional OpenScenario call, so the
		/// result can still be null if that call leaves no scenario set.
		/// </summary>
		public static Scenario CurrentScenario
		{
			get
			{
				if(mCurrentScenario == null)
					MainForm.Instance.OpenScenario();
				return mCurrentScenario;
			}
		}

		/// <summary>
		/// Each read runs BeginValidation, then this object's checks, then the sky box's checks,
		/// all appending to one message, so sky box problems come last. A non-null result is the
		/// collected error text, not a completeness flag.
		/// </summary>
		public string IsComplete
		{
			get
			{	
				string message = "";
				BeginValidation();
				CheckComplete(ref message);
				mSkyBox.CheckComplete(ref message);
				if(message == "")
					message = null;
				return message;	// NULL == success
			}
		}
		
		/// <summary>
		/// Holds the name only, without a folder; it is null for a scenario made with the default
		/// constructor.
		/// </summary>
		public string Filename
		{
			get
			{
				return mFilename;
			}
		}
		
		[FriendlyName("Scenario name (from \"Description\" in the \"World\" group)"), Required(true)]
		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				mName = value;
			}
		}

		[FriendlyName("Scenario description (from \"Description\" in the \"World\" group)"), Required(true)]
		public string Description
		{
			get
			{
				return mDescription;
			}
			set
			{
				mDescription = value;
			}
		}
		
		[FriendlyName("Intro image (from \"Intro Image\" in the \"World\" group)"), Required(true), Filename(true)]
		public string IntroImage
		{
			get
			{
				return mIntroImage;
			}
			set
			{
				mIntroImage = value;
			}
		}
		
		public float Gravity
		{
			get
			{
				return mGravity;
			}
			set
			{
				mGravity = value;
			}
		}
		
		public float AtmosphericDensity
		{
			get
			{
				return mAtmosphericDensity;
			}
			set
			{
				mAtmosphericDensity = value;
			}
		}
		
		[FriendlyName("Planet (from \"Physical Properties\" in the \"World\" group)"), Required(true)]
		public string Planet
		{
			get
			{
				return mPlanet;
			}
			set
			{
				mPlanet = value;
			}
		}
		
		[FriendlyName("Star System (from \"Physical Properties\" in the \"World\" group)"), Required(true)]
		public string StarSystem
		{
			get
			{
				return mStarSystem;
			}
			set
			{
				mStarSystem = value;
			}
		}
		
		[FriendlyName("Unit Texture Prefix (from \"Physical Properties\" in the \"World\" group)"), Required(true)]
		public string UnitTexturePrefix
		{
			get
			{
				return mUnitTexturePrefix;
			}
			set
			{
				mUnitTexturePrefix = value;
			}
		}
		
		/// <summary>
		/// Has no setter. Read assigns a new SkyBox to the field, so a value fetched before Read
		/// does not reflect the loaded data.
		/// </summary>
		[FriendlyName("Sky box (from \"Sky Box\" in the \"World\" group)"), Required(true)]
		public SkyBox SkyBox
		{
			get
			{
				return mSkyBox;
			}
		}
		
		public float AmbientSoundPeriod
		{
			get
			{
				return mAmbientSoundPeriod;
			}
			set
			{
				mAmbientSoundPeriod = value;
			}
		}
		
		/// <summary>
		/// Returns the field itself, so sounds added or removed through it are exactly what Write
		/// saves.
		/// </summary>
		public ArrayList AmbientSounds
		{
			get
			{
				return mAmbientSounds;
			}
		}
		
		public ArrayList ParticleEmitters
		{
			get
			{
				return mParticleEmitters;
			}
		}
		
		[FriendlyName("Elevations Filename (from \"Elevation Data\" in the \"Terrain\" group)"), Required(true), Filename(true)]
		public string ElevationsFilename
		{
			get
			{
				return mElevationsFilename;
			}
			set
			{
				mElevationsFilename = value;
			}
		}
		
		[FriendlyName("Base Texture Filename (from \"Textures\" in the \"Terrain\" group)"), Required(true), Filename(true)]
		public string TextureFilename
		{
			get
			{
				return mTextureFilename;
			}
			set
			{
				mTextureFilename = value;
			}
		}

		[FriendlyName("Shadow Map Filename (from \"Textures\" in the \"Terrain\" group)"), Filename(true)]
		public string ShadowMapTextureFilename
		{
			get
			{
				return mShadowMapTextureFilename;
			}
			set
			{
				mShadowMapTextureFilename = value;
			}
		}
		
		[FriendlyName("Vertex Spacing (from \"Elevation Data\" in the \"Terrain\" group)"), Required(true)]
		public float VertexSpacing
		{
			get
			{
				return mVertexSpacing;
			}
			set
			{
				mVertexSpacing = value;
			}
		}
		
		[FriendlyName("Elevation Scale (from \"Elevation Data\" in the \"Terrain\" group)"), Required(true)]
		public float ElevationScale
		{
			get
			{
				return mElevationScale;
			}
			set
			{	
				mElevationScale = value;
			}
		}
		
		[FriendlyName("Width Vertices (from \"Elevation Data\" in the \"Terrain\" group)"), Required(true)]
		public int WidthVertices
		{
			get
			{
				return mWidthVertices;
			}
			set
			{
				mWidthVertices = value;
			}
		}
		
		[FriendlyName("Height Vertices (from \"Elevation Data\" in the \"Terrain\" group)"), Required(true)]
		public int HeightVertices
		{
			get
			{
				return mHeightVertices;
			}
			set
			{	
				mHeightVertices = value;
			}
		}
		
		public bool FlipVerticalAxis
		{
			get
			{
				return mFlipVerticalAxis;
			}
			set
			{
				mFlipVerticalAxis = value;
			}
		}
		
		public float FogMinDistance
		{
			get
			{
				return mFogMinDistance;
			}
			set
			{
				mFogMinDistance = value;
			}
		}
		
		public float FogMaxDistance
		{
			get
			{
				return mFogMaxDistance;
			}
			set
			{
				mFogMaxDistance = value;
			}
		}
		
		public float MaxViewDistance
		{
			get
			{
				return mMaxViewDistance;
			}
			set
			{
				mMaxViewDistance = value;
			}
		}
		
		[FriendlyName("Mask Texture Filename (from \"Textures\" in the \"Terrain\" group)"), Required(true), Filename(true)]
		public string MaskFilename
		{
			get
			{
				return mMaskFilename;
			}
			set
			{
				mMaskFilename = value;
			}
		}

		
		[FriendlyName("Red Mask Texture Filename (from \"Textures\" in the \"Terrain\" group)"), Filename(true)]
		public string RedMaskDetailTextureFilename
		{
			get
			{
				return mRedMaskDetailTextureFilename;
			}
			set
			{
				mRedMaskDetailTextureFilename = value;
			}
		}
		
		[FriendlyName("Green Mask Texture Filename (from \"Textures\" in the \"Terrain\" group)"), Filename(true)]
		public string GreenMaskDetailTextureFilename
		{
			get
			{
				return mGreenMaskDetailTextureFilename;
			}
			set
			{
				mGreenMaskDetailTextureFilename = value;
			}
		}
		
		[FriendlyName("Blue Mask Texture Filename (from \"Textures\" in the \"Terrain\" group)"), Filename(true)]
		public string BlueMaskDetailTextureFilename
		{
			get
			{
				return mBlueMaskDetailTextureFilename;
			}
			set
			{
				mBlueMaskDetailTextureFilename = value;
			}
		}
		
		public Vec3 FogColor
		{
			get
			{
				return mFogColor;
			}
		}

		/// <summary>
		/// The live list, filled from TerrainType elements inside Terrain and written back inside
		/// Terrain by Write.
		/// </summary>
		[FriendlyName("Terrain Types (from \"Terrain Types\" in the \"Terrain\" group)"), Required(true)]
		public ArrayList TerrainTypes
		{
			get
			{
				return mTerrainTypes;
			}
		}
		
		public ArrayList WaterVolumes
		{
			get
			{
				return mWaterVolumes;
			}
		}
		
		public ArrayList PhysicalObjects
		{
			get
			{
				return mPhysicalObjects;
			}
		}

		[FriendlyName("Environment Map Filename (from \"Environment Map\" in the \"Fluids\" group)")]
		public string EnvironmentMapBaseFilename
		{
			get
			{
				return mEnvironmentMapBaseFilename;
			}
			set
			{
				mEnvironmentMapBaseFilename = value;
			}
		}

		[FriendlyName("Game Types (from the \"Scenario\" group)"), Required(true)]
		public ArrayList GameTypes
		{
			get
			{
				return mGameTypes;
			}
		}
		
		public ArrayList Trees
		{
			get
			{
				return mTrees;
			}
		}
		
		/// <summary>
		/// Assumes a fresh object. Scalar fields are overwritten, but every list is appended to
		/// without being cleared, so reading twice into one object doubles each list.
		/// </summary>
		public override void Read(XmlElement rootElement)
		{
			// Description text passes through ParseProse here, and Write passes it through
			// CreateProse.
			mDescription = ParseProse(GetChildText(rootElement, "Description", true));
			mName = GetChildText(rootElement, "Name", true);
			mIntroImage = GetChildText(rootElement, "IntroImage", true);
			mGravity = GetChildFloat(rootElement, "Gravity", true);
			// The element name AtmosphereDensity differs from the property name
			// AtmosphericDensity; Write uses the same element name, so both must change together.
			mAtmosphericDensity = GetChildFloat(rootElement, "AtmosphereDensity", true);
			mUnitTexturePrefix = GetChildText(rootElement, "UnitTexturePrefix", true);
            mPlanet = GetChildText(rootElement, "Planet", true);
            mStarSystem = GetChildText(rootElement, "StarSystem", true);

			// Terrain is required. The elevation values, fog settings, mask files and TerrainType
			// children are all read from inside it, not from the root.
			XmlElement terrain = GetChild(rootElement, "Terrain", true);
			mElevationsFilename = GetChildText(terrain, "ElevationsFilename", true);
			mTextureFilename = GetChildText(terrain, "TextureFilename", true);
			mShadowMapTextureFilename = GetChildText(terrain, "ShadowMapFilename", false);
			mVertexSpacing = GetChildFloat(terrain, "VertexSpacing", true);
			mElevationScale = GetChildFloat(terrain, "ElevationScale", true);
			// Sizes are stored as floats, and the cast truncates toward zero: an element value of
			// 128.9 becomes 128.
			mWidthVertices = (int)GetChildFloat(terrain, "WidthVertices", true);
			mHeightVertices = (int)GetChildFloat(terrain, "HeightVertices", true);
			mFlipVerticalAxis = GetChildBool(terrain, "FlipVerticalAxis", false);

			mFogColor = GetChildVec3(terrain, "FogColor", false);
			mFogMinDistance = GetChildFloat(terrain, "FogMinDistance", false);
			mFogMaxDistance = GetChildFloat(terrain, "FogMaxDistance", false);
			mMaxViewDistance = GetChildFloat(terrain, "MaxViewDistance", false);

			mMaskFilename = GetChildText(terrain, "MaskFilename", true);
			mPlantTexturesFilename = GetChildText(terrain, "PlantTexturesFilename", false);
			mRedMaskDetailTextureFilename = GetChildText(terrain, "RedMaskFilename", false);
			mGreenMaskDetailTextureFilename = GetChildText(terrain, "GreenMaskFilename", false);
			mBlueMaskDetailTextureFilename = GetChildText(terrain, "BlueMaskFilename", false);
			// Only direct children named TerrainType are taken, in document order, so list order
			// follows the file.
			foreach(XmlNode node in terrain.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if(child != null && child.Name == "TerrainType")
				{
					TerrainType terrainType = new TerrainType();
					terrainType.Read(child);
					mTerrainTypes.Add(terrainType);
				}
			}
			
			mEnvironmentMapBaseFilename = GetChildText(rootElement, "EnvironmentMapBaseFilename", false);

			// SkyBox is required, and a fresh SkyBox replaces the current one before its Read
			// fills it.
			XmlElement skyBox = GetChild(rootElement, "SkyBox", true);
			mSkyBox = new SkyBox();
			mSkyBox.Read(skyBox);

			// Ambient sounds
			XmlElement ambientSounds = GetChild(rootElement, "AmbientSounds", false);
			// The whole AmbientSounds element is optional, but when it is present its Period child
			// is required. The text of each Sound child becomes one AmbientSound's filename.
			if(ambientSounds != null)
			{
				mAmbientSoundPeriod = GetChildFloat(ambientSounds, "Period", true);
				foreach(XmlNode node in ambientSounds.ChildNodes)
				{
					XmlElement child = node as XmlElement;
					if(child != null && child.Name == "Sound")
					{
						AmbientSound ambientSound = new AmbientSound();
						ambientSound.Filename = GetElementText(child);
						mAmbientSounds.Add(ambientSound);
					}
				}
			}

			// Particle emitters
			foreach(XmlNode node in rootElement.ChildNodes)
			{
				// Each list below makes its own full pass over the root's direct children and
				// keeps only elements of one name. These elements may therefore appear anywhere
				// among the root's children, in any mix.
				XmlElement child = node as XmlElement;
				if(child != null && child.Name == "ParticleEmitter")
				{
					ParticleEmitter particleEmitter = new ParticleEmitter();
					particleEmitter.Read(child);
					mParticleEmitters.Add(particleEmitter);
				}
			}

			// Water volumes
			foreach(XmlNode node in rootElement.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if(child != null && child.Name == "WaterVolume")
				{
					WaterVolume waterVolume = new WaterVolume();
					waterVolume.Read(child);
					mWaterVolumes.Add(waterVolume);
				}
			}

			// Physical objects
			foreach(XmlNode node in rootElement.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if(child != null && child.Name == "PhysicalObject")
				{
					PhysicalObject physicalObject = new PhysicalObject();
					physicalObject.Read(child);
					mPhysicalObjects.Add(physicalObject);
				}
			}

			// GameType
			foreach(XmlNode node in rootElement.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if(child != null && child.Name == "GameType")
				{
					GameType gameType = new GameType();
					gameType.Read(child);
					mGameTypes.Add(gameType);
				}
			}

			// Trees
			foreach(XmlNode node in rootElement.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if(child != null && child.Name == "Trees")
				{
					// Each Trees element becomes one Trees object, so several Trees elements give
					// several list entries.
					Trees trees = new Trees();
					trees.Read(child);
					mTrees.Add(trees);
				}
			}

			// Procedural Objects
			foreach(XmlNode node in rootElement.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if(child != null && child.Name == "ProceduralObject")
				{
					ProceduralObject proceduralObject = new ProceduralObject();
					proceduralObject.Read(child);
					mProceduralObjects.Add(proceduralObject);
				}
			}
		}

		[FriendlyName("Plant Textures Filename"), Filename(true)]
		public string PlantTexturesFilename
		{
			get
			{
				return mPlantTexturesFilename;
			}
			set
			{
				mPlantTexturesFilename = value;
			}
		}

		public ArrayList ProceduralObjects
		{
			get
			{
				return mProceduralObjects;
			}
		}

		public void Save()
		{
			// SaveAll runs before the document is built, so whatever that call stores into this
			// scenario is included in the file.
			MainForm.Instance.SaveAll();

			XmlDocument doc = new XmlDocument();
			// CreateNode with the XmlDeclaration type yields a version 1.0 declaration. It is
			// appended before the root element so that it comes first in the file.
			XmlNode docNode = doc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
			doc.AppendChild(docNode);
			XmlElement scenario = doc.CreateElement("", "Scenario", "");
			doc.AppendChild(scenario);

			// mCurrentDocument points at this document only while Write runs and is reset to null
			// afterwards. An exception from Write leaves Save before doc.Save, so nothing reaches
			// disk.
			mCurrentDocument = doc;
			Write(scenario);
			mCurrentDocument = null;

			// Plain string concatenation, so InstallPath must end with a separator: "C:\Game\"
			// with "map1.xml" gives "C:\Game\data\map1.xml". An existing file there is
			// overwritten.
			doc.Save(DropTeamProcess.Instance.InstallPath + "data\\" + mFilename);
		}
		
		/// <summary>
		/// Emits elements in a fixed order that differs from Read's; for example,
		/// EnvironmentMapBaseFilename comes before Terrain here. Read finds list elements by
		/// scanning names, so their order here does not affect reloading.
		/// </summary>
		public override void Write(XmlElement parent)
		{
			Write(parent, "Description", CreateProse(mDescription));
			Write(parent, "Name", mName);
			Write(parent, "IntroImage", mIntroImage);
			Write(parent, "Gravity", mGravity);
			Write(parent, "AtmosphereDensity", mAtmosphericDensity);
			Write(parent, "UnitTexturePrefix", mUnitTexturePrefix);
			Write(parent, "Planet", mPlanet);
			Write(parent, "StarSystem", mStarSystem);
			// A null or empty environment map name is left out entirely rather than written as an
			// empty element; ShadowMapFilename and PlantTexturesFilename follow the same rule.
			if(mEnvironmentMapBaseFilename != null && mEnvironmentMapBaseFilename.Length > 0)
				Write(parent, "EnvironmentMapBaseFilename", mEnvironmentMapBaseFilename);

			XmlElement terrain = CreateElement(parent, "Terrain");
			Write(terrain, "ElevationsFilename", mElevationsFilename);
			Write(terrain, "TextureFilename", mTextureFilename);
			if(mShadowMapTextureFilename != null && mShadowMapTextureFilename.Length > 0)
				Write(terrain, "ShadowMapFilename", mShadowMapTextureFilename);
			Write(terrain, "VertexSpacing", mVertexSpacing);
			Write(terrain, "ElevationScale", mElevationScale);
			// Sizes are written as floats to match Read's GetChildFloat; for example, a width of
			// 256 goes out as the float 256.
			Write(terrain, "WidthVertices", (float)mWidthVertices);
			Write(terrain, "HeightVertices", (float)mHeightVertices);
			// Written only when true, so a false flag leaves no element at all.
			if(mFlipVerticalAxis)
				Write(terrain, "FlipVerticalAxis", mFlipVerticalAxis);
			Write(terrain, "FogColor", mFogColor);
			Write(terrain, "FogMinDistance", mFogMinDistance);
			Write(terrain, "FogMaxDistance", mFogMaxDistance);
			Write(terrain, "MaxViewDistance", mMaxViewDistance);
			Write(terrain, "MaskFilename", mMaskFilename);
			if(mPlantTexturesFilename != null && mPlantTexturesFilename.Length > 0)
				Write(terrain, "PlantTexturesFilename", mPlantTexturesFilename);
			// These three mask names are written whether or not they are set, unlike the optional
			// names above.
			Write(terrain, "RedMaskFilename", mRedMaskDetailTextureFilename);
			Write(terrain, "GreenMaskFilename", mGreenMaskDetailTextureFilename);
			Write(terrain, "BlueMaskFilename", mBlueMaskDetailTextureFilename);
			foreach(TerrainType terrainType in mTerrainTypes)
				terrainType.Write(terrain);
			
			// Ambient sounds
			if(mAmbientSounds.Count > 0)
			{
				XmlElement ambientSounds = CreateElement(parent, "AmbientSounds");
				Write(ambientSounds, "Period", mAmbientSoundPeriod);
				// Each sound becomes a Sound element holding its filename, which is the form Read
				// turns back into an AmbientSound.
				foreach(AmbientSound ambientSound in mAmbientSounds)
					Write(ambientSounds, "Sound", ambientSound.Filename);				
			}

			mSkyBox.Write(parent);

			// GameTypes
			foreach(GameType gameType in mGameTypes)
			{
				gameType.Write(parent);
			}

			// Physical Objects
			foreach(PhysicalObject physicalObject in mPhysicalObjects)
			{
				physicalObject.Write(parent);
			}
			
			// Particle Emitters
			foreach(ParticleEmitter particleEmitter in mParticleEmitters)
			{
				particleEmitter.Write(parent);
			}
			
			// Water Volumes
			foreach(WaterVolume waterVolume in mWaterVolumes)
			{
				waterVolume.Write(parent);
			}

			// Trees
			foreach(Trees trees in mTrees)
			{
				trees.Write(parent);
			}
			
			// Procedural Objects
			foreach(ProceduralObject proceduralObject in mProceduralObjects)
			{
				proceduralObject.Write(parent);
			}
		}
	}
}
