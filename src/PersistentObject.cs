/*
 * Base class that lets scenario objects save and load themselves as XML and check whether they are
 * complete. Subclasses override Read and Write and build them from the static helpers. These
 * helpers either look up a single named element and parse its text, or append new elements to the
 * shared mCurrentDocument. CheckComplete walks public properties by reflection and reads the
 * Filename, Required and FriendlyName attributes to report blanks and missing data files. It also
 * recurses into ArrayList properties, and BeginValidation must be called first to reset the set of
 * objects already checked. The ConvertDB helpers turn possibly null database values into typed
 * defaults.
 */
namespace DropTeamEditor
{
	using System;
	using System.Collections;
	using System.Reflection;
	using System.Xml;
	using System.IO;

	public class PersistentObject
	{
		/// <summary>
		/// Every Write overload and CreateElement create their nodes in this document, so it must
		/// be set before writing and must own the parent elements passed in.
		/// </summary>
		public static XmlDocument mCurrentDocument;
		/// <summary>
		/// Objects already checked in the current validation pass, keyed by the object itself; this
		/// stops a shared or cyclic reference from being checked or reported twice.
		/// </summary>
		private static Hashtable mValidatedObjects;

		public PersistentObject()
		{
		}

		public static void BeginValidation()
		{
			// Must run before CheckComplete, because the set is null until the first call; a fresh
			// set also lets objects checked in an earlier pass be reported again.
			mValidatedObjects = new Hashtable();
		}

		/// <summary>
		/// Check all the required properties for emptiness.
		/// </summary>
		public virtual void CheckComplete(ref string missingItems)
		{
			if( !mValidatedObjects.Contains(this))
			{
				// Keep track of which objects we've already validated...
				mValidatedObjects[this] = this;

				PropertyInfo[] infos = GetType().GetProperties();
				foreach(PropertyInfo info in infos)
				{
					// A property named IsComplete is skipped entirely, so it is never checked or
					// recursed into.
					if(info.Name != "IsComplete")
					{
						bool isFilename = false;
						bool isRequired = false;
						string friendlyName = info.Name;

						// Inherited attributes are included, and if a property carries several
						// attributes of one kind, the last one in the array wins.
						object[] attributes = info.GetCustomAttributes(true);
						foreach(object attribute in attributes)
						{
							if(attribute is Filename)
							{
								isFilename = ((Filename)attribute).IsFilename;
							}
							else if(attribute is Required)
							{
								isRequired = ((Required)attribute).IsRequired;
							}
							else if(attribute is FriendlyName)
							{
								friendlyName = ((FriendlyName)attribute).Name;
							}
						}

						object value = info.GetValue(this, null);

						bool isIncomplete  = false; // gets set true if this object != complete for whatever reason
						if(isRequired)
						{
							// A required value counts as blank when it is null, an empty string,
							// an empty ArrayList or a numeric zero, so a required int or float set
							// to 0 is reported as missing.
							if(value == null || (value is string && ((string)value).Length == 0) || (value is ArrayList && ((ArrayList)value).Count == 0) || (value is float && (float)value == 0) || (value is int && (int)value == 0))
							{
								missingItems += "> " + friendlyName + " is blank; it must be specified\r\n";
								isIncomplete = true;
							}
						}

						// The file check runs only for values that are not blank, so a blank
						// required filename gives one message rather than two.
						if(isIncomplete == false)
						{
							if(isFilename)
							{
								string filename = Convert.ToString(info.GetValue(this, null));
								if(filename != null && filename.Length > 0)
								{
									CheckFilename(filename, friendlyName, ref missingItems);
								}
							}
						}

						// Lists are searched whether or not they are required, and each
						// PersistentObject item appends its own messages to the same string; items
						// of other types are ignored.
						if(value is ArrayList)
						{
							ArrayList list = (ArrayList)value;
							foreach(object item in list)
							{
								if(item is PersistentObject)
								{
									PersistentObject persistentObject = (PersistentObject)item;
									persistentObject.CheckComplete(ref missingItems);
								}
							}
						}
					}
				}
			}
		}

		public virtual void Write(XmlElement parent)
		{
		}

		public virtual void Read(XmlElement rootElement)
		{
		}

		protected static XmlElement GetChild(XmlElement parent, string name, bool required)
		{
			XmlElement ret = null;

			// GetElementsByTagName searches all descendants, not just direct children, so a
			// same-named element deeper in the tree also counts toward the one-match rule.
			XmlNodeList candidates = parent.GetElementsByTagName(name);
			if(candidates.Count == 0)
			{
				if(required)
				{
					throw new ApplicationException("The XML node <" + name + "> was not found beneath parent node <" + parent.Name + ">");
				}
			}
			
			// More than one match always throws, even when the child is optional.
			if(candidates.Count > 1)
			{
				throw new ApplicationException("There is more than one XML node <" + name + "> beneath parent node <" + parent.Name + ">");
			}
			
			// With no match and required false, indexing the empty list yields null, which callers
			// treat as an absent child.
			ret = candidates[0] as XmlElement;
		
			return ret;
		}

