/*
 * Reads translation worksheets row by row and writes their contents to the database, with one
 * static entry point per sheet kind. Every entry point treats row 0 as a header and starts at row
 * 1. Each uses a do-while that stops at the first row whose key cells are empty, and skips blank
 * rows inside that range without stopping. Language-specific methods first compare the language
 * name in a header cell with the selected language; on a mismatch they show a warning and import
 * nothing. Only InserOrUpdateTranslates runs SQL itself; the others pass each qualifying row, with
 * the worksheet and row index, to an importer class. The connection must already be open, because
 * every command executes on it directly.
 */
using Aspose.Cells;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

using ELTADOR.BPS.TranslationImportExport.ImportTranslation;

namespace ELTADOR.BPS.TranslationImportExport
{
    /// <summary>
    /// Stateless holder of the import entry points; all members are static and share nothing but
    /// the column constants.
    /// </summary>
    internal class ImportTranslations
    {
        /// <summary>
        /// Zero-based indexes into ws.Cells. Index 5 is the sixth column, which follows ObjID,
        /// ElemID, Info, Obj_Name and Value in the exported step and sub-attribute sheets.
        /// </summary>
        private const int TranslationValueColumnNumber = 5;
        private const int ObjIdColumnNumber = 0;
        private const int ElemIdColumnNumber = 1;

