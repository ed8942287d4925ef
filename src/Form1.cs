/*
 * Runs the translation tool's window. The constructor loads named connection strings from
 * translationSettings.json. Picking a name opens that database and, once its version passes both
 * checks, fills the language, process and application lists and enables the buttons. An export
 * walks one of the two sheet tables in order: it creates one worksheet per entry, lets that
 * entry's generator fill it from the shared connection for the chosen id and language, then saves
 * the workbook. An import opens a workbook, hands each sheet whose name it knows to the matching
 * ImportTranslations method and ends with one cache update, all on the single connection held in
 * conn.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aspose.Cells;
using ELTADOR.BPS.TranslationImportExport.Properties;
using Newtonsoft.Json.Linq;

namespace ELTADOR.BPS.TranslationImportExport
{
    /// <summary>
    /// Main window: connects to the database chosen in translationSettings.json, exports a process
    /// or an application to an Excel workbook and imports the translated workbook back.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Shape every sheet generator must have: the sheet to fill, the open connection, the
        /// process or application id, then the language id and the language display name, in that
        /// order, matching the generators such as Generate_ProcessSheet.
        /// </summary>
        private delegate void SheetGenerator(Worksheet ws, SqlConnection conn, string id, string lanId, string lanName);

        /// <summary>
        /// The sheets of a process export, in workbook order.
        /// </summary>
        private static readonly (string Name, SheetGenerator Generate)[] ProcessSheets =
        {
            (Constants.Processes, ExportTranslations.Generate_ProcessSheet),
            (Constants.WorkFlows, ExportTranslations.Generate_WorkFlowsSheet),
            (Constants.DocTypes, ExportTranslations.Generate_DocTypesSheet),
            (Constants.Steps, ExportTranslations.Generate_StepsSheet),
            (Constants.PathAndTasks, ExportTranslations.Generate_PathAndTasksSheet),
            (Constants.Attributes, ExportTranslations.Generate_AttributesSheet),
            (Constants.SubAttributes, ExportTranslations.Generate_SubAttributes),
            (Constants.Actions, ExportTranslations.Generate_Actions),
            (Constants.E_Mails, ExportTranslations.Generate_EMailsSheet),
            (Constants.PickerAndSQL, ExportTranslations.Generate_PickerAndSQLGridColumns),
            (Constants.SubsPickerColumns, ExportTranslations.Generate_SubsPickerColumns),
            (Constants.FormFieldsPromptName, ExportTranslations.Generate_FormFieldsPromptNameSheet),
            (Constants.DefinitionsPromptName, ExportTranslations.Generate_DefinitionsPromptNameSheet),
            (Constants.StepsNameAndDescription, ExportTranslations.Generate_StepsNameAndDescriptionSheet),
            (Constants.WorkFlowsNames, ExportTranslations.Generate_WorkFlowsNameSheet),
            (Constants.ActionsNames, ExportTranslations.Generate_ActionsNameSheet),
            (Constants.PathsNames, ExportTranslations.Generate_PathsNameSheet),
            (Constants.SubsColumnsName, ExportTranslations.Generate_SubsColumnsNameSheet)
        };

        /// <summary>
        /// The sheets of an application export, in workbook order.
        /// </summary>
        private static readonly (string Name, SheetGenerator Generate)[] ApplicationSheets =
        {
            (Constants.Applications, ExportTranslations.Generate_ApplicationSheet),
            (Constants.AppStarts, ExportTranslations.Generate_AppStartsSheet),
            (Constants.Dashboards, ExportTranslations.Generate_DashboardsSheet),
            (Constants.Reports, ExportTranslations.Generate_ReportsSheet),
            (Constants.ApplicationName, ExportTranslations.Generate_ApplicationNameSheet),
            (Constants.AppStartsPromptName, ExportTranslations.Generate_StartsNameSheet),
            (Constants.DashboardsPromptName, ExportTranslations.Generate_DahsboardsNameSheet),
            (Constants.ReportsPromptName, ExportTranslations.Generate_ReportNameSheet),
            (Constants.ReportColumns, ExportTranslations.Generate_ReportsColumnSheet),
            (Constants.BpsViewConfiguration, ExportTranslations.Generate_BPSViewConfigurationSheet),
            (Constants.DashboardWidgets, ExportTranslations.GenerateDashboardWidgetsSheet)
        };

        /// <summary>
        /// Maps the display name shown in connectionComboBox to its connection string; it stays
        /// empty when the settings file cannot be read, so the combo then offers nothing.
        /// </summary>
        private Dictionary<string, string> connectionStrings = new Dictionary<string, string>();

        /// <summary>
        /// The one connection shared by every export and import; it is null whenever no connection
        /// is open, and replaced each time another name is picked.
        /// </summary>
        private SqlConnection conn;

        public Form1()
        {
            // Must run first, because SetWorkEnabled touches buttons that only exist after
            // InitializeComponent creates them.
            InitializeComponent();
            // The action buttons stay off until a connection has opened and passed the version
            // checks.
            SetWorkEnabled(false);
            try
            {
                // Read from the executable's folder rather than the working directory; the JSON
                // must hold a ConnectionStrings object of name-to-connection-string pairs.
                var settings = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "translationSettings.json")));
                connectionStrings = settings["ConnectionStrings"].ToObject<Dictionary<string, string>>();
                // Only the names go into the combo; the selection handler looks each one up again
                // in connectionStrings.
                connectionComboBox.Items.AddRange(connectionStrings.Keys.ToArray<object>());
            }
            catch (Exception)
            {
                // Any failure lands here, including a missing file, bad JSON or a missing
                // ConnectionStrings entry, and shows the same message as a failed connection.
                MessageBox.Show(Resources.UnableToConnectDatabase);
            }
        }

        /// <summary>
        /// Opens the chosen connection and keeps it open; the tool is enabled only when the
        /// database version is supported.
        /// </summary>
        private void connectionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Buttons are turned off and the old connection closed before trying the new one, so a
            // failed switch never leaves the buttons enabled for a connection that is gone.
            SetWorkEnabled(false);
            conn?.Dispose();
            conn = null;
            try
            {
                // SelectedItem is one of the key strings added in the constructor, so the lookup
                // finds its connection string.
                conn = new SqlConnection(connectionStrings[(string)connectionComboBox.SelectedItem]);
                conn.Open();
            }
            catch (Exception)
            {
                // Dropped so that a connection that failed to open is never kept for later work.
                conn = null;
                MessageBox.Show(Resources.UnableToConnectDatabase);
                return;
            }

            // Expects a GlobalParameters row named BranchNumber and reads its first column as text
            // for the version check.
            var branchNumber = SQLHelper.GetDataTableFromSQL(conn, "select PRM_Value from GlobalParameters where PRM_Name = 'BranchNumber'").Rows[0][0].ToString();
            // Both checks must pass; on failure the connection stays open but the buttons remain
            // disabled, so no export or import can run.
            if (!DBVersionProvider.IsSupportedVersion(conn) || !new VersionChecker().IsVersionCorrect(branchNumber))
            {
                MessageBox.Show(Resources.UnableToUseToolInCurrentBPSVersion);
                return;
            }

            // The lists are filled only after the checks succeed. Languages are ordered by id,
            // processes and applications by name.
            FillList(languageComboBox, "select LAN_ID, LAN_Name from Languages order by LAN_ID", "LAN_ID", "LAN_Name");
            FillList(processComboBox, "select DEF_ID, DEF_Name from WFDefinitions order by DEF_Name", "DEF_ID", "DEF_Name");
            FillList(applicationComboBox, "select APP_ID, APP_Name from WFApplications order by APP_Name", "APP_ID", "APP_Name");
            SetWorkEnabled(true);
        }

        /// <summary>
        /// Binds a combo to a query result: SelectedValue then yields the id column and Text the
        /// name column, which the exports and the import read. The member names are set before
        /// DataSource so the list binds once with the right columns.
        /// </summary>
        private void FillList(ComboBox comboBox, string query, string valueMember, string displayMember)
        {
            comboBox.DisplayMember = displayMember;
            comboBox.ValueMember = valueMember;
            comboBox.DataSource = SQLHelper.GetDataTableFromSQL(conn, query);
        }

        /// <summary>
        /// Only the three action buttons are switched; the combos stay usable so another connection
        /// can still be chosen.
        /// </summary>
        private void SetWorkEnabled(bool enabled)
        {
            exportProcessButton.Enabled = enabled;
            exportApplicationButton.Enabled = enabled;
            importButton.Enabled = enabled;
        }

        private void exportProcessButton_Click(object sender, EventArgs e)
        {
            // The proposed file name is the process's display name; the dialog is disposed when
            // the handler returns.
            using var dialog = new SaveFileDialog { Filter = "Excel (*.xlsx)|*.xlsx", FileName = processComboBox.Text };
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                ExportProcess(dialog.FileName);
            }
        }

        private void exportApplicationButton_Click(object sender, EventArgs e)
        {
            using var dialog = new SaveFileDialog { Filter = "Excel (*.xlsx)|*.xlsx", FileName = applicationComboBox.Text };
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                ExportApplication(dialog.FileName);
            }
        }

        private void importButton_Click(object sender, EventArgs e)
        {
            // Only .xlsx files are offered; the chosen path goes straight to Import.
            using var dialog = new OpenFileDialog { Filter = "Excel (*.xlsx)|*.xlsx" };
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                Import(dialog.FileName);
            }
        }

        /// <summary>
        /// Writes the chosen process's texts, with the chosen language's translations, to a new
        /// workbook at path.
        /// </summary>
        internal void ExportProcess(string path)
        {
            // With no process selected, SelectedValue is null and a null id is passed on rather
            // than throwing here.
            Export(path, ProcessSheets, processComboBox.SelectedValue?.ToString());
        }

        /// <summary>
        /// Writes the chosen application's texts, with the chosen language's translations, to a
        /// new workbook at path.
        /// </summary>
        internal void ExportApplication(string path)
        {
            Export(path, ApplicationSheets, applicationComboBox.SelectedValue?.ToString());
        }

        /// <summary>
        /// Builds the workbook sheet by sheet in table order and saves it only after every
        /// generator has run, so a failing sheet leaves no file written by this call.
        /// </summary>
        private void Export(string path, (string Name, SheetGenerator Generate)[] sheets, string id)
        {
            try
            {
                var workbook = new Workbook();
                for (var i = 0; i < sheets.Length; i++)
                {
                    // A new workbook already holds one sheet, so a sheet is added only from the
                    // second entry on; the 18 process entries give 17 additions and 18 sheets, the
                    // 11 application entries 10 additions and 11 sheets.
                    if (i > 0)
                    {
                        workbook.Worksheets.Add();
                    }

                    // The sheet is named before it is filled; the import later relies on these
                    // exact names to choose an importer.
                    var ws = workbook.Worksheets[i];
                    ws.Name = sheets[i].Name;
                    // The language is read for each sheet; with no language selected this throws,
                    // and the exception is caught below like any other export error.
                    sheets[i].Generate(ws, conn, id, languageComboBox.SelectedValue.ToString(), languageComboBox.Text);
                }

                workbook.Save(path);
            }
            catch (Exception)
            {
                // One message covers every failure, and the exception details are discarded.
                MessageBox.Show(Resources.ErrorDuringExport);
            }
        }

        /// <summary>
        /// Imports every sheet of the workbook at path for the chosen language, then bumps the
        /// configuration cache timestamp.
        /// </summary>
        internal void Import(string path)
        {
            // A file that cannot be opened as a workbook stops the import before anything is
            // written to the database.
            Workbook workbook;
            try
            {
                workbook = new Workbook(path);
            }
            catch (Exception)
            {
                MessageBox.Show(Resources.IncorrectExcelFile);
                return;
            }

            // Language and Unicode choice are read once and used for every sheet of the workbook.
            var lanId = languageComboBox.SelectedValue.ToString();
            var lanName = languageComboBox.Text;
            var isUnicode = unicodeCheckBox.Checked;
            // Sheets are handled in workbook order. The switch matches names case-sensitively and
            // has no default, so a sheet whose name matches no constant is skipped silently.
            for (var i = 0; i < workbook.Worksheets.Count; i++)
            {
                var ws = workbook.Worksheets[i];
                switch (ws.Name)
                {
                    // These thirteen sheets share one generic importer, which receives the
                    // language name and id along with the Unicode flag.
                    case Constants.Processes:
                    case Constants.WorkFlows:
                    case Constants.DocTypes:
                    case Constants.Steps:
                    case Constants.PathAndTasks:
                    case Constants.Attributes:
                    case Constants.SubAttributes:
                    case Constants.Actions:
                    case Constants.E_Mails:
                    case Constants.Applications:
                    case Constants.AppStarts:
                    case Constants.Dashboards:
                    case Constants.Reports:
                        ImportTranslations.InserOrUpdateTranslates(ws, conn, lanName, lanId, isUnicode);
                        break;
                    case Constants.PickerAndSQL:
                        ImportTranslations.InserOrUpdateTranslatesForPickerAndSQL(ws, conn, lanName, lanId, isUnicode);
                        break;
                    case Constants.SubsPickerColumns:
                        ImportTranslations.InserOrUpdateTranslatesForSubsPickerColumns(ws, conn, lanName, lanId, isUnicode);
                        break;
                    // The name and prompt sheets from here on take no language, only the
                    // connection and the Unicode flag.
                    case Constants.FormFieldsPromptName:
                        ImportTranslations.InsertOrUpdateFormFieldPromptName(ws, conn, isUnicode);
                        break;
                    case Constants.DefinitionsPromptName:
                        ImportTranslations.InsertOrUpdateDefinitionsPromptName(ws, conn, isUnicode);
                        break;
                    case Constants.StepsNameAndDescription:
                        ImportTranslations.InsertOrUpdateSteps(ws, conn, isUnicode);
                        break;
                    case Constants.WorkFlowsNames:
                        ImportTranslations.InsertOrUpdateWorkFlowsNames(ws, conn, isUnicode);
                        break;
                    case Constants.ActionsNames:
                        ImportTranslations.InsertOrUpdateActionName(ws, conn, isUnicode);
                        break;
                    case Constants.PathsNames:
                        ImportTranslations.InsertOrUpdatePathName(ws, conn, isUnicode);
                        break;
                    case Constants.SubsColumnsName:
                        ImportTranslations.InsertOrUpdateSubsColumnsName(ws, conn, isUnicode);
                        break;
                    case Constants.ApplicationName:
                        ImportTranslations.InsertOrUpdateApplicationPromptName(ws, conn, isUnicode);
                        break;
                    case Constants.AppStartsPromptName:
                        ImportTranslations.InsertOrUpdateStartsPromptName(ws, conn, isUnicode);
                        break;
                    case Constants.DashboardsPromptName:
                        ImportTranslations.InsertOrUpdateDashboardsPromptName(ws, conn, isUnicode);
                        break;
                    case Constants.ReportsPromptName:
                        ImportTranslations.InsertOrUpdateReportsPromptName(ws, conn, isUnicode);
                        break;
                    // Report columns, view configuration and dashboard widgets need language-aware
                    // importers, like the picker sheets above.
                    case Constants.ReportColumns:
                        ImportTranslations.InserOrUpdateTranslatesForReportColumns(ws, conn, lanName, lanId, isUnicode);
                        break;
                    case Constants.BpsViewConfiguration:
                        ImportTranslations.InserOrUpdateTranslatesForBpsViewConfiguration(ws, conn, lanName, lanId, isUnicode);
                        break;
                    case Constants.DashboardWidgets:
                        ImportTranslations.InserOrUpdateTranslatesForDashboardWidgetsImporter(ws, conn, lanName, lanId, isUnicode);
                        break;
                }
            }

            // Runs once after all sheets, even when no sheet name matched.
            ImportTranslations.UpdateCache(conn);
        }
    }
}
