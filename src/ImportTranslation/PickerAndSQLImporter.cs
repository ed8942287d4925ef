namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation 
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Xml;
    using Aspose.Cells;
    
    /// <summary>
    /// Class is used to prepare and process XMLs from DB. It helps to import translations from XLS file.
    /// It is working mainly for XMLs for Pickers and SQL Grids.
    /// </summary>
    internal static class PickerAndSQLImporter
    {
        /// <summary>
        /// Method is used to update translations in selected XMLs from DB
        /// </summary>
        /// <param name="ws">
        /// Worksheet in XLS file.
        /// </param>
        /// <param name="conn">
        /// Connection to SQL.
        /// </param>
        /// <param name="i">
        /// Row counter in XLS file.
        /// </param>
        /// <param name="languageName">
        /// Name of the language to translation (Polish, English (US)).
        /// </param>
        /// <param name="isUnicode">
        /// Falue tells is database Unicode type.
        /// </param>
        public static void TransformAndUpdatePickerAndSQLTranslates(Worksheet ws, SqlConnection conn, int i, string languageName, bool isUnicode)
        {
            // The sheet row is expected to hold the configuration ID in column 1, the column
            // display name in column 4 and the translation in column 5; an empty cell has a null
            // Value and throws here.
            string elemID = ws.Cells[i, 1].Value.ToString();
          
            string columnDisplayValue = ws.Cells[i, 4].Value.ToString();
            string translatedValue = ws.Cells[i, 5].Value.ToString();

            // Read, edit and write back happen as three separate statements with no transaction,
            // so a concurrent change to the same configuration between the read and the update is
            // overwritten.
            UpdateConfiguration(TransformXml(GetXmlConfiguration(elemID, conn), columnDisplayValue, translatedValue, languageName).InnerXml, elemID, conn, isUnicode);
        }

        /// <summary>
        /// Method is used to replace translations in XML.
        /// </summary>
        /// <param name="xmlDoc">
        /// XML with translations from DB.
        /// </param>
        /// <param name="columnDisplayValue">
        /// Name of the column (for translation).
        /// </param>
        /// <param name="translatedValue">
        /// Translation of the column name.
        /// </param>
        /// <param name="language">
        /// Name of the language to translation (Polish, English (US)).
        /// </param>
        /// <returns>
        /// Edited version of XML.
        /// </returns>
        private static XmlDocument TransformXml(XmlDocument xmlDoc, string columnDisplayValue, string translatedValue, string language)
        {
            // A configuration may hold any mix of choose, sqlgrid and select sections, and each
            // present section is edited in turn on the same document.
            XmlNodeList chooseNodes = xmlDoc.SelectNodes("/configuration/choose");
            XmlNodeList sqlgridNodes = xmlDoc.SelectNodes("/configuration/sqlgrid");
            XmlNodeList selectNodes = xmlDoc.SelectNodes("/configuration/select");

            if (chooseNodes != null && chooseNodes.Count > 0)
            {
                xmlDoc = TransformPickerXml(xmlDoc, columnDisplayValue, translatedValue, language, chooseNodes);
            }

            if (sqlgridNodes != null && sqlgridNodes.Count > 0)
            {
                xmlDoc = TransformSQLXml(xmlDoc, columnDisplayValue, translatedValue, language, sqlgridNodes, false);
            }

            if (selectNodes != null && selectNodes.Count > 0)
            {
                // The select section uses the same routine as the SQL grid, with isSqlRow
                // switching which displayNamesMappings path is read and where new nodes are
                // created.
                xmlDoc = TransformSQLXml(xmlDoc, columnDisplayValue, translatedValue, language, selectNodes, true);
            }

            return xmlDoc;
        }

        /// <summary>
        /// Method replace Picker translations with translations from XLS.
        /// </summary>
        /// <param name="xmlDoc">
        /// XML with translations from DB.
        /// </param>
        /// <param name="columnDisplayValue">
        /// Name of the column to translate.
        /// </param>
        /// <param name="translatedValue">
        /// Translation of the column name.
        /// </param>
        /// <param name="language">
        /// Name of the language to translation (Polish, English (US)).
        /// </param>
        /// <param name="nodes">
        /// Nodes in XML with the translations.
        /// </param>
        /// <returns>
        /// XML with replaced translations.
        /// </returns>
        private static XmlDocument TransformPickerXml(XmlDocument xmlDoc, string columnDisplayValue, string translatedValue, string language, XmlNodeList nodes)
        {
            // Stays true until at least one existing translationValue for this column and language
            // is overwritten; only then is node creation skipped.
            bool isNeededCreateNewTranslate = true;

            XmlNodeList fieldsNodes = xmlDoc.SelectNodes("/configuration/choose/fields");
        
            if (fieldsNodes != null && fieldsNodes.Count > 0)
            {
                // Only the first fields node is parsed, and list positions become the numeric
                // fieldname keys stored in the translations nodes.
                List<KeyValuePair<int, string>> pickerColumnNamesAndTheirIDs = XmlForPickerHelper.GetFieldnameAndTranslationList(fieldsNodes[0].InnerText);

                foreach (XmlNode node in nodes)
                {
                    // Every matching existing entry is overwritten, not just the first, so
                    // duplicate translations nodes for one column all receive the new value.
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
                // Runs when no existing entry matched, including when the fields node is missing,
                // in which case the creator also finds no fields and adds nothing.
                xmlDoc = TranslationNodeCreator.CreateTranslateNodeInXml(xmlDoc, columnDisplayValue, translatedValue, language);
            }

            return xmlDoc;
        }

        /// <summary>
        /// Method replace SQL grid or SQL row translations with translations from XLS.
        /// </summary>
        /// <param name="xmlDoc">
        /// XML with translations from DB.
        /// </param>
        /// <param name="columnDisplayValue">
        /// Name of the column to translate.
        /// </param>
        /// <param name="translatedValue">
        /// Translation of the column name.
        /// </param>
        /// <param name="language">
        /// Name of the language to translation (Polish, English (US)).
        /// </param>
        /// <param name="nodes">
        /// Nodes in XML with the translations.
        /// </param>
        /// <param name="isSqlRow">
        /// Tells is the imported object SQL Row or not.
        /// </param>
        /// <returns>
        /// XML with replaced translations.
        /// </returns>
        private static XmlDocument TransformSQLXml(XmlDocument xmlDoc, string columnDisplayValue, string translatedValue, string language, XmlNodeList nodes, bool isSqlRow)
        {
            // The mapping nodes are read only to drive the outer loop; matching itself is done on
            // the fieldname text against the display value.
            XmlNodeList displayNamesMappingsNodes = isSqlRow ?
                xmlDoc.SelectNodes("/configuration/select/displayNamesMappings") :
                xmlDoc.SelectNodes("/configuration/sqlgrid/displayNamesMappings");

            if (displayNamesMappingsNodes != null && displayNamesMappingsNodes.Count > 0)
            {
                List<string> columnNames = XmlForSQLHelper.GetColumnsNamesID(displayNamesMappingsNodes);
                
                foreach (XmlNode node in nodes)
                {
                    foreach (string item in columnNames)
                    {
                        foreach (XmlNode transNode in node.SelectNodes("translations"))
                        {
                            XmlNode fieldNameNode = transNode.SelectSingleNode("fieldname"); 
                            if (fieldNameNode != null)
                            {
                                // The fieldname holds the column display value as text here,
                                // unlike pickers where it holds a numeric position.
                                if (fieldNameNode.InnerText != null && String.Equals(fieldNameNode.InnerText, columnDisplayValue, StringComparison.InvariantCulture))
                                {
                                    XmlNode fieldTranslationNode = GetCorrectColumnTranslationForSQL(transNode, language);
                                    if (fieldTranslationNode != null)
                                    {
                                        // FieldTranslation
                                        XmlNode translateValueNode = fieldTranslationNode.SelectSingleNode("translationValue");
                                        if (translateValueNode == null)
                                        {
                                            // A fieldtranslation without translationValue cannot
                                            // happen here because the lookup only returns nodes
                                            // that have one; the skip keeps searching the next
                                            // translations node.
                                            continue;
                                        }

                                        translateValueNode.InnerText = translatedValue;
                                        // Returns after the first update, so only one translations
                                        // node is changed even if duplicates exist.
                                        return xmlDoc;
                                    }
                                    else
                                    {
                                        // The column already has a translations node but none for
                                        // this language, so a new fieldtranslation is appended to
                                        // it rather than a whole new translations node.
                                        TranslationNodeCreator.CreateTranslationNode(xmlDoc, translatedValue, language, transNode);
                                        return xmlDoc;
                                    }
                                }
                                
                            }
                        }
                    }
                }
            }
            
            // Reached when no translations node names this column at all, or when the section has
            // no displayNamesMappings.
            xmlDoc = TranslationNodeCreator.CreateTranslateNodeInXmlForSQL(xmlDoc, columnDisplayValue, translatedValue, language, isSqlRow);
            return xmlDoc;
        }

        /// <summary>
        /// Method is used to get fetched the XML from DB.
        /// </summary>
        /// <param name="elemID">
        /// The ID of element (Picker, SQL Grid, SQL Row).
        /// </param>
        /// <param name="conn">
        /// Connection to SQL.
        /// </param>
        /// <returns>
        /// XML object with configurations.
        /// </returns>
        private static XmlDocument GetXmlConfiguration(string elemID, SqlConnection conn)
        {
            string sql = "select WFCON_Config from WFConfigurations where WFCON_ID = @id";
            DataTable dt = new DataTable();
            using (SqlDataAdapter adapter = new SqlDataAdapter(sql, conn))
            {
                adapter.SelectCommand.Parameters.AddWithValue("@id", elemID);
                adapter.Fill(dt);
            }

            // Throws when no configuration row has this ID, and LoadXml throws when the stored
            // text is empty or not well-formed XML.
            string xml = dt.Rows[0][0].ToString();
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xml);

            return xmlDoc;
        }

        /// <summary>
        /// Method return correct picker column translation,
        /// Compare DisplayColumnName with given one.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="transNode">
        /// Nodes with translates in XML configuration. Provide node with translation for selected column. Select the correct translation for given langauge English or Polish.
        /// </param>
        /// <param name="columnDisplayValue">
        /// Name of the column (for translation).
        /// </param>
        /// <param name="language">
        /// Name of the language to translation (Polish, English (US)).
        /// </param>
        /// <returns>
        /// The <see cref="XmlNode"/>.
        /// </returns>
        private static XmlNode GetCorrectPickerColumnTranslation(KeyValuePair<int, string> item, XmlNode transNode, string columnDisplayValue, string language)
        {
            XmlNode fieldNameNode = transNode.SelectSingleNode("fieldname");
            if (fieldNameNode != null)
            {
                // Both checks are required: the stored fieldname must equal the column position,
                // and the column at that position must carry the requested display name. Example:
                // fields "Name#x;Code#y" gives position 1 for "Code", so only fieldname "1"
                // matches "Code".
                if (String.Equals(fieldNameNode.InnerText, item.Key.ToString(), StringComparison.InvariantCulture) && String.Equals(item.Value, columnDisplayValue))
                {
                    foreach (XmlNode fldTrans in transNode.SelectNodes("fieldtranslation"))
                    {
                        if (fldTrans.SelectSingleNode("translationValue") != null)
                        {
                            XmlNode languageNode = fldTrans.SelectSingleNode("language");
                            // Language names are compared exactly, so "Polish" and "polish" count
                            // as different languages.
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
        /// Method return correct SQL column translation,
        /// Compare DisplayColumnName with given one.
        /// </summary>
        /// <param name="transNode">
        /// The trans node.
        /// </param>
        /// <param name="language">
        /// Name of the language.
        /// </param>
        /// <returns>
        /// The <see cref="XmlNode"/>.
        /// </returns>
        private static XmlNode GetCorrectColumnTranslationForSQL(XmlNode transNode, string language)
        {
            // Returns the first fieldtranslation for the language that also has a
            // translationValue; later duplicates for the same language are ignored.
            foreach (XmlNode fldTrans in transNode.SelectNodes("fieldtranslation"))
            {
                if (fldTrans.SelectSingleNode("translationValue") != null)
                {
                    XmlNode languageNode = fldTrans.SelectSingleNode("language");
                    if (languageNode != null && String.Equals(languageNode.InnerText, language, StringComparison.InvariantCulture))
                    {
                        // to jest juz takie tlumaczenie - podmianka
                        return fldTrans;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Save updated Xml configuration with translations into database
        /// </summary>
        /// <param name="resultXmlConfig">
        /// Edited version of XML.
        /// </param>
        /// <param name="elemID">
        /// The ID of element (Picker, SQL Grid, SQL Row etc)
        /// </param>
        /// <param name="conn">
        /// Connection to SQL.
        /// </param>
        /// <param name="isUnicode">
        /// Tells is Database UNICODE or not.
        /// </param>
        private static void UpdateConfiguration(string resultXmlConfig, string elemID, SqlConnection conn, bool isUnicode)
        {
            string sql = "UPDATE WFConfigurations set WFCON_Config= @config where WFCON_ID = @id";
            
            using SqlCommand cmd = new SqlCommand(sql, conn);
            // Size -1 sends the parameter as a max-length string, so long configurations are not
            // truncated; VarChar on non-Unicode databases keeps the column's code page conversion
            // on the server side.
            cmd.Parameters.Add("@config", isUnicode ? SqlDbType.NVarChar : SqlDbType.VarChar, -1).Value = resultXmlConfig;
            // AddWithValue sends the ID as an nvarchar string taken from the sheet cell; SQL
            // Server converts it to the column type.
            cmd.Parameters.AddWithValue("@id", elemID);
            cmd.ExecuteNonQuery();
        }
    }
}
