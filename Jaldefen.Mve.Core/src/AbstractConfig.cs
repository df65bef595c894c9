using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// Settings kept in the program's config file.
	/// </summary>
	public abstract class AbstractConfig
	{
		/// <summary>
		/// The config file: the program's &lt;exe&gt;.config.
		/// </summary>
		public static string ConfigFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

		/// <summary>
		/// Opens or creates the config file, merges MakeXmlSchema into its configSections, and
		/// runs Init.
		/// </summary>
		protected AbstractConfig()
		{
			XmlDocument doc = Load();
			XmlNode schema = doc.ImportNode(MakeXmlSchema(), true);
			XmlNode sections = doc.DocumentElement["configSections"];
			bool changed = sections == null;
			if (sections == null)
				doc.DocumentElement.PrependChild(schema);
			else
				while (schema.FirstChild != null)
				{
					XmlNode node = schema.RemoveChild(schema.FirstChild);
					if (!sections.InnerXml.Contains(node.OuterXml))
					{
						sections.AppendChild(node);
						changed = true;
					}
				}
			if (changed)
				doc.Save(ConfigFile);
			Init();
		}

		protected abstract void Init();

		/// <summary>
		/// The configSections element this config needs.
		/// </summary>
		protected abstract XmlNode MakeXmlSchema();

		public bool GetAppSettingsBoolValue(string key, bool defaultValue)
		{
			bool value;
			return bool.TryParse(GetAppSettingsValue(key), out value) ? value : defaultValue;
		}

		/// <summary>
		/// Returns the value of the appSettings entry, or null when absent.
		/// </summary>
		protected string GetAppSettingsValue(string key)
		{
			XmlElement entry = (XmlElement)Load().SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']");
			return entry != null ? entry.GetAttribute("value") : null;
		}

		/// <summary>
		/// Writes the appSettings entry and saves the config file.
		/// </summary>
		public void SetAppSettingsEntry(string key, object value)
		{
			XmlDocument doc = Load();
			XmlNode settings = doc.DocumentElement["appSettings"];
			if (settings == null)
				settings = doc.DocumentElement.AppendChild(doc.CreateElement("appSettings"));
			XmlElement entry = (XmlElement)settings.SelectSingleNode("add[@key='" + key + "']");
			if (entry == null)
			{
				entry = doc.CreateElement("add");
				entry.SetAttribute("key", key);
				settings.AppendChild(entry);
			}
			entry.SetAttribute("value", Convert.ToString(value, CultureInfo.InvariantCulture));
			doc.Save(ConfigFile);
		}

		private static XmlDocument Load()
		{
			XmlDocument doc = new XmlDocument();
			doc.PreserveWhitespace = true;
			if (File.Exists(ConfigFile))
				doc.Load(ConfigFile);
			else
				doc.LoadXml("<configuration></configuration>");
			return doc;
		}
	}
}