		protected static string GetChildText(XmlElement parent, string childName, bool isRequired)
		{
			string ret = "";

			XmlElement child = GetChild(parent, childName, isRequired);
			if(child != null)
			{
				// The text is trimmed and then stripped of every tab, CR and LF, including those
				// inside it, so "1,\n 2" becomes "1, 2".
				ret = child.ChildNodes[0].Value.ToString().Trim();
				ret = ret.Replace("\t", "");
				ret = ret.Replace("\r", "");
				ret = ret.Replace("\n", "");
			}

			return ret;
		}

		protected static float GetChildFloat(XmlElement parent, string childName, bool isRequired)
		{
			return PersistentObject.GetChildFloat(parent, childName, isRequired, 0);
		}

		/// <summary>
		/// defaultValue applies only when the child is absent; text that fails to parse gives 0
		/// instead, so "abc" with a default of 5 returns 0.
		/// </summary>
		protected static float GetChildFloat(XmlElement parent, string childName, bool isRequired, float defaultValue)
		{
			float ret = defaultValue;

			XmlElement child = GetChild(parent, childName, isRequired);
			if(child != null)
			{
				string text = child.ChildNodes[0].Value.ToString().Trim();
				try
				{
					ret = float.Parse(text);
				}
				catch(Exception)
				{
					ret = 0;
				}
			}

			return ret;
		}

		protected static bool GetChildBool(XmlElement parent, string childName, bool isRequired)
		{
			return PersistentObject.GetChildBool(parent, childName, isRequired, false);
		}

		/// <summary>
		/// The comparison ignores case, so "TRUE" gives true; any other text, including an empty or
		/// absent element, gives defaultValue.
		/// </summary>
		protected static bool GetChildBool(XmlElement parent, string childName, bool isRequired, bool defaultValue)
		{
			bool ret = false;

			string text = GetChildText(parent, childName, isRequired);
			
			text = text.ToLower();

			if(text != "true" && text != "false")
			{
				ret = defaultValue;
			}
			else
			{
				ret = text == "true" ? true : false;
			}
		
			return ret;
		}

		protected static Vec3 GetChildVec3(XmlElement parent, string childName, bool isRequired)
		{
			// The result starts at the origin, so text without exactly three comma-separated parts
			// returns (0,0,0). Parts are parsed in order, so "1,x,3" keeps x = 1 and leaves y and
			// z at 0.
			Vec3 ret = new Vec3();
			ret.x = ret.y = ret.z = 0;

			string text = GetChildText(parent, childName, isRequired);
			char[] commaDelimiter = { ',' };
			string[] components = text.Split(commaDelimiter);
			if(components.Length == 3)
			{
				try
				{
					ret.x = float.Parse(components[0]);
					ret.y = float.Parse(components[1]);
					ret.z = float.Parse(components[2]);
				}
				catch(Exception)
				{
				}
			}
			
			return ret;
		}

		protected static string GetElementText(XmlElement element)
		{
			return element.ChildNodes[0].Value.ToString().Trim();
		}

		/// <summary>
		/// Does the same parse as GetChildFloat but on an element already found; text that fails to
		/// parse gives 0.
		/// </summary>
		protected static float GetFloatValue(XmlElement element)
		{
			float ret = 0;
			string text = element.ChildNodes[0].Value.ToString().Trim();
			try
			{
				ret = float.Parse(text);
			}
			catch(Exception)
			{
				ret = 0;
			}

			return ret;
		}

		protected static Vec3 GetVec3Value(XmlElement element)
		{
			string text = element.ChildNodes[0].Value.ToString().Trim();
			return Vec3.Parse(text);
		}

		/// <summary>
		/// Called right after loading a file. This will look for tokens in the string and replace components
		/// as necessary. Specifically, '~' will be translated into carriage returns.
		/// </summary>
		protected static string ParseProse(string input)
		{
			string ret = input;
			
			// insert carriage returns where the old version of the system
			// expected them in the saved file.
			// also allow carriage returns that are specific in the C# version
			// for performance reasons (usually used on medium and large bodies of text)
			ret = ret.Replace("~", "\r\n");
			// "|" stands for a blank line, so "a|b" reads back as two paragraphs; "~~" also
			// becomes a blank line.
			ret = ret.Replace("|", "\r\n\r\n");
			
			return ret;
		}

		/// <summary>
		/// Called right before writing text. This will look for tokens in the string and replace components
		/// as necessary. Specifically, carriage returns will be translated into tokens to
		/// be interpreted on a later read.
		/// </summary>
		protected static string CreateProse(string input)
		{
			string ret = input;

			// Pairs are replaced before single line breaks, so a blank line is written as one "|"
			// rather than "~~"; ParseProse turns it back into "\r\n\r\n".
			ret = ret.Replace("\r\n\r\n", "|");
			ret = ret.Replace("\r\n", "~");

			return ret;
		}

