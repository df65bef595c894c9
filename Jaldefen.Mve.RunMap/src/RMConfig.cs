/*
 * Configuration for the map runner, built on AbstractConfig: Init creates a CoreConfig, and the
 * schema is an empty configSections element.
 */
using System.Xml;
using Jaldefen.Mve.Core;

namespace Jaldefen.Mve.RunMap
{
    public class RMConfig : AbstractConfig
    {
        private const string XML_LIBPATHS = "lib-paths";
        private CoreConfig coreConfig;

        // base AbstractConfig declarations
        protected override void Init()
        {
            coreConfig = new CoreConfig();
        }

        protected override XmlNode MakeXmlSchema()
        {
            XmlDocument xmlSchema = new XmlDataDocument();
            xmlSchema.LoadXml("<configSections></configSections>");

            return xmlSchema.DocumentElement;
        }

        /// <summary>
        /// Reads come from Globals.LibPaths, but writes go to the CoreConfig created in Init, so
        /// Init must have run before the setter is used.
        /// </summary>
        internal string[] LibPaths
        {
            get
            {
                return Globals.LibPaths;
            }
            set
            {
                coreConfig.LibPaths = value;
            }
        }
    }
}
