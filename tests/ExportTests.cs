/*
 * Runs the translation export end to end on seeded database rows and reads the resulting Excel
 * files back with Aspose.Cells. Each test creates a StandIn and seeds it with ProcessData or
 * ApplicationData, sometimes with extra statements appended after a semicolon. It then opens a
 * window that reports into a message list, runs the export inside StandIn.Messages, and adds what
 * that call returns to the same list. A successful export must leave the list empty, after which
 * the workbook is checked for its sheet names in order and for rows found by their cell values
 * through Sheets. The last test reverses this: broken configuration XML must produce exactly the
 * export error message and no file.
 */
using System.Collections.Generic;
using Aspose.Cells;
using ELTADOR.BPS.TranslationImportExport.Properties;
using Xunit;

namespace ELTADOR.BPS.TranslationImportExport.Tests
{
    /// <summary>
    /// In the seed scripts, Translates rows use language id 2, which the exported sheets show under
    /// the English (US) column. Texts with no Translates row are still exported, just without
    /// English text.
    /// </summary>
    public class ExportTests
    {
        /// <summary>
        /// Process 5 with one row in every table that the process sheets read, and English (US)
        /// translations for some of its texts.
        /// </summary>
        internal const string ProcessData = @"
            insert into WFDefinitions values (5, N'Urlopy', N'Wnioski urlopowe', N'Dokumentacja procesu');
            insert into WorkFlows values (10, 5, N'Wniosek', N'Opis obiegu', N'Dokumentacja obiegu');
            insert into WFStepForms values (1, 5, N'<subworkflowsattachmentsconfig><showparentattachments>true</showparentattachments><parentTabName>Nadrzędne</parentTabName><showchildattachments>true</showchildattachments><childTabName>Podrzędne</childTabName></subworkflowsattachmentsconfig>');
            insert into WFDocTypes values (20, 5, N'Wniosek urlopowy', N'Opis typu', N'Dokumentacja typu');
            insert into WFSteps values (30, 10, N'Akceptacja', N'Opis kroku', N'Dokumentacja kroku');
            insert into WFAvaiblePaths values (40, 30, N'Zatwierdź', N'Opis ścieżki');
            insert into WFFieldDefinitions values (1, 4), (2, 22), (3, 16);
            insert into WFConfigurations values
              (50, 5, 1, N'Pracownik', N'Opis pola', N'Dokumentacja pola', N'Błąd pola', N'<configuration><choose><fields>Imię#i;Nazwisko#n</fields><translations><fieldname>1</fieldname><fieldtranslation><language>English (US)</language><translationValue>Surname</translationValue></fieldtranslation></translations></choose></configuration>'),
              (51, 5, 2, N'Pozycje', null, null, null, N'<configuration><sqlgrid><displayNamesMappings><columnName>Kwota</columnName></displayNamesMappings><translations><fieldname>Kwota</fieldname><fieldtranslation><language>English (US)</language><translationValue>Amount</translationValue></fieldtranslation></translations></sqlgrid></configuration>'),
              (52, 5, 3, N'Wiersz', null, null, null, N'<configuration><select><displayNamesMappings><columnName>Data</columnName></displayNamesMappings></select></configuration>');
            insert into WFDetailConfigs values (60, 50, 5, N'Kod pozycji', N'Błąd kolumny', N'<configuration><choose><fields>Kod#k;Opis#o</fields><translations><fieldname>0</fieldname><fieldtranslation><language>English (US)</language><translationValue>Code</translationValue></fieldtranslation></translations></choose></configuration>');
            insert into WFAttachmentConfigs values (70, 5, N'Załącznik', N'Opis załącznika', N'Dokumentacja załącznika');
            insert into WFActions values
              (80, 30, null, 26, N'Utwórz zadanie', N'<configuration><TaskCreating><TaskName>Zadanie</TaskName><TaskDescription>Opis zadania</TaskDescription></TaskCreating></configuration>'),
              (81, null, 10, 21, N'Sprawdź', N'<configuration><ExecuteValidationQuery><ValidationErrorMessage>Błąd walidacji</ValidationErrorMessage><ValidationSuccedMessage>Poprawne</ValidationSuccedMessage></ExecuteValidationQuery></configuration>');
            insert into WFActionGroups values (90, 30, N'Grupa akcji', N'Opis grupy');
            insert into WFMessageTemplates values (100, 5, N'Powiadomienie', N'Temat', N'Nagłówek', N'Podtytuł', N'Treść', N'Temat DW', N'Nagłówek DW', N'Treść DW');
            insert into Translates (TRANS_OBJID, TRANS_ELEMID, TRANS_LANID, TRANS_Name) values (1, 5, 2, N'Leave'), (5, 30, 2, N'Approval'), (7, 40, 2, N'Approve'), (23, 80, 2, N'Create task'), (28, 10, 2, N'Child tab')";

