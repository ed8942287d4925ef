/*
 * Fills Excel translation worksheets by handing each one to its own generator class, one static
 * method per sheet type. Every method passes the Aspose.Cells worksheet, the open SqlConnection,
 * an id and the language id and name, unchanged and in the same order. The process and workflow
 * methods take a process id, while the application methods take an application id. The class keeps
 * no state and enforces no call order, so callers decide which sheets to build and in what
 * sequence. The two application methods that set ws.Name are the only methods that do more than
 * forward.
 */
#region NameSpaces
using Aspose.Cells;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Windows.Forms;
#endregion NameSpaces

namespace ELTADOR.BPS.TranslationImportExport
{
    /// <summary>
    /// Holds only static members and no fields, so it is never constructed. Nothing here catches
    /// exceptions, so any database or worksheet error from a generator reaches the caller directly.
    /// </summary>
    class ExportTranslations
    {
        #region Process & Workflows
        /// <summary>
        /// Sends its arguments to ProcessSheetGenerator in the same positions, ws, conn, ProcID,
        /// LanID and LanName, with no checks. A null or empty id reaches the generator as it is.
        /// </summary>
        internal static void Generate_ProcessSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            ProcessSheetGenerator.Generate_ProcessSheet(ws, conn, ProcID, LanID, LanName);
        }
        internal static void Generate_WorkFlowsSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            WorkFlowsSheetGenerator.Generate_WorkFlowsSheet(ws, conn, ProcID, LanID, LanName);
        }
        internal static void Generate_DocTypesSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            DocTypesSheetGenerator.Generate_DocTypesSheet(ws, conn, ProcID, LanID, LanName);
        }
        internal static void Generate_StepsSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            StepsSheetGenerator.Generate_StepsSheet(ws, conn, ProcID, LanID, LanName);
        }
        internal static void Generate_PathAndTasksSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            PathAndTasksSheetGenerator.Generate_PathAndTasksSheet(ws, conn, ProcID, LanID, LanName);
        }
        /// <summary>
        /// The wrapper's name ends in Sheet but the generator method is Generate_Attributes, so
        /// look up the generator class, not a matching method name, when tracing this call.
        /// </summary>
        internal static void Generate_AttributesSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            AttributesSheetGenerator.Generate_Attributes(ws, conn, ProcID, LanID, LanName);
        }
        /// <summary>
        /// Sits among the process methods but its third argument is named appId, and it calls a
        /// generator in the ExportTranslation namespace, as the dashboard widgets method below
        /// does.
        /// </summary>
        internal static void Generate_BPSViewConfigurationSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            ExportTranslation.BpsViewConfigurationSheetGenerator.Generate(ws, conn, appId, lanId, lanName);
        }
        internal static void GenerateDashboardWidgetsSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            ExportTranslation.DashboardWidgetsSheetGenerator.Generate(ws, conn, appId, lanId, lanName);
        }
        /// <summary>
        /// Unlike the methods above, this name has no Sheet suffix. The same holds for
        /// Generate_Actions.
        /// </summary>
        internal static void Generate_SubAttributes(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            SubAttributesSheetGenerator.Generate_SubAttributes(ws, conn, ProcID, LanID, LanName);
        }
        internal static void Generate_Actions(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            ActionsSheetGenerator.Generate_Actions(ws, conn, ProcID, LanID, LanName);
        }
        internal static void Generate_EMailsSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            EMailSheetGenerator.Generate_EMailsSheet(ws, conn, ProcID, LanID, LanName);
        }
        internal static void Generate_PickerAndSQLGridColumns(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            PickerAndSQLSheetGenerator.Generate_PickerAndSQLGridColumns(ws, conn, ProcID, LanID, LanName);
        }
        /// <summary>
        /// From here to the end of the region, each method fills a name or prompt sheet from its
        /// own generator, separate from the data sheet of the same subject. For example,
        /// Generate_StepsSheet uses StepsSheetGenerator, while
        /// Generate_StepsNameAndDescriptionSheet uses StepsNameAndDescriptionGenerator. Adding a
        /// subject may therefore mean adding both a data method and a name method.
        /// </summary>
        internal static void Generate_FormFieldsPromptNameSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            FormFieldsPromptNameSheetGenerator.Generate_FormFields(ws, conn, ProcID, LanID, LanName);
        }
        internal static void Generate_SubsColumnsNameSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            ExportTranslation.SubsColumnsNameSheetGenerator.Generate_SubsColumns(ws, conn, ProcID, LanID, LanName);
        }
        internal static void Generate_DefinitionsPromptNameSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            ExportTranslation.DefinitionsPromptNameSheetGenerator.Generate_Definitions(ws, conn, ProcID, LanID, LanName);
        }
        internal static void Generate_StepsNameAndDescriptionSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            ExportTranslation.StepsNameAndDescriptionGenerator.Generate_Steps(ws, conn, ProcID, LanID, LanName);
        }
        internal static void Generate_WorkFlowsNameSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            ExportTranslation.WorkFlowsNameSheetGenerator.Generate_WorkFlows(ws, conn, ProcID, LanID, LanName);
        }
        internal static void Generate_ActionsNameSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            ExportTranslation.ActionsNamesSheetGenerator.Generate_Actions(ws, conn, ProcID, LanID, LanName);
        }
        internal static void Generate_PathsNameSheet(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            ExportTranslation.PathNamesSheetGenerator.Generate_Paths(ws, conn, ProcID, LanID, LanName);
        }
        #endregion

        #region Applications
        /// <summary>
        /// Sets the sheet name to Constants.Applications before the generator runs, so the
        /// generator gets a sheet that is already named. If the generator also assigns ws.Name, its
        /// value is the one that remains.
        /// </summary>
        internal static void Generate_ApplicationSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            ws.Name = Constants.Applications;
            ExportTranslation.ApplicationSheetGenerator.Generate_ApplicationSheet(ws, conn, appId, lanId, lanName);
        }
        /// <summary>
        /// Unlike Generate_ApplicationSheet, this method and the other report and dashboard methods
        /// leave ws.Name as the caller set it.
        /// </summary>
        internal static void Generate_AppStartsSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            ExportTranslation.AppStartsSheetGenerator.Generate_AppStartsSheet(ws, conn, appId, lanId, lanName);
        }
        internal static void Generate_DashboardsSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            ExportTranslation.DashboardsSheetGenerator.Generate_DashboardsSheet(ws, conn, appId, lanId, lanName);
        }
        internal static void Generate_ReportsSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            ExportTranslation.ReportsSheetGenerator.Generate_ReportsSheet(ws, conn, appId, lanId, lanName);
        }
        internal static void Generate_ReportsColumnSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            ExportTranslation.ReportsColumnSheetGenerator.Generate_ReportsColumnSheet(ws, conn, appId, lanId, lanName);
        }
        #endregion
        #region PickerAndSQLGridColumns

        /// <summary>
        /// Takes a process id even though it sits outside the process region. It calls the
        /// generator's Generate method directly, with no extra step.
        /// </summary>
        internal static void Generate_SubsPickerColumns(Worksheet ws, SqlConnection conn, string ProcID, string LanID, string LanName)
        {
            ExportTranslation.SubsPickerColumnsSheetGenerator.Generate(ws, conn, ProcID, LanID, LanName);
        }

        #endregion

        #region Application PromptName
        /// <summary>
        /// Names the sheet from Constants.ApplicationName, which is a different constant from the
        /// Constants.Applications used by Generate_ApplicationSheet. It renames the sheet before
        /// delegating, in the same order as that method.
        /// </summary>
        internal static void Generate_ApplicationNameSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            ws.Name = Constants.ApplicationName;
            ExportTranslation.ApplicationPromptNameSheetGenerator.Generate(ws, conn, appId, lanId, lanName);
        }
        /// <summary>
        /// The report, starts and dashboards name methods below do not rename their sheets. Each
        /// calls a Generate method on its generator with the application id, language id and
        /// language name.
        /// </summary>
        internal static void Generate_ReportNameSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            ExportTranslation.ReportPromptNameSheetGenerator.Generate(ws, conn, appId, lanId, lanName);
        }
        internal static void Generate_StartsNameSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            ExportTranslation.StartsPrompNameSheetGenerator.Generate(ws, conn, appId, lanId, lanName);
        }
        internal static void Generate_DahsboardsNameSheet(Worksheet ws, SqlConnection conn, string appId, string lanId, string lanName)
        {
            ExportTranslation.DashboardsPrompNameSheetGenerator.Generate(ws, conn, appId, lanId, lanName);
        }
        #endregion
    }
}
