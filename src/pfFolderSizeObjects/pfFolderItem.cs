/*
 * Holds the data for one listed item (its path, name, byte count, dates, attributes, parent path
 * and an enFolderItemType) as plain read/write properties. The ItemName setter is the only place
 * that derives FolderItemSortKey, and it uses whatever FolderItemType holds at that moment, so the
 * type must be set first. Instances round-trip through XmlSerializer to a file or a string, and
 * ToXmlDocument parses the ToXmlString output. ToString joins two reflection dumps, properties
 * then fields, and FieldsToString inlines the dump of any field whose type has its own public
 * FieldsToString.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using PFCollectionsObjects;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace pfFolderSizeObjects
{

    public class pfFolderItem
	{
		#region pfFolderItem CTORs

        public pfFolderItem()
        {
        }

		#endregion
		#region pfFolderItem property fields

		/// <summary>
		/// Holds the enum's default value until assigned, and the ItemName setter reads it, so a
		/// name set before the type gets a prefix chosen from that default.
		/// </summary>
		enFolderItemType _folderItemType;
        /// <summary>
        /// No property exposes this field, so XmlSerializer never writes it; it appears only in the
        /// FieldsToString dump.
        /// </summary>
        System.Text.StringBuilder _msg = new System.Text.StringBuilder();
		string _folderPath = string.Empty;
		DateTime _statsAsOfDate = DateTime.MinValue;
		string _folderItemSortKey = string.Empty;

		string _itemName = string.Empty;
		/// <summary>
		/// Stays -1 until a size is assigned, which keeps an unset size apart from a real size of
		/// 0.
		/// </summary>
		long _numBytes = -1;
		/// <summary>
		/// Both dates, like StatsAsOfDate, stay DateTime.MinValue until assigned.
		/// </summary>
		DateTime _dateLastModified = DateTime.MinValue;
		DateTime _dateCreated = DateTime.MinValue;
		string _itemAttributes = string.Empty;
		string _folderPathParent = string.Empty;

		#endregion
		#region pfFolderItem Properties

		public string FolderPath
		{
			get { return this._folderPath; }
			set { this._folderPath = value; }
		}
		public DateTime StatsAsOfDate
		{
			get { return this._statsAsOfDate; }
			set { this._statsAsOfDate = value; }
		}
		/// <summary>
		/// The ItemName setter also overwrites this key, so a value assigned here lasts only until
		/// ItemName is next set.
		/// </summary>
		public string FolderItemSortKey
		{
			get { return this._folderItemSortKey; }
			set { this._folderItemSortKey = value; }
		}

		public enFolderItemType FolderItemType
		{
			get { return this._folderItemType; }
			set { this._folderItemType = value; }
		}
		public string ItemName
		{
			get { return this._itemName; }
			set { 
				this._itemName = value;

				// The enum member's name is upper-cased before the compare, so a member spelled
				// Folder or FOLDER both match; with such a type, setting ItemName to "docs" gives
				// the key "1docs". Under a plain string sort the leading digit puts folders (1)
				// before files (2) before every other type (9), then orders by name within each
				// group.
				if (this._folderItemType.ToString().ToUpper() == "FOLDER")
				{
					this._folderItemSortKey = "1" + this._itemName;
				}
				else if (this._folderItemType.ToString().ToUpper() == "FILE")
				{
					this._folderItemSortKey = "2" + this._itemName;
				}
				else
				{
					// Every other type name lands here, including the enum default when
					// FolderItemType was never assigned and that default is neither FOLDER nor
					// FILE.
					this._folderItemSortKey = "9" + this._itemName;
				}
			}
		}
		public long NumBytes
		{
			get { return this._numBytes; }
			set { this._numBytes = value; }
		}
		public DateTime DateLastModified
		{
			get { return this._dateLastModified; }
			set { this._dateLastModified = value; }
		}
		public DateTime DateCreated
		{
			get { return this._dateCreated; }
			set { this._dateCreated = value; }
		}
		public string ItemAttributes
		{
			get { return this._itemAttributes; }
			set { this._itemAttributes = value; }
		}
		public string FolderPathParent
		{
			get { return this._folderPathParent; }
			set { this._folderPathParent = value; }
		}

		#endregion
		#region pfFolderItem methods

        /// <summary>
        /// StreamWriter creates or overwrites filePath, and the finally block closes it even when
        /// Serialize throws. Only public read/write properties are written, not the private fields.
        /// </summary>
        public void SaveToXmlFile(string filePath)
		{
            XmlSerializer serializer = new XmlSerializer(typeof(pfFolderItem));

			TextWriter writer = new StreamWriter(filePath);

			try
			{
				serializer.Serialize(writer, this);
			}
			finally
			{
				writer.Close();
			}
		}

		/// <summary>
		/// A missing file throws from the StreamReader constructor, before the try; a Deserialize
		/// failure propagates after the finally closes the reader. The ItemName setter runs during
		/// deserialization and recomputes the sort key from whatever FolderItemType holds at that
		/// point.
		/// </summary>
		public static pfFolderItem LoadFromXmlFile(string filePath)
		{
            XmlSerializer serializer = new XmlSerializer(typeof(pfFolderItem));

			TextReader reader = new StreamReader(filePath);

			pfFolderItem retItem = null;
			try
			{
				retItem = (pfFolderItem)serializer.Deserialize(reader);
			}
			finally
			{
				reader.Close();
			}

			return retItem;
		}

        /// <summary>
        /// Both dumps are rebuilt by reflection on every call and separated by CRLF; nothing is
        /// cached.
        /// </summary>
        public override string ToString()
		{
            StringBuilder sb = new StringBuilder();

			sb.Append(this.PropertiesToString());

			sb.Append("\r\n");

			sb.Append(this.FieldsToString());

			sb.Append("\r\n");

			return sb.ToString();
		}

        /// <summary>
        /// Emits one CRLF-terminated line per property: access labels for the getter and setter,
        /// the property type's full name, the property name and its current value. On a fresh
        /// instance the NumBytes line reads " &lt; public  get &gt;  &lt; public  set &gt;
        /// System.Int64 NumBytes: -1  ".
        /// </summary>
        public string PropertiesToString()
		{
            StringBuilder sb = new StringBuilder();

			Type objectType = this.GetType();

			// The static and non-public flags also admit static or hidden properties; every
			// property this class declares is public and per-instance.
			PropertyInfo[] objectProperties = objectType.GetProperties(BindingFlags.FlattenHierarchy
																	   | BindingFlags.NonPublic
																	   | BindingFlags.Public
																	   | BindingFlags.Static
																	   | BindingFlags.Instance);

			sb.Append("Class type:");
			sb.Append(objectType.FullName);
			sb.Append("\r\nClass properties for");
			sb.Append(objectType.FullName);
			sb.Append("\r\n");
			for (int i = 0; i <= objectProperties.Length - 1; i++)
			{
				PropertyInfo objectProperty = objectProperties[i];

				// Reading the value runs each property's getter.
				object propertyValue = objectProperty.GetValue(this, null);

				// ---------------------------------------------------------------------------

				if (objectProperty.GetGetMethod(true) != null)
				{
					// GetGetMethod(true) also returns non-public accessors, so hidden getters are
					// labelled rather than skipped.
					sb.Append(" <");

					if (objectProperty.GetGetMethod(true).IsPublic)
					{
						sb.Append(" public ");
					}

					if (objectProperty.GetGetMethod(true).IsPrivate)
					{
						sb.Append(" private ");
					}

					// An accessor that is neither public nor private, protected included, is
					// labelled internal.
					if (!objectProperty.GetGetMethod(true).IsPublic && !objectProperty.GetGetMethod(true).IsPrivate)
					{
						sb.Append(" internal ");
					}

					if (objectProperty.GetGetMethod(true).IsStatic)
					{
						sb.Append(" static ");
					}

					sb.Append(" get ");

					sb.Append("> ");
				}

				// ---------------------------------------------------------------------------

				if (objectProperty.GetSetMethod(true) != null)
				{
					sb.Append(" <");

					if (objectProperty.GetSetMethod(true).IsPublic)
					{
						sb.Append(" public ");
					}

					if (objectProperty.GetSetMethod(true).IsPrivate)
					{
						sb.Append(" private ");
					}

					if (!objectProperty.GetSetMethod(true).IsPublic && !objectProperty.GetSetMethod(true).IsPrivate)
					{
						sb.Append(" internal ");
					}

					if (objectProperty.GetSetMethod(true).IsStatic)
					{
						sb.Append(" static ");
					}

					sb.Append(" set ");

					sb.Append("> ");
				}
				
				// ---------------------------------------------------------------------------

				sb.Append(" ");

				sb.Append(objectProperty.PropertyType.FullName);

				sb.Append(" ");

				sb.Append(objectProperty.Name);

				sb.Append(": ");

				// ---------------------------------------------------------------------------
				
				if (propertyValue != null)
				{
					// Values print through their own ToString; a null value prints as <null
					// value>.
					sb.Append(propertyValue.ToString());
				}
				else
				{
					sb.Append("<null value>");
				}

				sb.Append("  ");

				// ---------------------------------------------------------------------------

				if (objectProperty.PropertyType.IsArray)
				{
					// An array-typed value is read a second time, and each element is listed after
					// its plain ToString; j uses #,##0, so index 1234 prints as 1,234 where the
					// culture groups digits with commas. No property of this class is an array.
					System.Collections.IList lstValues = (System.Collections.IList)objectProperty.GetValue(this, null);

					// write out array of values 

					for (int j = 0; j < lstValues.Count; j++)
					{
						sb.Append("Index ");

						sb.Append(j.ToString("#,##0"));

						sb.Append(": ");

						sb.Append(lstValues[j].ToString());

						sb.Append("  ");
					}
				}

				// ---------------------------------------------------------------------------

				sb.Append("\r\n");
			}

			return sb.ToString();
		}

        /// <summary>
        /// Uses the same layout as PropertiesToString, without getter or setter labels, over the
        /// fields: here the private backing fields plus _msg. When UseFieldsToString approves a
        /// field's type, the value is replaced by that type's own FieldsToString output.
        /// </summary>
        public string FieldsToString()
		{
            StringBuilder sb = new StringBuilder();

			Type objectType = this.GetType();

			FieldInfo[] objectFields = objectType.GetFields(BindingFlags.FlattenHierarchy
															| BindingFlags.NonPublic
															| BindingFlags.Public
															| BindingFlags.Static
															| BindingFlags.Instance
															| BindingFlags.GetProperty
															| BindingFlags.SetProperty);

			// Recomputed for every field below, so its initial value never reaches the output.
			bool useFieldsToString = false;

			sb.Append("\r\nClass fields for ");
			sb.Append(objectType.FullName);
			sb.Append("\r\n");
			for (int i = 0; i <= objectFields.Length - 1; i++)
			{
				FieldInfo objectField = objectFields[i];

				object fieldValue = objectField.GetValue(this);

				// ---------------------------------------------------------------------------

				if (objectField.IsPublic)
				{
					sb.Append(" public ");
				}

				if (objectField.IsPrivate)
				{
					sb.Append(" private ");
				}

				if (!objectField.IsPublic && !objectField.IsPrivate)
				{
					sb.Append(" internal ");
				}

				if (objectField.IsStatic)
				{
					sb.Append(" static ");
				}

				// ---------------------------------------------------------------------------

				sb.Append(" ");

				sb.Append(objectField.FieldType.FullName);

				sb.Append(" ");

				sb.Append(objectField.Name);

				sb.Append(": ");

				// ---------------------------------------------------------------------------

				useFieldsToString = this.UseFieldsToString(objectField.FieldType);

				// ---------------------------------------------------------------------------

				if (fieldValue != null)
				{
					// An expanded value is a multi-line dump in its own right, inserted mid-line
					// after the field name.
					if (useFieldsToString)
					{
						sb.Append(GetFieldValues(fieldValue));
					}
					else
					{
						sb.Append(fieldValue.ToString());
					}
				}
				else
				{
					sb.Append("<null value>");
				}

				sb.Append("  ");

				// ---------------------------------------------------------------------------

				if (objectField.FieldType.IsArray)
				{
					System.Collections.IList lstValues = (System.Collections.IList)objectField.GetValue(this);

					// write out array of values 

					for (int j = 0; j < lstValues.Count; j++)
					{
						sb.Append("Index ");

						sb.Append(j.ToString("#,##0"));

						sb.Append(": ");

						sb.Append(lstValues[j].ToString());

						sb.Append("  ");
					}
				}

				// ---------------------------------------------------------------------------

				sb.Append("\r\n");
			}

			return sb.ToString();
		}

		/// <summary>
		/// True only when pType is a different type and exposes at least one public method named
		/// FieldsToString, including static, inherited or overloaded ones. The full-name compare
		/// keeps a field of this same class from recursing into itself.
		/// </summary>
		private bool UseFieldsToString(Type pType)
		{
            bool retVal = false;

			if (pType.FullName != this.GetType().FullName)
			{
				MethodInfo[] typeMethods = pType.GetMethods();

				foreach (MethodInfo mi in typeMethods)
				{
					if (mi.Name == "FieldsToString")
					{
						retVal = true;
						break;
					}
				}
			}


			return retVal;
		}

		/// <summary>
		/// Looks up the public FieldsToString by name, invokes it with no arguments and casts the
		/// result to string; GetMethod throws AmbiguousMatchException if the type has several
		/// public overloads of that name.
		/// </summary>
		private string GetFieldValues(object typeInstance)
		{
            Type instanceType = typeInstance.GetType();

			MethodInfo methodInfo = instanceType.GetMethod("FieldsToString");

			object retVal = methodInfo.Invoke(typeInstance, null);

			return (string)retVal;
		}

        /// <summary>
        /// StringWriter reports UTF-16, so the XML declaration in the returned string names utf-16.
        /// </summary>
        public string ToXmlString()
		{
            XmlSerializer serializer = new XmlSerializer(typeof(pfFolderItem));
			StringWriter writer = new StringWriter();

			serializer.Serialize(writer, this);

			return writer.ToString();
		}

		/// <summary>
		/// Reads back the output of ToXmlString or SaveToXmlFile; malformed XML throws from
		/// Deserialize.
		/// </summary>
		public static pfFolderItem LoadFromXmlString(string xmlString)
		{
            XmlSerializer serializer = new XmlSerializer(typeof(pfFolderItem));

			StringReader reader = new StringReader(xmlString);

			pfFolderItem retItem = (pfFolderItem)serializer.Deserialize(reader);

			reader.Close();

			return retItem;
		}

        /// <summary>
        /// Serializes to a string and parses it again, so the document is a snapshot of the
        /// properties at call time.
        /// </summary>
        public XmlDocument ToXmlDocument()
        {
            XmlDocument retVal = new XmlDocument();

            retVal.LoadXml(this.ToXmlString());

            return retVal;
        }

        #endregion
    }

}
