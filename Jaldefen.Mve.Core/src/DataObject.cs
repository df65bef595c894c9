using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// Base of the framework's data types.
	/// </summary>
	public abstract class DataObject : IDataObject
	{
		private static long modificationClock;

		public abstract void ReadData(XmlTextReader xmlTextReader);

		public abstract void WriteData(XmlTextWriter xmlTextWriter);

		public abstract IDataObject DeepCopy();

		public virtual bool CheckConsistence()
		{
			return true;
		}

		public virtual string[] LibNames
		{
			get { return new string[] { Globals.GetLibraryName(GetType()) }; }
		}

		/// <summary>
		/// A copy of the same type with its own attribute tables that shares the arrays.
		/// </summary>
		public DataObject ShallowCopy()
		{
			DataObject copy = (DataObject)MemberwiseClone();
			copy.CopyParts(false);
			return copy;
		}

		/// <summary>
		/// Called on a fresh memberwise clone: gives it its own attribute tables, and when deep its
		/// own copies of the arrays.
		/// </summary>
		protected virtual void CopyParts(bool deep)
		{
		}

		/// <summary>
		/// A new modification time, later than every one given before.
		/// </summary>
		internal static long NextModificationTime()
		{
			return System.Threading.Interlocked.Increment(ref modificationClock);
		}

		internal static string Text(double value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}

		internal static double[] ParseNumbers(string text)
		{
			string[] parts = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			double[] numbers = new double[parts.Length];
			for (int i = 0; i < parts.Length; i++)
				numbers[i] = double.Parse(parts[i], CultureInfo.InvariantCulture);
			return numbers;
		}

		/// <summary>
		/// Reads the text content of the element the reader stands on and leaves it on its end.
		/// </summary>
		internal static string ReadText(XmlTextReader reader)
		{
			string text = "";
			if (reader.IsEmptyElement)
				return text;
			while (reader.Read() && reader.NodeType != XmlNodeType.EndElement)
				if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA)
					text += reader.Value;
			return text;
		}

		internal static double[] ReadNumbers(XmlTextReader reader)
		{
			return ParseNumbers(ReadText(reader));
		}

		/// <summary>
		/// Moves to the next child element of the current element; false when its end is reached.
		/// </summary>
		internal static bool NextChild(XmlTextReader reader)
		{
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
					return true;
				if (reader.NodeType == XmlNodeType.EndElement)
					return false;
			}
			return false;
		}

		/// <summary>
		/// Finds a type by its full name in the loaded assemblies.
		/// </summary>
		public static Type FindType(string name)
		{
			Type type = Type.GetType(name);
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				if (type == null)
					type = assembly.GetType(name);
			if (type == null)
				throw new MveException(null, "Unknown data type " + name + ".");
			return type;
		}

		/// <summary>
		/// Writes data wrapped in an element; a null is written as &lt;null/&gt;.
		/// </summary>
		internal static void WritePart(XmlTextWriter writer, string element, IDataObject data, string id, string name)
		{
			writer.WriteStartElement(data == null ? "null" : element);
			if (id != null)
				writer.WriteAttributeString("id", id);
			if (name != null)
				writer.WriteAttributeString("name", name);
			if (data != null)
				data.WriteData(writer);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes &lt;array type="..."&gt; with the given attribute name/value pairs and one &lt;item&gt;
		/// per element.
		/// </summary>
		internal static void WriteArray(XmlTextWriter writer, Type elemType, IDataObject[] items, params string[] attributes)
		{
			writer.WriteStartElement("array");
			writer.WriteAttributeString("type", elemType.FullName);
			for (int i = 0; i < attributes.Length; i += 2)
				writer.WriteAttributeString(attributes[i], attributes[i + 1]);
			foreach (IDataObject item in items)
				WritePart(writer, "item", item, null, null);
			writer.WriteEndElement();
		}

		/// <summary>
		/// Reads the items of an &lt;array&gt; the reader stands on and leaves it on its end.
		/// </summary>
		internal static IDataObject[] ReadItems(XmlTextReader reader, Type elemType)
		{
			List<IDataObject> items = new List<IDataObject>();
			if (!reader.IsEmptyElement)
				while (NextChild(reader))
				{
					IDataObject item = null;
					if (reader.Name != "null")
					{
						item = (IDataObject)Activator.CreateInstance(elemType);
						item.ReadData(reader);
					}
					items.Add(item);
				}
			return items.ToArray();
		}

		/// <summary>
		/// True when every element is null or a consistent object of the element type.
		/// </summary>
		internal static bool ItemsConsistent(IDataObject[] items, Type elemType)
		{
			foreach (IDataObject item in items)
				if (item != null && !(elemType.IsInstanceOfType(item) && item.CheckConsistence()))
					return false;
			return true;
		}
	}
}
