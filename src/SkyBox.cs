/*
 * Keeps the six face textures of the sky box. Read fills them from a SkyBox element, and Write
 * adds one under a parent, leaving out faces that are blank. The properties are read-only, so
 * values change only through Read. Each property is marked Required and Filename, with a
 * FriendlyName that names the face, for the scenario's completeness check.
 */
using System.Xml;

namespace DropTeamEditor
{
	/// <summary>
	/// The six textures of the sky box, stored as a SkyBox element. Scenario.IsComplete checks it
	/// after the scenario's own fields.
	/// </summary>
	public class SkyBox : PersistentObject
	{
		/// <summary>
		/// Null until Read runs. Write treats null and empty the same way, as blank.
		/// </summary>
		private string mFrontFilename;
		private string mBackFilename;
		private string mLeftFilename;
		private string mRightFilename;
		private string mTopFilename;
		private string mBottomFilename;

		public SkyBox()
		{
		}

		/// <summary>
		/// A missing texture element reads as blank, so CheckComplete reports it.
		/// </summary>
		public override void Read(XmlElement rootElement)
		{
			mFrontFilename = GetChildText(rootElement, "FrontFilename", false);
			mBackFilename = GetChildText(rootElement, "BackFilename", false);
			mLeftFilename = GetChildText(rootElement, "LeftFilename", false);
			mRightFilename = GetChildText(rootElement, "RightFilename", false);
			mTopFilename = GetChildText(rootElement, "TopFilename", false);
			mBottomFilename = GetChildText(rootElement, "BottomFilename", false);
		}

		/// <summary>
		/// Blank textures are left out, because an empty element cannot be read back.
		/// </summary>
		public override void Write(XmlElement parent)
		{
			// The SkyBox element is created even when all six faces are blank. For example, if
			// only front and top are set, the element has two children.
			XmlElement element = CreateElement(parent, "SkyBox");
			if(mFrontFilename != null && mFrontFilename.Length > 0)
				Write(element, "FrontFilename", mFrontFilename);
			if(mBackFilename != null && mBackFilename.Length > 0)
				Write(element, "BackFilename", mBackFilename);
			if(mLeftFilename != null && mLeftFilename.Length > 0)
				Write(element, "LeftFilename", mLeftFilename);
			if(mRightFilename != null && mRightFilename.Length > 0)
				Write(element, "RightFilename", mRightFilename);
			if(mTopFilename != null && mTopFilename.Length > 0)
				Write(element, "TopFilename", mTopFilename);
			if(mBottomFilename != null && mBottomFilename.Length > 0)
				Write(element, "BottomFilename", mBottomFilename);
		}

		/// <summary>
		/// Required(true) makes CheckComplete report this face while it is blank; the other five
		/// faces carry the same three attributes.
		/// </summary>
		[FriendlyName("Sky box front texture (from \"Sky Box\" in the \"World\" group)"), Required(true), Filename(true)]
		public string FrontFilename
		{
			get { return mFrontFilename; }
		}

		[FriendlyName("Sky box back texture (from \"Sky Box\" in the \"World\" group)"), Required(true), Filename(true)]
		public string BackFilename
		{
			get { return mBackFilename; }
		}

		[FriendlyName("Sky box left texture (from \"Sky Box\" in the \"World\" group)"), Required(true), Filename(true)]
		public string LeftFilename
		{
			get { return mLeftFilename; }
		}

		[FriendlyName("Sky box right texture (from \"Sky Box\" in the \"World\" group)"), Required(true), Filename(true)]
		public string RightFilename
		{
			get { return mRightFilename; }
		}

		[FriendlyName("Sky box top texture (from \"Sky Box\" in the \"World\" group)"), Required(true), Filename(true)]
		public string TopFilename
		{
			get { return mTopFilename; }
		}

		[FriendlyName("Sky box bottom texture (from \"Sky Box\" in the \"World\" group)"), Required(true), Filename(true)]
		public string BottomFilename
		{
			get { return mBottomFilename; }
		}
	}
}
