namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation 
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Xml;
    using Aspose.Cells;
    
    /// <summary>
    /// Class is used in translation import. It holds methods, which work on XML with subs Picker.
    /// </summary>
    internal static class SubsPickerColumnsImporter
    {
        /// <summary>
        /// Method is used to insert or update new translations into db.
        /// </summary>
        /// <param name="ws">
        /// Worksheet in xls file.
        /// </param>
        /// <param name="conn">
        /// Connection to SQL.
        /// </param>
        /// <param name="i">
        /// Index of row which we are using in SQL query.
        /// </param>
        /// <param name="languageName">
        /// Language translation sheet.
        /// </param>
        /// <param name="isUnicode">
        /// Determine if database is unicode.
        /// </param>
        public static void InsertOrUpdateSubsPickerColumnsTranslates(Worksheet ws, SqlConnection conn, int i, string languageName, bool isUnicode)
        {
            // Unlike the main picker sheet, here the display name is in column 3 and the
            // translation in column 4.
            string elemID = ws.Cells[i, 1].Value.ToString(); 
            string columnDisplayValue = ws.Cells[i, 3].Value.ToString();
            string translatedValue = ws.Cells[i, 4].Value.ToString();

            UpdateConfiguration(TransformXml(GetXmlConfiguration(elemID, conn), columnDisplayValue, translatedValue, languageName).InnerXml, elemID, conn, isUnicode);
        }

        /// <summary>
        /// Method is used to transform XML.
        /// </summary>
        /// <param name="xmlDoc">
        /// Xml document with Translations stored in db.
        /// </param>
        /// <param name="columnDisplayValue">
        /// Name of the column.
        /// </param>
        /// <param name="translatedValue">
        /// Translation to new language.
        /// </param>
        /// <param name="language">
        /// Language to which translation is doen.
        /// </param>
        /// <returns>
        /// return new Xml Document. 
        /// </returns>
        private static XmlDocument TransformXml(XmlDocument xmlDoc, string columnDisplayValue, string translatedValue, string language)
        {
            // Detail configurations are handled only as pickers; sqlgrid and select sections are
            // not edited here.
            XmlNodeList chooseNodes = xmlDoc.SelectNodes("/configuration/choose");

            if (chooseNodes != null && chooseNodes.Count > 0)
            {
                xmlDoc = TransformPickerXml(xmlDoc, columnDisplayValue, translatedValue, language, chooseNodes);
            }

            return xmlDoc;
        }

        /// <summary>
        /// Method is used to transform detail Picker configuration
        /// </summary>
        /// <param name="xmlDoc">
        /// Xml with columns translation.
        /// </param>
        /// <param name="columnDisplayValue">
        /// Name of the columns
        /// </param>
        /// <param name="translatedValue">
        /// Translation of the columns.
        /// </param>
        /// <param name="language">
        /// Language to which translation is done.
        /// </param>
        /// <param name="nodes">
        /// Nodes which holds translations.
        /// </param>
        /// <returns>
        /// Return new Xml document.
        /// </returns>
        private static XmlDocument TransformPickerXml(XmlDocument xmlDoc, string columnDisplayValue, string translatedValue, string language, XmlNodeList nodes)
        {
            // Stays true until an existing translationValue for this column and language has been
            // overwritten.
            bool isNeededCreateNewTranslate = true;

            XmlNodeList fieldsNodes = xmlDoc.SelectNodes("/configuration/choose/fields");
            
            if (fieldsNodes != null && fieldsNodes.Count > 0)
            {
                // Only the first fields node is parsed; list positions become the numeric
                // fieldname keys.
                List<KeyValuePair<int, string>> pickerColumnNamesAndTheirIDs = XmlForPickerHelper.GetFieldnameAndTranslationList(fieldsNodes[0].InnerText);
           
                foreach (XmlNode node in nodes)
                {
                    // All matching entries are overwritten, so duplicate translations nodes get
                    // the same new value.
                    foreach (KeyValuePair<int, string> item in pickerColumnNamesAndTheirIDs)
                    {
                        foreach (XmlNode transNode in node.SelectNodes("translations"))
                        {
                            XmlNode fieldTranslationNode = GetCorrectPickerColumnTranslation(item, transNode, columnDisplayValue, language);
                  
                            if (fieldTranslationNode != null)
                            {
                                // FieldTranslation
                                XmlNode translateValueNode = fieldTranslationNode.SelectSingleNode("translationValue");
                                if (translateValueNode != null)
                                {
                                    translateValueNode.InnerText = translatedValue;
                                    isNeededCreateNewTranslate = false;
                                }
                            }
                        }
                    }
                }
            }

            if (isNeededCreateNewTranslate)
            {
                // Runs when nothing matched; with no fields node the creator also finds no column
                // and adds nothing.
                xmlDoc = TranslationNodeCreator.CreateTranslateNodeInXml(xmlDoc, columnDisplayValue, translatedValue, language);
            }

            return xmlDoc;
        }

        /// <summary>
        /// Method check if given column is a column name in Picker.
        /// </summary>
        /// <param name="conn">
        /// connection to sql database.
        /// </param>
        /// <param name="elemID">
        /// Element identifier in the database.
        /// </param>
        /// <returns>
        /// return Xml document.
        /// </returns>
        private static XmlDocument GetXmlConfiguration(string elemID, SqlConnection conn)
        {
            string sql = "select DCN_Config from WFDetailConfigs where DCN_id = @id";
            DataTable dt = new DataTable();
            using (SqlDataAdapter adapter = new SqlDataAdapter(sql, conn))
            {
                adapter.SelectCommand.Parameters.AddWithValue("@id", elemID);
                adapter.Fill(dt);
            }

            // Throws when no row has this ID; LoadXml throws on empty or malformed XML.
            string xml = dt.Rows[0][0].ToString();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);

            return xmlDoc;
        }

        /// <summary>
        /// Method return correct picker column translation,
        /// Parse all nodes to get node with given desiride translation and element. 
        /// </summary>
        /// <param name="item">
        /// Translation column of particular element
        /// </param>
        /// <param name="transNode">
        /// Element node which contains translation
        /// </param>
        /// <param name="columnDisplayValue">
        /// element which translation system want to get from database
        /// </param>
        /// <param name="language">
        /// Translate language
        /// </param>
        /// <returns>
        /// The <see cref="XmlNode"/>.
        /// </returns>
        private static XmlNode GetCorrectPickerColumnTranslation(KeyValuePair<int, string> item, XmlNode transNode, string columnDisplayValue, string language)
        {
            XmlNode fieldNameNode = transNode.SelectSingleNode("fieldname");
            
            if (fieldNameNode != null)
            {
                // The fieldname must equal the column's position and that column must carry the
                // requested display name. Example: fields "Name#x;Code#y" makes "1" the key for
                // "Code".
                if (String.Equals(fieldNameNode.InnerText, item.Key.ToString(), StringComparison.InvariantCulture) && String.Equals(item.Value, columnDisplayValue))
                {
                    foreach (XmlNode fldTrans in transNode.SelectNodes("fieldtranslation"))
                    {
                        if (fldTrans.SelectSingleNode("translationValue") != null)
                        {
                            XmlNode languageNode = fldTrans.SelectSingleNode("language");
                            // Language names must match exactly, including case.
                            if (languageNode != null && String.Equals(languageNode.InnerText, language, StringComparison.InvariantCulture))
                            {
                                return fldTrans;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Method used to perform SQL update.
        /// </summary>
        /// <param name="resultXmlConfig">
        /// Xml document with old translations replaced by the new ones.
        /// </param>
        /// <param name="elemID">
        /// Element identifier in the database.
        /// </param>
        /// <param name="conn">
        /// The connection to database.
        /// </param>
        /// <param name="isUnicode">
        /// Determine if database is unicode.
        /// </param>
        private static void UpdateConfiguration(string resultXmlConfig, string elemID, SqlConnection conn, bool isUnicode)
        {
            string sql = "UPDATE WFDetailConfigs set DCN_Config= @config where DCN_id = @id";

            using SqlCommand cmd = new SqlCommand(sql, conn);
            // Size -1 keeps long configurations from being truncated.
            cmd.Parameters.Add("@config", isUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar, -1).Value = resultXmlConfig;
            cmd.Parameters.AddWithValue("@id", elemID);
            cmd.ExecuteNonQuery();
        }
    }
}
