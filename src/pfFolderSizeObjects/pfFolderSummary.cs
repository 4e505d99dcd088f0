/*
 * Holds aggregate figures for one folder: byte totals, plus file and subfolder counts, both for
 * the folder alone and for its whole tree, along with dates, attributes, name and paths. Every
 * property is a plain read/write pass-through, so nothing checks that a tree total is at least the
 * matching single-folder total. The object saves to and loads from XML files and strings through
 * XmlSerializer and converts to an XmlDocument. ToString joins a reflection dump of properties
 * with one of fields, and pfFolderStatsList calls both methods when it dumps its own summary.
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

    public class pfFolderSummary
    {
		#region pfFolderSummary CTORs

        public pfFolderSummary()
        {
		}

		#endregion
		#region pfFolderSummary property fields

        /// <summary>
        /// No property exposes this field, so it never goes into the XML; only FieldsToString shows
        /// it.
        /// </summary>
        System.Text.StringBuilder _msg = new System.Text.StringBuilder();
		string _folderName = string.Empty;
		string _fullFolderPath = string.Empty;
		/// <summary>
		/// Stays DateTime.MinValue until assigned, as do both file dates below.
		/// </summary>
		DateTime _statsAsOfDate = DateTime.MinValue;
		/// <summary>
		/// All six counters start at -1, so a count that was never filled in stays apart from a
		/// real count of 0. For example, a fresh instance reports NumFilesInDirectory as -1, while
		/// an empty folder that a caller has filled in reports 0.
		/// </summary>
		long _numBytesInDirectory = -1;
		long _numBytesInDirectoryTree = -1;
		long _numFilesInDirectory = -1;
		long _numSubdirectoriesInDirectory = -1;
		long _totalNumFilesInDirectoryTree = -1;
		long _totalNumSubdirectoriesInDirectoryTree = -1;
		DateTime _dateLastModified = DateTime.MinValue;
		DateTime _dateCreated = DateTime.MinValue;
		/// <summary>
		/// The attributes are kept as free text; nothing here parses them.
		/// </summary>
		string _folderAttributes = string.Empty;
		string _parentFolderPath = string.Empty;

		#endregion
		#region pfFolderSummary Properties

		public string FolderName
		{
			get { return this._folderName; }
			set { this._folderName = value; }
		}
		public string FullFolderPath
		{
			get { return this._fullFolderPath; }
			set { this._fullFolderPath = value; }
		}
		public DateTime StatsAsOfDate
		{
			get { return this._statsAsOfDate; }
			set { this._statsAsOfDate = value; }
		}
		public long NumBytesInDirectory
		{
			get { return this._numBytesInDirectory; }
			set { this._numBytesInDirectory = value; }
		}
		/// <summary>
		/// No link to NumBytesInDirectory is kept; a caller must set each total separately.
		/// </summary>
		public long NumBytesInDirectoryTree
		{
			get { return this._numBytesInDirectoryTree; }
			set { this._numBytesInDirectoryTree = value; }
		}
		public long NumFilesInDirectory
		{
			get { return this._numFilesInDirectory; }
			set { this._numFilesInDirectory = value; }
		}
		public long NumSubdirectoriesInDirectory
		{
			get { return this._numSubdirectoriesInDirectory; }
			set { this._numSubdirectoriesInDirectory = value; }
		}
		public long TotalNumFilesInDirectoryTree
		{
			get { return this._totalNumFilesInDirectoryTree; }
			set { this._totalNumFilesInDirectoryTree = value; }
		}
		public long TotalNumSubdirectoriesInDirectoryTree
		{
			get { return this._totalNumSubdirectoriesInDirectoryTree; }
			set { this._totalNumSubdirectoriesInDirectoryTree = value; }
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
		public string FolderAttributes
		{
			get { return this._folderAttributes; }
			set { this._folderAttributes = value; }
		}
		public string ParentFolderPath
		{
			get { return this._parentFolderPath; }
			set { this._parentFolderPath = value; }
		}

		#endregion
		#region pfFolderSummary methods

        /// <summary>
        /// Creates or overwrites filePath; the writer is closed in finally even if Serialize
        /// throws.
        /// </summary>
        public void SaveToXmlFile(string filePath)
		{
            XmlSerializer serializer = new XmlSerializer(typeof(pfFolderSummary));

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
		/// A missing file throws from the StreamReader constructor outside the try; Deserialize
		/// errors propagate after the reader is closed. The constructor and field initializers run
		/// first, so counters absent from the XML keep their -1 defaults.
		/// </summary>
		public static pfFolderSummary LoadFromXmlFile(string filePath)
		{
            XmlSerializer serializer = new XmlSerializer(typeof(pfFolderSummary));

			TextReader reader = new StreamReader(filePath);

			pfFolderSummary retItem = null;
			try
			{
				retItem = (pfFolderSummary)serializer.Deserialize(reader);
			}
			finally
			{
				reader.Close();
			}

			return retItem;
		}

        /// <summary>
        /// Combines the two reflection dumps; pfFolderStatsList.PropertiesToString embeds this
        /// output when it prints its FolderSummary property.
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
        /// Writes one line per property. On a fresh instance, NumBytesInDirectoryTree gives " &lt;
        /// public  get &gt;  &lt; public  set &gt;  System.Int64 NumBytesInDirectoryTree: -1  ".
        /// </summary>
        public string PropertiesToString()
		{
            StringBuilder sb = new StringBuilder();

			Type objectType = this.GetType();

			// Static and non-public properties are included too; all thirteen properties here are
			// public instance ones.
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

				// Each getter runs here, and each one only returns its backing field.
				object propertyValue = objectProperty.GetValue(this, null);

				// ---------------------------------------------------------------------------

				if (objectProperty.GetGetMethod(true) != null)
				{
					// GetGetMethod(true) returns non-public getters too, so a getter's access is
					// labelled whatever its visibility.
					sb.Append(" <");

					if (objectProperty.GetGetMethod(true).IsPublic)
					{
						sb.Append(" public ");
					}

					if (objectProperty.GetGetMethod(true).IsPrivate)
					{
						sb.Append(" private ");
					}

					// Anything neither public nor private, protected included, gets the internal
					// label.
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
					// DateTime values print through DateTime.ToString, so their format follows the
					// current culture; unset dates show DateTime.MinValue.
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
					// No property here is an array, so this element listing does not run for this
					// class.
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
        /// Lists the thirteen backing fields plus _msg. None of their types (StringBuilder, string,
        /// DateTime, long) has a FieldsToString, so every value prints through ToString or as
        /// &lt;null value&gt;.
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

			// Overwritten for each field before it is read.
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
		/// True when pType differs from this class by full name and exposes any public method named
		/// FieldsToString; the name compare stops a field of this same type from recursing.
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
		/// Invokes the public FieldsToString found by name, with no arguments, and casts its result
		/// to string.
		/// </summary>
		private string GetFieldValues(object typeInstance)
		{
            Type instanceType = typeInstance.GetType();

			MethodInfo methodInfo = instanceType.GetMethod("FieldsToString");

			object retVal = methodInfo.Invoke(typeInstance, null);

			return (string)retVal;
		}

        /// <summary>
        /// StringWriter reports UTF-16, so the XML declaration names utf-16.
        /// </summary>
        public string ToXmlString()
		{
            XmlSerializer serializer = new XmlSerializer(typeof(pfFolderSummary));
			StringWriter writer = new StringWriter();

			serializer.Serialize(writer, this);

			return writer.ToString();
		}

		/// <summary>
		/// Malformed XML throws from Deserialize; elements missing from the string leave their
		/// fields at the constructor defaults, -1 for counters.
		/// </summary>
		public static pfFolderSummary LoadFromXmlString(string xmlString)
		{
            XmlSerializer serializer = new XmlSerializer(typeof(pfFolderSummary));

			StringReader reader = new StringReader(xmlString);

			pfFolderSummary retItem = (pfFolderSummary)serializer.Deserialize(reader);

			reader.Close();

			return retItem;
		}

        /// <summary>
        /// Serializes to a string and parses it again, giving a snapshot of the properties at call
        /// time.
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