        /// <summary>
        /// Upserts Translates rows keyed by object id, element id and selectedLanguageId, taking
        /// the text from column 5.
        /// </summary>
        internal static void InserOrUpdateTranslates(Worksheet ws, SqlConnection conn, string selectedLanguageName, string selectedLanguageId, bool isUniCode)
        {
            // A blank header cell in column 5 means the sheet has no language column, so the whole
            // sheet is skipped without any message.
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, TranslationValueColumnNumber].Value))
            {
                var sheetLanguageName = ws.Cells[0, TranslationValueColumnNumber].Value.ToString();

                // Both names are trimmed and compared ignoring case, so " english " matches
                // "English". The other language checks here compare without trimming.
                if (!string.Equals(sheetLanguageName.Trim(), selectedLanguageName.Trim(), System.StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageBox.Show($"Languages Error in WorkSheet {ws.Name} : ( {sheetLanguageName} != {selectedLanguageName} )",
                        "Warning",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    // Returns before any row is written, so a mismatched sheet leaves the database
                    // untouched.
                    return;
                }

                var row = 1;
                // A do-while runs its body once before testing, so row 1 is reached even when
                // empty; that is why the body repeats the key-cell test.
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, ObjIdColumnNumber].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, ElemIdColumnNumber].Value))
                    {
                        var objId = ws.Cells[row, ObjIdColumnNumber].Value.ToString();
                        var elmId = ws.Cells[row, ElemIdColumnNumber].Value.ToString();

                        // An empty translation cell gives an empty string, so @trValue is sent as
                        // text rather than as DBNull.
                        var trValue = "";
                        if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, TranslationValueColumnNumber].Value))
                        {
                            trValue = ws.Cells[row, TranslationValueColumnNumber].Value.ToString();
                        }
                        
                        // If no row exists for the key and the value is empty, the batch returns
                        // and writes nothing. If none exists and the value is non-empty, it
                        // inserts. Unless the batch returned, the trailing UPDATE then runs, so an
                        // existing row is overwritten even with an empty value and gets a new
                        // TRANS_TSUpdate.
                        var script = @"if not exists (select 1 from Translates where TRANS_OBJID=@objId and TRANS_ELEMID=@elmId 
                                        and TRANS_LANID=@lanId) 
                                        if @trValue LIKE '' return
                                        else insert into Translates (TRANS_OBJID,TRANS_ELEMID,TRANS_LANID,TRANS_Name) values (@objId,@elmId,@lanId,@trValue)  UPDATE trans set TRANS_Name=@trValue, TRANS_TSUpdate=getdate() from Translates trans where TRANS_OBJID=@objId and TRANS_ELEMID=@elmId and TRANS_LANID=@lanId";

                        if (isUniCode)
                        {
                            // The Unicode script has no empty-value check, so a missing key is
                            // inserted even when its translation is empty, and then the same
                            // UPDATE runs.
                            script = "if not exists (select 1 from Translates where TRANS_OBJID=@objId and TRANS_ELEMID=@elmId and TRANS_LANID=@lanId) insert into Translates (TRANS_OBJID,TRANS_ELEMID,TRANS_LANID,TRANS_Name) values (@objId,@elmId,@lanId,@trValue)  UPDATE trans set TRANS_Name=@trValue, TRANS_TSUpdate=getdate() from Translates trans where TRANS_OBJID=@objId and TRANS_ELEMID=@elmId and TRANS_LANID=@lanId";
                        }
                        // Disposes the command at the end of each loop iteration, so one command
                        // exists per row.
                        using var cmd = new SqlCommand(script, conn);
                        // AddWithValue takes the parameter type from the .NET string, which maps
                        // to NVarChar.
                        cmd.Parameters.AddWithValue("@objId", objId);
                        cmd.Parameters.AddWithValue("@elmId", elmId);
                        cmd.Parameters.AddWithValue("@lanId", selectedLanguageId);
                        // The translation parameter gets an explicit type: VarChar when isUniCode
                        // is false and NVarChar when it is true.
                        cmd.Parameters.Add("@trValue", isUniCode ? SqlDbType.NVarChar : SqlDbType.VarChar).Value = trValue;
                        // Each row executes on its own with no transaction, so an exception on one
                        // row leaves the earlier rows already written.
                        cmd.ExecuteNonQuery();
                    }
                    // Example: rows 1 and 2 have both ids and row 3 lacks ElemID. Rows 1 and 2 are
                    // written, row is 3 at the test, and the loop ends, so later rows are never
                    // read.
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, ObjIdColumnNumber].Value) &&
                         !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, ElemIdColumnNumber].Value));
            }
        }

        /// <summary>
        /// Same header check and loop as InserOrUpdateTranslates, but the names are not trimmed, so
        /// a trailing space in the header makes them unequal. Each row goes to PickerAndSQLImporter
        /// with the sheet's language name.
        /// </summary>
        internal static void InserOrUpdateTranslatesForPickerAndSQL(Worksheet ws, SqlConnection conn, string selectedLanguageName, string selectedLanguageID, bool uniCode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, TranslationValueColumnNumber].Value))
            {
                var sheetLanguageName = ws.Cells[0, TranslationValueColumnNumber].Value.ToString();

                if (!string.Equals(sheetLanguageName, selectedLanguageName, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageBox.Show($"Languages Error in WorkSheet {ws.Name} : ( {sheetLanguageName} != {selectedLanguageName} )",
                        "Warning",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                var row = 1;
                do
                {
                    // A row is passed on only when it has an object id and a translation. A row
                    // with both ids but an empty column 5 is skipped while the loop goes on,
                    // because the loop test checks ElemID instead of the translation.
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, ObjIdColumnNumber].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, TranslationValueColumnNumber].Value))
                    {
                        PickerAndSQLImporter.TransformAndUpdatePickerAndSQLTranslates(ws, conn, row, sheetLanguageName, uniCode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, ObjIdColumnNumber].Value) &&
                         !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, ElemIdColumnNumber].Value));
            }
        }

        /// <summary>
        /// Rows are chosen by ElemID and translation and passed to ReportColumnsImporter. The scan
        /// ends at the first row with an empty ElemID, whatever column 0 holds.
        /// </summary>
        internal static void InserOrUpdateTranslatesForReportColumns(Worksheet ws, SqlConnection conn, string selectedLanguageName, string selectedLanguageID, bool uniCode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, TranslationValueColumnNumber].Value))
            {
                var sheetLanguageName = ws.Cells[0, TranslationValueColumnNumber].Value.ToString();

                if (!string.Equals(sheetLanguageName, selectedLanguageName, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageBox.Show($"Languages Error in WorkSheet {ws.Name} : ( {sheetLanguageName} != {selectedLanguageName} )",
                        "Warning",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, ElemIdColumnNumber].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, TranslationValueColumnNumber].Value))
                    {
                        ReportColumnsImporter.InsertOrUpdateReportColumnTranslates(ws, conn, row, sheetLanguageName, uniCode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, ElemIdColumnNumber].Value) &&
                         !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, ElemIdColumnNumber].Value));
            }
        }

        /// <summary>
        /// For this sheet kind the language name is in column 4 and rows are keyed by columns 0 and
        /// 2, so the named column constants are not used.
        /// </summary>
        internal static void InserOrUpdateTranslatesForBpsViewConfiguration(Worksheet ws, SqlConnection conn, string selectedLanguageName, string selectedLanguageID, bool uniCode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, 4].Value))
            {
                var sheetLanguageName = ws.Cells[0, 4].Value.ToString();

                if (!string.Equals(sheetLanguageName, selectedLanguageName, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageBox.Show($"Languages Error in WorkSheet {ws.Name} : ( {sheetLanguageName} != {selectedLanguageName} )",
                        "Warning",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 2].Value))
                    {
                        BpsViewConfigurationImporter.Import(ws, conn, row, sheetLanguageName, uniCode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value) &&
                         !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 2].Value));
            }
        }
        /// <summary>
        /// Follows the view-configuration flow on columns 0 and 2, but reads the language header
        /// from column 5 and also passes selectedLanguageID to DashboardWidgetsImporter.
        /// </summary>
        internal static void InserOrUpdateTranslatesForDashboardWidgetsImporter(Worksheet ws, SqlConnection conn, string selectedLanguageName, string selectedLanguageID, bool uniCode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, TranslationValueColumnNumber].Value))
            {
                var sheetLanguageName = ws.Cells[0, TranslationValueColumnNumber].Value.ToString();

                if (!string.Equals(sheetLanguageName, selectedLanguageName, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageBox.Show($"Languages Error in WorkSheet {ws.Name} : ( {sheetLanguageName} != {selectedLanguageName} )",
                        "Warning",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }
                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value) && // objId
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 2].Value)) // elemColumn
                    {
                        DashboardWidgetsImporter.Import(ws, conn, row, sheetLanguageName, uniCode, selectedLanguageID);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value) &&
                         !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 2].Value));
            }
        }

        /// <summary>
        /// Prompt-name imports have no language check: a non-empty header in column 1 is enough to
        /// start. Rows need columns 0 and 1, and the scan ends at the first empty column 0, so a
        /// row with an id but no name is skipped without stopping.
        /// </summary>
        internal static void InsertOrUpdateDefinitionsPromptName(Worksheet ws, SqlConnection conn, bool isUnicode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, 1].Value))
            {
                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 1].Value))
                    {
                        DefinitionsImporter.TransformAndUpdateDefinitionsPrompName(ws, conn, row, isUnicode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value));
            }
        }

        /// <summary>
        /// Same flow as InsertOrUpdateDefinitionsPromptName, passing each row to
        /// ApplicationsImporter.
        /// </summary>
        internal static void InsertOrUpdateApplicationPromptName(Worksheet ws, SqlConnection conn, bool isUnicode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, 1].Value))
            {
                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 1].Value))
                    {
                        ApplicationsImporter.TransformAndUpdateApplicationPrompName(ws, conn, row, isUnicode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value));
            }
        }

        /// <summary>
        /// Same prompt-name flow on columns 0 and 1, passing each row to StartsImporter.
        /// </summary>
        internal static void InsertOrUpdateStartsPromptName(Worksheet ws, SqlConnection conn, bool isUnicode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, 1].Value))
            {
                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 1].Value))
                    {
                        StartsImporter.TransformAndUpdateStartsPrompName(ws, conn, row, isUnicode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value));
            }
        }
        /// <summary>
        /// Same prompt-name flow on columns 0 and 1, passing each row to DashboardsImporter.
        /// </summary>
        internal static void InsertOrUpdateDashboardsPromptName(Worksheet ws, SqlConnection conn, bool isUnicode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, 1].Value))
            {
                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 1].Value))
                    {
                        DashboardsImporter.TransformAndUpdateDashboardsPrompName(ws, conn, row, isUnicode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value));
            }
        }

        /// <summary>
        /// The language header is read from column 4, and a row is imported when it has ElemID and
        /// column 4. The scan stops at the first row missing ObjID or ElemID, so a row without
        /// ObjID ends it even if it has a translation.
        /// </summary>
        internal static void InserOrUpdateTranslatesForSubsPickerColumns(Worksheet ws, SqlConnection conn, string selectedLanguageName, string selectedLanguageID, bool uniCode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, 4].Value))
            {
                var sheetLanguageName = ws.Cells[0, 4].Value.ToString();

                if (!string.Equals(sheetLanguageName, selectedLanguageName, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    MessageBox.Show($"Languages Error in WorkSheet {ws.Name} : ( {sheetLanguageName} != {selectedLanguageName} )",
                        "Warning",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, ElemIdColumnNumber].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 4].Value))
                    {
                        SubsPickerColumnsImporter.InsertOrUpdateSubsPickerColumnsTranslates(ws, conn, row, sheetLanguageName, uniCode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, ObjIdColumnNumber].Value) &&
                         !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, ElemIdColumnNumber].Value));
            }
        }

        /// <summary>
        /// Same prompt-name flow on columns 0 and 1, passing each row to ReportsImporter.
        /// </summary>
        internal static void InsertOrUpdateReportsPromptName(Worksheet ws, SqlConnection conn, bool isUnicode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, 1].Value))
            {
                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 1].Value))
                    {
                        ReportsImporter.TransformAndUpdateReportsPrompName(ws, conn, row, isUnicode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value));
            }
        }

        /// <summary>
        /// Keys are in column 3 and names in column 4. The header test uses column 3, and the scan
        /// ends at the first empty column 3.
        /// </summary>
        internal static void InsertOrUpdateActionName(Worksheet ws, SqlConnection conn, bool isUnicode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, 3].Value))
            {
                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 3].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 4].Value))
                    {
                        ActionNamesImporter.TransformAndUpdateActionNames(ws, conn, row, isUnicode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 3].Value));
            }
        }
        /// <summary>
        /// Starts when the column 2 header cell is not null, tested directly rather than through
        /// ExcelHelper. Rows need columns 2 and 3, and the scan ends at the first empty column 2.
        /// </summary>
        internal static void InsertOrUpdatePathName(Worksheet ws, SqlConnection conn, bool isUnicode)
        {
            if (ws.Cells[0, 2].Value != null)
            {
                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 2].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 3].Value))
                    {
                        PathsNamesImporter.TransformAndUpdatePathName(ws, conn, row, isUnicode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 2].Value));
            }
        }
        /// <summary>
        /// Same pattern moved to columns 1 and 2, again with a direct null test on the header cell.
        /// </summary>
        internal static void InsertOrUpdateSubsColumnsName(Worksheet ws, SqlConnection conn, bool isUnicode)
        {
            if (ws.Cells[0, 1].Value != null)
            {
                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 1].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 2].Value))
                    {
                        SubsColumnsNameImporter.TransformAndUpdateSubsColumnsName(ws, conn, row, isUnicode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 1].Value));
            }
        }

        /// <summary>
        /// Same prompt-name flow on columns 0 and 1, passing each row to
        /// FormFieldPrompNameImporter.
        /// </summary>
        internal static void InsertOrUpdateFormFieldPromptName(Worksheet ws, SqlConnection conn, bool isUnicode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, 1].Value))
            {
                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 1].Value))
                    {
                        FormFieldPrompNameImporter.TransformAndUpdateFormFieldPrompName(ws, conn, row, isUnicode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value));
            }
        }

        /// <summary>
        /// Step rows are keyed by column 2 and passed on when either column 3 or column 4 has text.
        /// So a row with only one of the two texts is still imported, and a row with neither is
        /// skipped without ending the scan.
        /// </summary>
        internal static void InsertOrUpdateSteps(Worksheet ws, SqlConnection conn, bool isUnicode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, 2].Value))
            {
                var row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 2].Value))
                    {
                        if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 3].Value) ||
                            !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 4].Value))
                        {
                            StepsImporter.TransformAndUpdateSteps(ws, conn, row, isUnicode);
                        }
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 2].Value));
            }
        }
        /// <summary>
        /// A row is imported only when columns 0, 1 and 2 are all filled. The loop keeps going
        /// while columns 0 and 1 are filled, so a row missing only column 2 is skipped without
        /// ending the scan.
        /// </summary>
        internal static void InsertOrUpdateWorkFlowsNames(Worksheet ws, SqlConnection conn, bool isUnicode)
        {
            if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[0, 1].Value))
            {
                int row = 1;
                do
                {
                    if (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 1].Value) &&
                        !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 2].Value))
                    {
                        WorkFlowsImporter.TransformAndUpdateWorkFlows(ws, conn, row, isUnicode);
                    }
                    row++;
                } while (!ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 0].Value) &&
                         !ExcelHelper.IsCellNullOrEmpty(ws.Cells[row, 1].Value));
            }
        }

        /// <summary>
        /// Stamps every row of ConfigurationChangeTimestamps with the server's current time,
        /// because the statement has no WHERE clause.
        /// </summary>
        public static void UpdateCache(SqlConnection conn)
        {
            var cmd = new SqlCommand("UPDATE ConfigurationChangeTimestamps SET CCT_TSUpdate = GETDATE()", conn);
            cmd.ExecuteNonQuery();
        }
    }
}
