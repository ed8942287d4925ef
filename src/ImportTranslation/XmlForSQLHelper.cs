namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation 
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Class is used to get columns names from element.
    /// </summary>
    internal static class XmlForSQLHelper
    {
        /// <summary>
        /// Method is used to get Columns names from SQL element.
        /// </summary>
        /// <param name="displayNamesMappingsNodes">
        /// The display names mappings nodes.
        /// </param>
        /// <returns>
        /// List of Columns names.
        /// </returns>
        public static List<string> GetColumnsNamesID(XmlNodeList displayNamesMappingsNodes)
        {
            List<string> columnsNames = new List<string>();
            foreach (XmlNode node in displayNamesMappingsNodes)
            {
                // Each mapping node must have a columnName child; a missing one throws on
                // InnerText.
                columnsNames.Add(node.SelectSingleNode("columnName").InnerText);
            }

            // Order follows the mapping nodes and duplicates are kept.
            return columnsNames;
        }
    }
}
