/*
 * Drives the main window end to end against a fresh database. Each test loads data, exports a
 * process or application workbook through the window, and fills translated cells with Sheets.Fill.
 * It then imports the saved copy and checks the database rows, the XML or JSON configurations and
 * a second export. Export and Import write every workbook to a new file and run the window call
 * under StandIn.Messages, so message boxes are closed and their texts collected. The window must
 * come from OpenWindow first, since that step picks the connection and language.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aspose.Cells;
using ELTADOR.BPS.TranslationImportExport.Properties;
using Xunit;

namespace ELTADOR.BPS.TranslationImportExport.Tests
{
    /// <summary>
    /// Export, fill in as a translator would, import through the window, export again.
    /// </summary>
    public class ImportTests
    {
        private const string English = "English (US)";

        /// <summary>
        /// Runs once with the unicode checkbox ticked and once cleared; only the row for object 2,
        /// element 5 is expected to differ between the two runs.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void TranslatesSheetsInsertOrUpdateAndSkipANewEmptyOneWithoutUnicode(bool isUnicode)
        {
            // Each test gets its own server, database and folder, removed when db is disposed at
            // the end of the method.
            using var db = new StandIn();
            db.Execute(ExportTests.ProcessData);
            var messages = new List<string>();
            using var form = db.OpenWindow(messages);
            var workbook = Export(form, db, true);
            Sheets.Fill(workbook, "Processes", 5, "Leave requests ółż", "ProcessName");
            Sheets.Fill(workbook, "WorkFlows", 5, "Request", "WorkFlowName");
            // The Steps cell is given an empty string rather than text.
            Sheets.Fill(workbook, "Steps", 5, "", "StepName");

            // Set after export and before import, so only the import reads it.
            form.unicodeCheckBox.Checked = isUnicode;
            messages.AddRange(Import(form, db, workbook));

            Assert.Empty(messages);
            // Object 1, element 5 receives the Processes text with its accented letters intact,
            // and object 3, element 10 the WorkFlows text.
            Assert.Equal("Leave requests ółż", Translation(db, 1, 5));
            Assert.Equal("Request", Translation(db, 3, 10));
            Assert.Equal("", Translation(db, 5, 30));
            // Translation returns null when no row exists, so this tells an empty-string row
            // (unicode ticked) apart from no row at all (unicode cleared).
            Assert.Equal(isUnicode ? "" : null, Translation(db, 2, 5));
            // A second export must show the imported texts, proving they were stored where export
            // reads them.
            var again = Export(form, db, true);
            Assert.NotNull(Sheets.Row(again, "Processes", "ProcessName", "Leave requests ółż"));
            Assert.NotNull(Sheets.Row(again, "WorkFlows", "WorkFlowName", "Request"));
        }

        [Fact]
        public void NameSheetsOverwriteTheNamesInTheirTables()
        {
            using var db = new StandIn();
            // Both data sets are loaded because the name sheets span a process workbook and an
            // application workbook.
            db.Execute(ExportTests.ProcessData + ";" + ExportTests.ApplicationData);
            var messages = new List<string>();
            using var form = db.OpenWindow(messages);
            var process = Export(form, db, true);
            Sheets.Fill(process, "FormFieldsPromptName", 1, "Employee", "50");
            Sheets.Fill(process, "DefinitionsPromptName", 1, "Leave", "5");
            Sheets.Fill(process, "StepsNameAndDescription", 3, "Approval", "30");
            Sheets.Fill(process, "StepsNameAndDescription", 4, "Step description", "30");
            Sheets.Fill(process, "WorkFlowsNames", 2, "Request", "10");
            Sheets.Fill(process, "ActionsNames", 4, "Create task", "80");
            Sheets.Fill(process, "PathsNames", 3, "Approve", "40");
            Sheets.Fill(process, "SubsColumnsName", 2, "Item code", "60");
            // Passing false exports the application workbook, which holds the application, start,
            // dashboard and report name sheets.
            var application = Export(form, db, false);
            Sheets.Fill(application, "ApplicationsPromptName", 1, "Human resources", "7");
            Sheets.Fill(application, "ApplicationStartsPromptName", 1, "New request", "8");
            Sheets.Fill(application, "DashboardsPromptName", 1, "Desktop", "9");
            Sheets.Fill(application, "ReportsPromptName", 1, "Leave report", "11");

            // The two workbooks are imported one after the other through the same window; any
            // message from either fails the test.
            messages.AddRange(Import(form, db, process));
            messages.AddRange(Import(form, db, application));

            Assert.Empty(messages);
            Assert.Equal("Employee", db.Scalar("select WFCON_Prompt from WFConfigurations where WFCON_ID = 50"));
            Assert.Equal("Leave", db.Scalar("select DEF_Name from WFDefinitions where DEF_ID = 5"));
            // Steps keep name and description in separate columns, so both are joined into one
            // value for a single comparison.
            Assert.Equal("Approval|Step description", db.Scalar("select STP_Name + '|' + STP_Description from WFSteps where STP_ID = 30"));
            Assert.Equal("Request", db.Scalar("select WF_Name from WorkFlows where WF_ID = 10"));
            Assert.Equal("Create task", db.Scalar("select ACT_Name from WFActions where ACT_ID = 80"));
            Assert.Equal("Approve", db.Scalar("select PATH_Name from WFAvaiblePaths where PATH_ID = 40"));
            Assert.Equal("Item code", db.Scalar("select DCN_Prompt from WFDetailConfigs where DCN_ID = 60"));
            Assert.Equal("Human resources", db.Scalar("select APP_Name from WFApplications where APP_ID = 7"));
            Assert.Equal("New request", db.Scalar("select AST_Name from AppStarts where AST_ID = 8"));
            Assert.Equal("Desktop", db.Scalar("select ADS_Name from AppDashboards where ADS_ID = 9"));
            Assert.Equal("Leave report", db.Scalar("select ARP_Name from AppReports where ARP_ID = 11"));
            // Re-exporting the process shows the new definition, workflow and step texts together
            // on one StepsNameAndDescription row.
            Assert.NotNull(Sheets.Row(Export(form, db, true), "StepsNameAndDescription", "Leave", "Request", "Approval", "Step description"));
        }

        [Fact]
        public void PickerSqlGridSqlRowAndSubelementPickerColumnsGoIntoTheXmlConfigurations()
        {
            using var db = new StandIn();
            db.Execute(ExportTests.ProcessData);
            var messages = new List<string>();
            using var form = db.OpenWindow(messages);
            var workbook = Export(form, db, true);
            // The PickerAndSQL and SubelementPickerColumns sheets are checked through the XML
            // configurations and a re-export, not through Translates rows.
            Sheets.Fill(workbook, "PickerAndSQL", 5, "Last name", "Nazwisko");
            Sheets.Fill(workbook, "PickerAndSQL", 5, "First name", "Imię");
            Sheets.Fill(workbook, "PickerAndSQL", 5, "Sum", "Kwota");
            Sheets.Fill(workbook, "PickerAndSQL", 5, "Date", "Data");
            Sheets.Fill(workbook, "SubelementPickerColumns", 4, "Item code", "Kod");
            Sheets.Fill(workbook, "SubelementPickerColumns", 4, "Description", "Opis");

            messages.AddRange(Import(form, db, workbook));

            Assert.Empty(messages);
            var again = Export(form, db, true);
            // After re-export each translation sits next to its original text; the xx, yy and zz
            // cells are matched as they stand in the export.
            Assert.NotNull(Sheets.Row(again, "PickerAndSQL", "xx", "Nazwisko", "Last name"));
            Assert.NotNull(Sheets.Row(again, "PickerAndSQL", "xx", "Imię", "First name"));
            Assert.NotNull(Sheets.Row(again, "PickerAndSQL", "yy", "Kwota", "Sum"));
            Assert.NotNull(Sheets.Row(again, "PickerAndSQL", "zz", "Data", "Date"));
            Assert.NotNull(Sheets.Row(again, "SubelementPickerColumns", "Kod", "Item code"));
            Assert.NotNull(Sheets.Row(again, "SubelementPickerColumns", "Opis", "Description"));
            // Checks the stored XML directly: field 0 of configuration 50 gains an English (US)
            // entry holding First name.
            Assert.Contains("<fieldname>0</fieldname><fieldtranslation><language>English (US)</language><translationValue>First name</translationValue>",
                (string)db.Scalar("select WFCON_Config from WFConfigurations where WFCON_ID = 50"));
        }

        [Fact]
        public void ReportColumnHeadersGoIntoTheReportXml()
        {
            using var db = new StandIn();
            // Before export, one report header's language tag is rewritten in lower case, so the
            // import meets a header whose language name differs in case from English (US).
            db.Execute(ExportTests.ApplicationData + "; update AppReports set ARP_Configuration = replace(ARP_Configuration, 'English (US)%^%Amount', 'english (us)%^%Amount')");
            var messages = new List<string>();
            using var form = db.OpenWindow(messages);
            var workbook = Export(form, db, false);
            Sheets.Fill(workbook, "ReportColumns", 5, "Total", "Kwota");
            Sheets.Fill(workbook, "ReportColumns", 5, "Date", "Data");
            Sheets.Fill(workbook, "ReportColumns", 5, "Description", "Opis");

            messages.AddRange(Import(form, db, workbook));

            Assert.Empty(messages);
            var configuration = (string)db.Scalar("select ARP_Configuration from AppReports where ARP_ID = 11");
            // Headers are stored as language%^%text pairs joined by %+%; Total and Description
            // keep their Polish part and gain an English (US) pair, while the Data column's header
            // holds only the English pair.
            Assert.Contains("<Header>Polish%^%Kwota%+%English (US)%^%Total</Header>", configuration);
            Assert.Contains("<FieldName>Data</FieldName><Prompt>Data</Prompt><Header>English (US)%^%Date</Header>", configuration);
            Assert.Contains("<Header>Polish%^%Opis%+%English (US)%^%Description</Header>", configuration);
            Assert.NotNull(Sheets.Row(Export(form, db, false), "ReportColumns", "Data", "Date"));
        }

        [Fact]
        public void ChartTextsAndDashboardWidgetLabelsGoIntoTheirJson()
        {
            using var db = new StandIn();
            // Adds a chart view to report 11 whose JSON has a single chart level titled Słupki,
            // giving the BpsChartViewConfiguration sheet more text to translate.
            db.Execute(ExportTests.ApplicationData + @"; insert into AppReportViews values (13, 11, N'Słupki', null, N'{""ChartLevels"":[{""Id"":1,""View"":{""Title"":{""Original"":""Słupki""}}}]}')");
            var messages = new List<string>();
            using var form = db.OpenWindow(messages);
            var workbook = Export(form, db, false);
            Sheets.Fill(workbook, "BpsChartViewConfiguration", 4, "Chart title", "Tytuł");
            Sheets.Fill(workbook, "BpsChartViewConfiguration", 4, "Bars", "Słupki");
            Sheets.Fill(workbook, "BpsChartViewConfiguration", 4, "X axis", "Oś X");
            Sheets.Fill(workbook, "DashboardWidgets", 5, "Company logo", "Logo");
            Sheets.Fill(workbook, "DashboardWidgets", 5, "Leave report", "Raport urlopów");
            Sheets.Fill(workbook, "DashboardWidgets", 5, "Tile header", "Nagłówek kafelka");
            Sheets.Fill(workbook, "DashboardWidgets", 5, "Tile footer", "Stopka kafelka");

            messages.AddRange(Import(form, db, workbook));

            Assert.Empty(messages);
            var again = Export(form, db, false);
            Assert.NotNull(Sheets.Row(again, "BpsChartViewConfiguration", "Tytuł", "Chart title"));
            Assert.NotNull(Sheets.Row(again, "BpsChartViewConfiguration", "Oś X", "X axis"));
            Assert.NotNull(Sheets.Row(again, "BpsChartViewConfiguration", "Słupki", "Bars"));
            // DashboardWidgets rows carry an extra cell (0, 1 or 2) between the translation and
            // its original; both tile texts share 2.
            Assert.NotNull(Sheets.Row(again, "DashboardWidgets", "Logo", "0", "Company logo"));
            Assert.NotNull(Sheets.Row(again, "DashboardWidgets", "Raport urlopów", "1", "Leave report"));
            Assert.NotNull(Sheets.Row(again, "DashboardWidgets", "Nagłówek kafelka", "2", "Tile header"));
            Assert.NotNull(Sheets.Row(again, "DashboardWidgets", "Stopka kafelka", "2", "Tile footer"));
        }

        [Fact]
        public void ImportBumpsTheConfigurationCacheTimestamp()
        {
            using var db = new StandIn();
            var messages = new List<string>();
            using var form = db.OpenWindow(messages);
            // No data is loaded, so the workbook imported below carries no filled translations,
            // yet the timestamp must still move.
            var before = db.Scalar("select CCT_TSUpdate from ConfigurationChangeTimestamps");

            messages.AddRange(Import(form, db, Export(form, db, false)));

            Assert.Empty(messages);
            Assert.NotEqual(before, db.Scalar("select CCT_TSUpdate from ConfigurationChangeTimestamps"));
        }

        [Fact]
        public void FileThatIsNotAWorkbookIsRefusedAndNothingIsImported()
        {
            using var db = new StandIn();
            var messages = new List<string>();
            using var form = db.OpenWindow(messages);
            // A text file with an .xlsx extension, which Aspose.Cells cannot open as a workbook.
            File.WriteAllText(db.File("notes.xlsx"), "not a workbook");
            var before = db.Scalar("select CCT_TSUpdate from ConfigurationChangeTimestamps");

            // Calls form.Import directly instead of the Import helper, which would need a Workbook
            // to save.
            messages.AddRange(StandIn.Messages(() => form.Import(db.File("notes.xlsx"))));

            Assert.Equal(new[] { Resources.IncorrectExcelFile }, messages);
            // The unchanged timestamp shows the refusal happens before anything is written.
            Assert.Equal(before, db.Scalar("select CCT_TSUpdate from ConfigurationChangeTimestamps"));
        }

        [Fact]
        public void SheetsForAnotherLanguageAreSkippedWithAWarningWhileNameSheetsAreImported()
        {
            using var db = new StandIn();
            db.Execute(ExportTests.ProcessData);
            var messages = new List<string>();
            using var form = db.OpenWindow(messages);
            var workbook = Export(form, db, true);
            Sheets.Fill(workbook, "Processes", 5, "Leave requests", "ProcessName");
            Sheets.Fill(workbook, "DefinitionsPromptName", 1, "Leave", "5");
            // Switches the window's language after export; the sheets still carry the language
            // they were exported in, so their language check fails.
            form.languageComboBox.SelectedValue = 1L;

            messages.AddRange(Import(form, db, workbook));

            Assert.Contains("Languages Error in WorkSheet Processes : ( English (US) != Polish )", messages);
            // The test expects exactly eleven messages, the Processes warning among them.
            Assert.Equal(11, messages.Count);
            // The Translates row for object 1, element 5 holds Leave from the
            // DefinitionsPromptName sheet, not the Leave requests text from the skipped Processes
            // sheet.
            Assert.Equal("Leave", Translation(db, 1, 5));
            Assert.Equal("Leave", db.Scalar("select DEF_Name from WFDefinitions where DEF_ID = 5"));
        }

        /// <summary>
        /// Exports through the window into a uniquely named file and loads it with Aspose.Cells; it
        /// asserts that no message box appeared, so a failed export fails the test here.
        /// </summary>
        private static Workbook Export(Form1 form, StandIn db, bool process)
        {
            var path = db.File(Guid.NewGuid().ToString("N") + ".xlsx");
            Assert.Empty(StandIn.Messages(() =>
            {
                if (process)
                {
                    form.ExportProcess(path);
                }
                else
                {
                    form.ExportApplication(path);
                }
            }));
            return new Workbook(path);
        }

        /// <summary>
        /// Saves the edited workbook under a new name, leaving the exported file untouched, and
        /// returns the texts of every message box the import showed.
        /// </summary>
        private static List<string> Import(Form1 form, StandIn db, Workbook workbook)
        {
            var path = db.File(Guid.NewGuid().ToString("N") + ".xlsx");
            workbook.Save(path);
            return StandIn.Messages(() => form.Import(path));
        }

        /// <summary>
        /// Reads the translation for language 2, the language OpenWindow selects by default;
        /// returns null when there is no row, so callers can tell a missing translation from an
        /// empty one.
        /// </summary>
        private static object Translation(StandIn db, int objId, int elemId)
        {
            var rows = db.Query($"select TRANS_Name from Translates where TRANS_OBJID = {objId} and TRANS_ELEMID = {elemId} and TRANS_LANID = 2").Rows;
            return rows.Count == 0 ? null : rows[0][0];
        }
    }
}