		protected static XmlElement Write(XmlElement parent, string name, string text)
		{
			XmlElement child = mCurrentDocument.CreateElement("", name, "");
			XmlText childText = mCurrentDocument.CreateTextNode(text);
			child.AppendChild(childText);
			parent.AppendChild(child);
			return child;
		}

		protected static XmlElement Write(XmlElement parent, string name, float val)
		{
			XmlElement child = mCurrentDocument.CreateElement("", name, "");
			XmlText childText = mCurrentDocument.CreateTextNode(val.ToString());
			child.AppendChild(childText);
			parent.AppendChild(child);
			return child;
		}

		protected static XmlElement Write(XmlElement parent, string name, bool val)
		{
			XmlElement child = mCurrentDocument.CreateElement("", name, "");
			string text = val ? "true" : "false";
			XmlText childText = mCurrentDocument.CreateTextNode(text);
			child.AppendChild(childText);
			parent.AppendChild(child);
			return child;
		}

		/// <summary>
		/// This overload writes val.ToString(), so a Vec3 is saved in whatever form its ToString
		/// gives, while GetChildVec3 reads back three comma-separated numbers.
		/// </summary>
		protected static XmlElement Write(XmlElement parent, string name, object val)
		{
			XmlElement child = mCurrentDocument.CreateElement("", name, "");
			XmlText childText = mCurrentDocument.CreateTextNode(val.ToString());
			child.AppendChild(childText);
			parent.AppendChild(child);
			return child;
		}

		protected static XmlElement CreateElement(XmlElement parent, string name)
		{
			// The empty prefix and namespace give a plain element name; subclass Write methods
			// fill this container, as DeploymentZone does.
			XmlElement child = mCurrentDocument.CreateElement("", name, "");
			parent.AppendChild(child);
			return child;
		}

		protected void CheckFilename(string filename, string name, ref string missingItems)
		{
			string sansPath = filename;
			// Backslash is tried first, and slash only if there is no backslash, so "a/b\c.wav"
			// cuts to "c.wav" while "a\b/c.wav" cuts to "b/c.wav".
			int lastSlash = sansPath.LastIndexOf("\\");
			if(lastSlash < 0)
			{
				lastSlash = sansPath.LastIndexOf("/");
			}
			
			if(lastSlash >= 0)
			{
				sansPath = sansPath.Substring(lastSlash + 1);
			}

			// ".wav" found anywhere after the first character sends the lookup to data\sound, and
			// every other name to data. For example, "x\boom.wav" is checked as InstallPath +
			// "data\sound\boom.wav".
			if(filename.ToLower().IndexOf(".wav") > 0)
			{
				filename = DropTeamProcess.Instance.InstallPath  + "data\\sound\\" + sansPath;
			}
			else
			{
				filename = DropTeamProcess.Instance.InstallPath + "data\\" + sansPath;
			}
			
			// A missing file only appends a line to missingItems; nothing is thrown.
			if(!File.Exists(filename))
			{
				missingItems += "> The file for property " + name + " with a filename of '" + sansPath + "' is not found in your DropTeam installation's data subdirectory.\r\n";
			}
		}

		/// <summary>
		/// All the ConvertDB helpers follow one rule: null, DBNull or a value the conversion
		/// rejects yields the type's default (0, false or ""), so "abc" gives 0 here.
		/// </summary>
		public static float ConvertDBFloat(object dbValue)
		{
			float ret = 0;
			try
			{
				if(dbValue != null && !Convert.IsDBNull(dbValue))
				{
					ret = Convert.ToSingle(dbValue);
				}
			}
			catch(Exception)
			{
			}

			return ret;
		}

		public static bool ConvertDBBool(object dbValue)
		{
			bool ret = false;
			try
			{
				if(dbValue != null && !Convert.IsDBNull(dbValue))
				{
					ret = Convert.ToBoolean(dbValue);
				}
			}
			catch(Exception)
			{
			}

			return ret;
		}

		public static string ConvertDBString(object dbValue)
		{
			string ret = "";
			try
			{
				if(dbValue != null && !Convert.IsDBNull(dbValue))
				{
					ret = Convert.ToString(dbValue);
				}
			}
			catch(Exception)
			{
			}

			return ret;
		}

		public static int ConvertDBInt(object dbValue)
		{
			int ret = 0;
			try
			{
				if(dbValue != null && !Convert.IsDBNull(dbValue))
				{
					ret = Convert.ToInt32(dbValue);
				}
			}
			catch(Exception)
			{
			}

			return ret;
		}

		public static Vec3 ConvertDBVec3(object dbValue)
		{
			return Vec3.Parse(ConvertDBString(dbValue));
		}
	}
}
