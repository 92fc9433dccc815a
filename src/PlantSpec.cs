/*
 * Holds settings for four plant slots, each a probability, a width and a height, plus one alpha
 * threshold, and copies them to and from XML. Read takes the element that directly holds the
 * values. Write instead creates a new "Plants" child under the element it is given and uses the
 * same child names. As a result, what Write emits is read back by passing that "Plants" element to
 * Read.
 */
using System.Xml;

namespace DropTeamEditor
{
	public class PlantSpec : PersistentObject
	{
		private float mAlphaThreshold;
		private float mPlant0Probability;
		private float mPlant1Probability;
		private float mPlant2Probability;
		private float mPlant3Probability;
		private float mPlant0Width;
		private float mPlant0Height;
		private float mPlant1Width;
		private float mPlant1Height;
		private float mPlant2Width;
		private float mPlant2Height;
		private float mPlant3Width;
		private float mPlant3Height;

		public PlantSpec()
		{
		}

		/// <summary>
		/// Each value comes from its own child element, named after the field without its prefix,
		/// and every call passes the same false argument.
		/// </summary>
		public override void Read(System.Xml.XmlElement rootElement)
		{
			mAlphaThreshold = GetChildFloat( rootElement, "AlphaThreshold", false );
			mPlant0Probability = GetChildFloat( rootElement, "Plant0Probability", false );
			mPlant1Probability = GetChildFloat( rootElement, "Plant1Probability", false );
			mPlant2Probability = GetChildFloat( rootElement, "Plant2Probability", false );
			mPlant3Probability = GetChildFloat( rootElement, "Plant3Probability", false );
			mPlant0Width = GetChildFloat( rootElement, "Plant0Width", false );
			mPlant0Height = GetChildFloat( rootElement, "Plant0Height", false );
			mPlant1Width = GetChildFloat( rootElement, "Plant1Width", false );
			mPlant1Height = GetChildFloat( rootElement, "Plant1Height", false );
			mPlant2Width = GetChildFloat( rootElement, "Plant2Width", false );
			mPlant2Height = GetChildFloat( rootElement, "Plant2Height", false );
			mPlant3Width = GetChildFloat( rootElement, "Plant3Width", false );
			mPlant3Height = GetChildFloat( rootElement, "Plant3Height", false );
		}

		/// <summary>
		/// Writes all thirteen values every time, zeros included, in the same order Read lists
		/// them.
		/// </summary>
		public override void Write(System.Xml.XmlElement parent)
		{
			XmlElement rootElement = CreateElement( parent, "Plants" );

			Write( rootElement, "AlphaThreshold", mAlphaThreshold );
			Write( rootElement, "Plant0Probability", mPlant0Probability );
			Write( rootElement, "Plant1Probability", mPlant1Probability );
			Write( rootElement, "Plant2Probability", mPlant2Probability );
			Write( rootElement, "Plant3Probability", mPlant3Probability );
			Write( rootElement, "Plant0Width", mPlant0Width );
			Write( rootElement, "Plant0Height", mPlant0Height );
			Write( rootElement, "Plant1Width", mPlant1Width );
			Write( rootElement, "Plant1Height", mPlant1Height );
			Write( rootElement, "Plant2Width", mPlant2Width );
			Write( rootElement, "Plant2Height", mPlant2Height );
			Write( rootElement, "Plant3Width", mPlant3Width );
			Write( rootElement, "Plant3Height", mPlant3Height );
		}

		/// <summary>
		/// True only when all four probabilities are exactly zero; sizes and the threshold are
		/// ignored. A spec with a nonzero width but zero probabilities counts as empty, while a
		/// single probability of 0.001 makes it non-empty.
		/// </summary>
		public bool IsEmpty
		{
			get { return mPlant0Probability == 0 && mPlant1Probability == 0 && mPlant2Probability == 0 && mPlant3Probability == 0; }
		}

		/// <summary>
		/// Each property stores and returns its value unchanged, with no range check, so what is
		/// set here is exactly what Write emits.
		/// </summary>
		public float AlphaThreshold
		{
			get { return mAlphaThreshold; }
			set { mAlphaThreshold = value; }
		}

		public float Plant0Probability
		{
			get { return mPlant0Probability; }
			set { mPlant0Probability = value; }
		}

		public float Plant1Probability
		{
			get { return mPlant1Probability; }
			set { mPlant1Probability = value; }
		}

		public float Plant2Probability
		{
			get { return mPlant2Probability; }
			set { mPlant2Probability = value; }
		}

		public float Plant3Probability
		{
			get { return mPlant3Probability; }
			set { mPlant3Probability = value; }
		}

		/// <summary>
		/// Each width and height pair belongs to the slot whose probability has the same number.
		/// </summary>
		public float Plant0Width
		{
			get { return mPlant0Width; }
			set { mPlant0Width = value; }
		}

		public float Plant0Height
		{
			get { return mPlant0Height; }
			set { mPlant0Height = value; }
		}

		public float Plant1Width
		{
			get { return mPlant1Width; }
			set { mPlant1Width = value; }
		}

		public float Plant1Height
		{
			get { return mPlant1Height; }
			set { mPlant1Height = value; }
		}

		public float Plant2Width
		{
			get { return mPlant2Width; }
			set { mPlant2Width = value; }
		}

		public float Plant2Height
		{
			get { return mPlant2Height; }
			set { mPlant2Height = value; }
		}

		public float Plant3Width
		{
			get { return mPlant3Width; }
			set { mPlant3Width = value; }
		}

		public float Plant3Height
		{
			get { return mPlant3Height; }
			set { mPlant3Height = value; }
		}
	}
}