        /// <summary>
        /// Application 7 with a start, a dashboard of two rows, a report with a column header and a
        /// chart view.
        /// </summary>
        internal const string ApplicationData = @"
            insert into WFApplications values (7, N'Kadry', N'Aplikacja kadrowa', N'KDR');
            insert into AppStarts values (8, 7, N'Nowy wniosek', N'Opis startu');
            insert into AppDashboards values (9, 7, N'Pulpit', N'Opis pulpitu', N'[{""controls"":[{""type"":1,""configuration"":{""alt"":""Logo"",""altTranslations"":[{""languageName"":""English (US)"",""value"":""Logo EN"",""languageId"":""2""}]}}]},{""controls"":[{""type"":3,""configuration"":{""checkedReport"":{""displayName"":""Raport urlopów"",""nameTranslations"":[]}}},{""type"":7,""configuration"":{""checkedField"":{""headerDisplay"":{""text"":""Nagłówek kafelka"",""textTranslations"":[]},""footerDisplay"":{""text"":""Stopka kafelka""}}}}]}]');
            insert into AppReports values (11, 7, 3, N'Raport urlopów', N'Opis raportu', N'<XmlSweConfig><ColumnsAndHeaders><Items><FieldName>Kwota</FieldName><Prompt>Kwota</Prompt><Header>Polish%^%Kwota%+%English (US)%^%Amount</Header></Items><Items><FieldName>Data</FieldName><Prompt>Data</Prompt></Items><Items><FieldName>Opis</FieldName><Prompt>Opis</Prompt><Header>Polish%^%Opis</Header></Items></ColumnsAndHeaders></XmlSweConfig>');
            insert into AppReportViews values (12, 11, N'Wykres', null, N'{""ChartLevels"":[{""Id"":1,""View"":{""Title"":{""Original"":""Tytuł"",""Translations"":[{""LanguageName"":""English (US)"",""Value"":""Title""}]},""HorizontalAxisLabel"":{""Original"":""Oś X"",""Translations"":[]},""VerticalAxisLabel"":""plain""}}]}');
            insert into Translates (TRANS_OBJID, TRANS_ELEMID, TRANS_LANID, TRANS_Name) values (51, 7, 2, N'HR'), (63, 8, 2, N'New request')";

