using System.IO;
using System.Xml;

namespace Jaldefen.Mve.Core
{
	/// <summary>
	/// The framework's settings: where module libraries are.
	/// </summary>
	public class CoreConfig : AbstractConfig
	{
		private const string XML_LIBPATHS = "lib-paths";

		protected override void Init()
		{
			Globals.LibPaths = LibPaths;
		}

		protected override XmlNode MakeXmlSchema()
		{
			XmlDocument xmlSchema = new XmlDocument();
			xmlSchema.LoadXml("<configSections></configSections>");
			return xmlSchema.DocumentElement;
		}

		/// <summary>
		/// Directories of module libraries: the lib-paths entry, separated by ';' and relative to
		/// the config file's folder; the program's folder when absent. Setting saves the config
		/// and updates Globals.LibPaths.
		/// </summary>
		public string[] LibPaths
		{
			get
			{
				string value = GetAppSettingsValue(XML_LIBPATHS);
				if (value == null)
					return new string[] { System.AppDomain.CurrentDomain.BaseDirectory };
				string[] paths = value.Split(';');
				for (int i = 0; i < paths.Length; i++)
					paths[i] = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(ConfigFile)), paths[i]);
				return paths;
			}
			set
			{
				SetAppSettingsEntry(XML_LIBPATHS, string.Join(";", value));
				Globals.LibPaths = LibPaths;
			}
		}
	}
}
