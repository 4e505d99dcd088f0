/*
 * Bundles one pfFolderSummary with a PFList of pfFolderItem entries; both fields start as fresh
 * empty instances and can be swapped out through their properties. XmlSerializer writes and reads
 * the whole bundle as one file, and can also render it as a string or an XmlDocument. ToString
 * joins a reflection dump of the properties with one of the fields, and the field dump expands any
 * field whose type has a public FieldsToString, which includes pfFolderSummary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using PFCollectionsObjects;
using System.Reflection;
using System.Xml.Serialization;
using System.IO;
using System.Xml;

namespace pfFolderSizeObjects
{

    public class pfFolderStatsList
    {
		#region pfFolderStatsList property fields

        /// <summary>
        /// No property exposes this field, so it never reaches the XML and shows up only in the
        /// field dump.
        /// </summary>
        System.Text.StringBuilder _msg = new System.Text.StringBuilder();
		/// <summary>
		/// Created eagerly, so FolderSummary is non-null until a caller assigns null; the getter
		/// returns this same instance, so edits made through it change this object.
		/// </summary>
		pfFolderSummary _folderSummary = new pfFolderSummary();
		/// <summary>
		/// Also created eagerly, and the getter returns this same list, so items added through it
		/// belong to this object.
		/// </summary>
		PFList<pfFolderItem> _folderItems = new PFList<pfFolderItem>();

		#endregion
		#region pfFolderStatsList CTORs

        public pfFolderStatsList()
        {
		}

		#endregion
		#region pfFolderStatsList Properties

		public pfFolderSummary FolderSummary
		{
			get { return this._folderSummary; }
			set { this._folderSummary = value; }
		}
        public PFList<pfFolderItem> FolderItems
		{
			get { return this._folderItems; }
			set { this._folderItems = value; }
		}

		#endregion
		#region pfFolderStatsList methods

        /// <summary>
        /// Creates or overwrites filePath with the summary and every listed item in one document;
        /// the finally block releases the writer even when Serialize throws.
        /// </summary>
        public void SaveToXmlFile(string filePath)
		{
            XmlSerializer serializer = new XmlSerializer(typeof(pfFolderStatsList));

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
		/// File-open errors throw before the try; deserialization errors propagate after the reader
		/// is closed. Each item's ItemName setter runs again on load and recomputes that item's
		/// sort key.
		/// </summary>
		public static pfFolderStatsList LoadFromXmlFile(string filePath)
		{
            XmlSerializer serializer = new XmlSerializer(typeof(pfFolderStatsList));

			TextReader reader = new StreamReader(filePath);

			pfFolderStatsList retItem = null;
			try
			{
				retItem = (pfFolderStatsList)serializer.Deserialize(reader);
			}
			finally
			{
				reader.Close();
			}

			return retItem;
		}

        /// <summary>
        /// Gives the property dump, CRLF, the field dump and CRLF, rebuilt on each call.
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
        /// Writes one line per property with accessor labels, type name, name and value. The
        /// FolderSummary value prints through pfFolderSummary.ToString, which is a full multi-line
        /// dump of its own, so that text is nested inside this line.
        /// </summary>
        public string PropertiesToString()
		{
            StringBuilder sb = new StringBuilder();

			Type objectType = this.GetType();

			// Static and non-public properties would be picked up too; both properties here are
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

				object propertyValue = objectProperty.GetValue(this, null);

				// ---------------------------------------------------------------------------

				if (objectProperty.GetGetMethod(true) != null)
				{
					// Non-public accessors are found too because GetGetMethod is called with true;
					// an accessor that is neither public nor private is labelled internal.
					sb.Append(" <");

					if (objectProperty.GetGetMethod(true).IsPublic)
					{
						sb.Append(" public ");
					}

					if (objectProperty.GetGetMethod(true).IsPrivate)
					{
						sb.Append(" private ");
					}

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
					// Neither property is an array, so this branch does not run for this class;
					// for an array, index j is written with #,##0, for example 1,234.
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
        /// Lists the three private fields. _folderSummary is expanded through
        /// pfFolderSummary.FieldsToString; _folderItems is expanded the same way only if PFList
        /// exposes a public FieldsToString, and otherwise prints through ToString.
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
		/// True for a type other than this one, compared by full name, that has any public method
		/// named FieldsToString; the name check keeps a field of type pfFolderStatsList from
		/// recursing.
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
		/// Invokes that method with no arguments and casts the result to string.
		/// </summary>
		private string GetFieldValues(object typeInstance)
		{
            Type instanceType = typeInstance.GetType();

			MethodInfo methodInfo = instanceType.GetMethod("FieldsToString");

			object retVal = methodInfo.Invoke(typeInstance, null);

			return (string)retVal;
		}

        /// <summary>
        /// The string carries a utf-16 declaration because StringWriter reports UTF-16.
        /// </summary>
        public string ToXmlString()
		{
            XmlSerializer serializer = new XmlSerializer(typeof(pfFolderStatsList));
			StringWriter writer = new StringWriter();

			serializer.Serialize(writer, this);

			return writer.ToString();
		}

        /// <summary>
        /// Parses the ToXmlString output into a new document, a snapshot of the bundle at call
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