        [Fact]
        public void ProcessExportWritesEveryProcessSheetWithTheLanguageColumn()
        {
            // With using declarations, disposal runs in reverse order, so the form declared below
            // is disposed before the StandIn it was opened from.
            using var db = new StandIn();
            db.Execute(ProcessData);
            var messages = new List<string>();
            using var form = db.OpenWindow(messages);

            messages.AddRange(StandIn.Messages(() => form.ExportProcess(db.File("process.xlsx"))));

            Assert.Empty(messages);
            var workbook = new Workbook(db.File("process.xlsx"));
            // Assert.Equal compares the sequences element by element, so the sheet order is part
            // of the expectation: any sheet renamed, added or moved fails the test.
            Assert.Equal(new[]
            {
                "Processes", "WorkFlows", "DocTypes", "Steps", "PathAndTasks", "Attributes", "SubAttributes", "Actions", "E-Mails",
                "PickerAndSQL", "SubelementPickerColumns", "FormFieldsPromptName", "DefinitionsPromptName", "StepsNameAndDescription",
                "WorkFlowsNames", "ActionsNames", "PathsNames", "SubsColumnsName"
            }, Sheets.Names(workbook));
            // The header row has eight cells: the five fixed columns, the English (US) language
            // column and two trailing empty cells.
            Assert.Equal(new[] { "ObjID", "ElemID", "Info", "Obj_Name", "Value", "English (US)", "", "" }, Sheets.Rows(workbook, "Processes")[0]);
            // Traced: the Translates row (1, 5, 2, 'Leave') matches ObjID 1 and ElemID 5 of
            // process 5. So the process name Urlopy is exported with Leave in the English (US)
            // cell.
            Assert.Equal(new[] { "1", "5", "Urlopy", "ProcessName", "Urlopy", "Leave", "", "" }, Sheets.Row(workbook, "Processes", "ProcessName"));
            // ObjID 17 carries the third text inserted into WFDefinitions, the process
            // documentation, which has no translation.
            Assert.NotNull(Sheets.Row(workbook, "Processes", "17", "Dokumentacja procesu"));
            Assert.NotNull(Sheets.Row(workbook, "WorkFlows", "3", "Wniosek"));
            // The tab names come from the XML stored in WFStepForms. ObjID 28 gets Child tab from
            // the Translates row (28, 10, 2), whose element id is workflow 10.
            Assert.NotNull(Sheets.Row(workbook, "WorkFlows", "29", "Nadrzędne"));
            Assert.NotNull(Sheets.Row(workbook, "WorkFlows", "28", "Podrzędne", "Child tab"));
            Assert.NotNull(Sheets.Row(workbook, "DocTypes", "20", "Dokumentacja typu"));
            // The Info cell holds a path: step 30 belongs to workflow 10, named Wniosek, hence
            // Wniosek/Akceptacja. Approval comes from Translates (5, 30, 2).
            Assert.NotNull(Sheets.Row(workbook, "Steps", "5", "Wniosek/Akceptacja", "Approval"));
            // Path 40 of step 30 gets ObjID 7, and Translates (7, 40, 2, 'Approve') fills the
            // English (US) cell.
            Assert.Equal(new[] { "7", "40", "Wniosek/Akceptacja", "PathName", "Zatwierdź", "Approve", "", "" }, Sheets.Row(workbook, "PathAndTasks", "PathName"));
            Assert.NotNull(Sheets.Row(workbook, "PathAndTasks", "8", "Opis ścieżki"));
            // ObjID 56 is the error text of configuration 50. ObjID 44 carries the attachment name
            // from WFAttachmentConfigs, which lands on the same Attributes sheet.
            Assert.NotNull(Sheets.Row(workbook, "Attributes", "56", "Błąd pola"));
            Assert.NotNull(Sheets.Row(workbook, "Attributes", "44", "Załącznik"));
            Assert.NotNull(Sheets.Row(workbook, "SubAttributes", "15", "Kod pozycji"));
            // Action 80 is attached to step 30, so its path runs through workflow and step. ObjID
            // 21 takes the task name out of its TaskCreating XML.
            Assert.NotNull(Sheets.Row(workbook, "Actions", "23", "Wniosek/Akceptacja/Utwórz zadanie", "Create task"));
            Assert.NotNull(Sheets.Row(workbook, "Actions", "21", "Zadanie"));
            // Action 81 has no step, only workflow 10, so its path is just Wniosek/Sprawdź. ObjID
            // 25 takes the validation error message out of its XML.
            Assert.NotNull(Sheets.Row(workbook, "Actions", "25", "Wniosek/Sprawdź", "Błąd walidacji"));
            Assert.NotNull(Sheets.Row(workbook, "Actions", "31", "Grupa akcji"));
            // ObjIDs 35 and 37 hold the DW texts of template 100. The test without the CC columns
            // expects exactly these rows to disappear.
            Assert.NotNull(Sheets.Row(workbook, "E-Mails", "35", "Temat DW"));
            Assert.NotNull(Sheets.Row(workbook, "E-Mails", "37", "Nagłówek DW"));
            Assert.NotNull(Sheets.Row(workbook, "E-Mails", "40", "Treść"));
            // The first cells xx, yy and zz are used as they stand. In the choose configuration,
            // fieldname 1 counts from zero into Imię#i;Nazwisko#n, so Surname attaches to
            // Nazwisko, the second field.
            Assert.NotNull(Sheets.Row(workbook, "PickerAndSQL", "xx", "Nazwisko", "Surname"));
            // The sqlgrid translation is matched by the column name Kwota, not by an index. The
            // select column Data has no translation but still gets a row.
            Assert.NotNull(Sheets.Row(workbook, "PickerAndSQL", "yy", "Kwota", "Amount"));
            Assert.NotNull(Sheets.Row(workbook, "PickerAndSQL", "zz", "Data"));
            // Here fieldname 0 selects Kod, the first entry of Kod#k;Opis#o in detail
            // configuration 60.
            Assert.NotNull(Sheets.Row(workbook, "SubelementPickerColumns", "60", "Kod", "Code"));
            // The remaining sheets list texts by record id: configuration 50, definition 5, step
            // 30, workflow 10 with its process name, action 80, path 40 and detail column 60.
            Assert.NotNull(Sheets.Row(workbook, "FormFieldsPromptName", "50", "Pracownik"));
            Assert.NotNull(Sheets.Row(workbook, "DefinitionsPromptName", "5", "Urlopy"));
            Assert.NotNull(Sheets.Row(workbook, "StepsNameAndDescription", "30", "Akceptacja", "Opis kroku"));
            Assert.NotNull(Sheets.Row(workbook, "WorkFlowsNames", "10", "Urlopy", "Wniosek"));
            Assert.NotNull(Sheets.Row(workbook, "ActionsNames", "80", "Utwórz zadanie"));
            Assert.NotNull(Sheets.Row(workbook, "PathsNames", "40", "Zatwierdź"));
            Assert.NotNull(Sheets.Row(workbook, "SubsColumnsName", "60", "Kod pozycji"));
        }

