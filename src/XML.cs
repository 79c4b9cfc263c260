namespace org.renlarex.utility
{
    using System.Collections;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    using BitFactory.Logging;

    /// <summary>
    /// Reads and writes the project's catalog.
    /// </summary>
    public static class XML
    {
        /// <summary>Gets the supplementary data folder named in the catalog, else an empty string.</summary>
        public static string GetSuppDataPathInCatalogXML(string catalog, Logger logger) =>
            Load(catalog, logger)?.Root.Element("suppData")?.Value ?? string.Empty;

        /// <summary>Gets a logger on the catalog's log file, taken relative to the catalog's folder.</summary>
        public static Logger GetLoggersFromCatalog(string catalog)
        {
            var file = Load(catalog, null)?.Root.Element("logger")?.Attribute("file")?.Value ?? "waterbody.log";
            return new FileLogger(Path.Combine(Path.GetDirectoryName(catalog), file));
        }

        /// <summary>Copies the catalog's connection attributes into the table; false when there are none.</summary>
        public static bool GetConnectionHashtable(string catalog, Logger logger, Hashtable table)
        {
            var connection = Load(catalog, logger)?.Root.Element("connection");
            if (connection == null)
            {
                logger.LogError("XML", "No connection element in " + catalog);
                return false;
            }

            foreach (var attribute in connection.Attributes())
            {
                table[attribute.Name.LocalName] = attribute.Value;
            }

            return true;
        }

        /// <summary>Sets a tag of a use case in the catalog's useCases; create says whether a missing use case is added.</summary>
        public static void writeUseCaseTag(string catalog, string useCaseName, string tag, string value, bool create, Logger logger)
        {
            var doc = Load(catalog, logger);
            var useCases = doc?.Root.Element("useCases");
            var useCase = useCases?.Elements("useCase").FirstOrDefault(u => (string)u.Attribute("name") == useCaseName);
            if (useCase == null && create)
            {
                useCases?.Add(useCase = new XElement("useCase", new XAttribute("name", useCaseName)));
            }

            useCase?.SetElementValue(tag, value);
            doc?.Save(catalog);
        }

        private static XDocument Load(string catalog, Logger logger)
        {
            if (File.Exists(catalog))
            {
                return XDocument.Load(catalog);
            }

            logger?.LogError("XML", "No catalog at " + catalog);
            return null;
        }
    }
}