        [Fact]
        public void ApplicationExportWritesEveryApplicationSheetWithTheLanguageColumn()
        {
            using var db = new StandIn();
            db.Execute(ApplicationData);
            var messages = new List<string>();
            using var form = db.OpenWindow(messages);

            messages.AddRange(StandIn.Messages(() => form.ExportApplication(db.File("application.xlsx"))));

            Assert.Empty(messages);
            var workbook = new Workbook(db.File("application.xlsx"));
            Assert.Equal(new[]
            {
                "Applications", "Starts", "Dashboards", "Reports", "ApplicationsPromptName", "ApplicationStartsPromptName",
                "DashboardsPromptName", "ReportsPromptName", "ReportColumns", "BpsChartViewConfiguration", "DashboardWidgets"
            }, Sheets.Names(workbook));
            // Translates (51, 7, 2, 'HR') gives application 7 its English name. ObjID 67 carries
            // the fourth inserted value, KDR.
            Assert.Equal(new[] { "51", "7", "Kadry", "ApplicationName", "Kadry", "HR", "", "" }, Sheets.Row(workbook, "Applications", "51"));
            Assert.NotNull(Sheets.Row(workbook, "Applications", "67", "KDR"));
            // Start 8 gets New request from Translates (63, 8, 2).
            Assert.NotNull(Sheets.Row(workbook, "Starts", "63", "Nowy wniosek", "New request"));
            Assert.NotNull(Sheets.Row(workbook, "Dashboards", "66", "Opis pulpitu"));
            // View names land on the Reports sheet: ObjID 62 carries the name of view 12, Wykres.
            Assert.NotNull(Sheets.Row(workbook, "Reports", "62", "Wykres"));
            Assert.NotNull(Sheets.Row(workbook, "ApplicationsPromptName", "7", "Kadry"));
            Assert.NotNull(Sheets.Row(workbook, "ApplicationStartsPromptName", "8", "Nowy wniosek"));
            Assert.NotNull(Sheets.Row(workbook, "DashboardsPromptName", "9", "Pulpit"));
            Assert.NotNull(Sheets.Row(workbook, "ReportsPromptName", "11", "Raport urlopów"));
            // The Header value holds language parts separated by %+%, each a language name and a
            // text joined by %^%. Its English (US) part, Amount, must end up in the language cell.
            Assert.Equal(new[] { "11", "Raport urlopów", "ReportColumnName", "Kwota", "Kwota", "Amount", "", "" }, Sheets.Row(workbook, "ReportColumns", "ReportColumnName"));
            // For chart level 1 of view 12, the Title's Original fills the value cell and its
            // English (US) translation sits beside it. The HorizontalAxisLabel, whose Translations
            // list is empty, must still get a row.
            Assert.Equal(new[] { "12", "Wykres", "1", "Tytuł", "Title", "", "", "" }, Sheets.Row(workbook, "BpsChartViewConfiguration", "Tytuł"));
            Assert.NotNull(Sheets.Row(workbook, "BpsChartViewConfiguration", "Oś X"));
            // Widgets are traced from the JSON in AppDashboards. The type 1 control gives its alt
            // text Logo with Logo EN, the type 3 control its report's displayName, and the type 7
            // control its footer text. The third cell is the control type.
            Assert.Equal(new[] { "9", "Pulpit", "1", "Logo", "0", "Logo EN", "", "" }, Sheets.Row(workbook, "DashboardWidgets", "Logo"));
            Assert.Equal(new[] { "9", "Pulpit", "3", "Raport urlopów", "1", "", "", "" }, Sheets.Row(workbook, "DashboardWidgets", "3"));
            Assert.Equal(new[] { "9", "Pulpit", "7", "Stopka kafelka", "2", "", "", "" }, Sheets.Row(workbook, "DashboardWidgets", "Stopka kafelka"));
        }

        [Fact]
        public void ProcessExportOnAnOlderSchemaLeavesOutTheMissingTableAndColumns()
        {
            using var db = new StandIn();
            // Dropping WFActionGroups and three WFMessageTemplates columns imitates a database
            // that lacks them. The export must still finish without messages and leave out only
            // the rows those would have produced.
            db.Execute(ProcessData + "; drop table WFActionGroups; alter table WFMessageTemplates drop column WMT_SubjectCCTasks; alter table WFMessageTemplates drop column WMT_HeaderTitleCCTasks; alter table WFMessageTemplates drop column WMT_HeaderContentCCTasks");
            var messages = new List<string>();
            using var form = db.OpenWindow(messages);

            messages.AddRange(StandIn.Messages(() => form.ExportProcess(db.File("process.xlsx"))));

            Assert.Empty(messages);
            var workbook = new Workbook(db.File("process.xlsx"));
            Assert.NotNull(Sheets.Row(workbook, "Actions", "23", "Utwórz zadanie"));
            // ObjID 31 is the action group row, so it has no source here.
            Assert.Null(Sheets.Row(workbook, "Actions", "31"));
            Assert.NotNull(Sheets.Row(workbook, "E-Mails", "36", "Nagłówek"));
            // With the full schema, 35 and 37 held Temat DW and Nagłówek DW. Here they and 39 must
            // be gone, while 36, Nagłówek, stays.
            Assert.Null(Sheets.Row(workbook, "E-Mails", "35"));
            Assert.Null(Sheets.Row(workbook, "E-Mails", "37"));
            Assert.Null(Sheets.Row(workbook, "E-Mails", "39"));
        }

        [Fact]
        public void PickerColumnWithTwoMatchingTranslationsGetsARowForEach()
        {
            using var db = new StandIn();
            // second is a full translations block followed by the closing choose tag, so replacing
            // </choose> with it inserts a second translations element at the end of the choose
            // section.
            const string second = "<translations><fieldname>{0}</fieldname><fieldtranslation><language>English (US)</language><translationValue>{1}</translationValue></fieldtranslation></translations></choose>";
            // Configuration 50 gains Last name for fieldname 1, and detail configuration 60 gains
            // Item code for fieldname 0. Each field then has two English (US) translations.
            db.Execute(ProcessData + "; update WFConfigurations set WFCON_Config = replace(WFCON_Config, '</choose>', '" + string.Format(second, 1, "Last name") + "') where WFCON_ID = 50"
                + "; update WFDetailConfigs set DCN_Config = replace(DCN_Config, '</choose>', '" + string.Format(second, 0, "Item code") + "') where DCN_ID = 60");
            var messages = new List<string>();
            using var form = db.OpenWindow(messages);

            messages.AddRange(StandIn.Messages(() => form.ExportProcess(db.File("process.xlsx"))));

            Assert.Empty(messages);
            var workbook = new Workbook(db.File("process.xlsx"));
            // Each translation must produce its own row with the same leading cells; neither may
            // overwrite the other.
            Assert.NotNull(Sheets.Row(workbook, "PickerAndSQL", "xx", "Nazwisko", "Surname"));
            Assert.NotNull(Sheets.Row(workbook, "PickerAndSQL", "xx", "Nazwisko", "Last name"));
            Assert.NotNull(Sheets.Row(workbook, "SubelementPickerColumns", "60", "Kod", "Code"));
            Assert.NotNull(Sheets.Row(workbook, "SubelementPickerColumns", "60", "Kod", "Item code"));
        }

        [Fact]
        public void ExportThatFailsShowsTheExportMessage()
        {
            using var db = new StandIn();
            // The configuration becomes an unclosed <configuration><choose>, so its XML cannot be
            // read during the export.
            db.Execute(ProcessData + "; update WFConfigurations set WFCON_Config = N'<configuration><choose>' where WFCON_ID = 50");
            var messages = new List<string>();
            using var form = db.OpenWindow(messages);

            messages.AddRange(StandIn.Messages(() => form.ExportProcess(db.File("process.xlsx"))));

            // Exactly one message, the ErrorDuringExport resource text, is expected, and no
            // workbook file may be left behind.
            Assert.Equal(new[] { Resources.ErrorDuringExport }, messages);
            Assert.False(System.IO.File.Exists(db.File("process.xlsx")));
        }
    }
}
