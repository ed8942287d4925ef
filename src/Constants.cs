namespace ELTADOR.BPS.TranslationImportExport
{
    using System;


    /// <summary>
    /// Klasa zawiera stałe wykorzystywane w całym projekcie ImportExport.
    /// </summary>
    public static class Constants
    {
        #region Tekty wykorzystywane jako XPath 

        public const string Applications = "Applications";

        /// <summary>
        /// The member name and the string value differ ("ApplicationName" vs
        /// "ApplicationsPromptName"), so lookups must use the value, not the member name.
        /// </summary>
        public const string ApplicationName = "ApplicationsPromptName";

        public const string AppStartsPromptName = "ApplicationStartsPromptName";

        public const string DashboardsPromptName = "DashboardsPromptName";

        public const string ReportsPromptName = "ReportsPromptName";

        public const string ReportColumns = "ReportColumns";

        public const string Processes = "Processes";

        public const string WorkFlows = "WorkFlows";

        public const string DocTypes = "DocTypes";

        public const string Steps = "Steps";

        public const string PathAndTasks = "PathAndTasks";

        public const string Attributes = "Attributes";

        public const string SubAttributes = "SubAttributes";

        public const string Actions = "Actions";

        public const string PickerAndSQL = "PickerAndSQL";

        /// <summary>
        /// The value keeps its hyphen ("E-Mails") while the member name uses an underscore.
        /// </summary>
        public const string E_Mails = "E-Mails";

        public const string FormFieldsPromptName = "FormFieldsPromptName";

        public const string DefinitionsPromptName = "DefinitionsPromptName";

        public const string StepsNameAndDescription = "StepsNameAndDescription";

        public const string WorkFlowsNames = "WorkFlowsNames";

        public const string ActionsNames = "ActionsNames";

        public const string PathsNames = "PathsNames";

        public const string SubsColumnsName = "SubsColumnsName";


        /// <summary>
        /// Tekst stanowiący nazwę dla uruchomień startu
        /// </summary>
        public const string AppStarts = "Starts";
        #endregion


        #region Nazwy kontrolek dashboardu
        /// <summary>
        /// Tytuł kontrolki dashbaordu - Dashboards
        /// </summary>
        public const string Dashboards = "Dashboards";


        /// <summary>
        /// Tytuł kontrolki dashbaordu - DashboardWidgets
        /// </summary>
        public const string DashboardWidgets = "DashboardWidgets";


        /// <summary>
        /// Tytuł kontrolki raportów - Reports
        /// </summary>
        public const string Reports = "Reports";

        #endregion


        #region Pozostałe nazwy i warotośći

        /// <summary>
        /// Znaki oddzielające poszczególne locale wewnątrz wartości w SqlLokalizacja
        /// </summary>
        public const string ConfigsSeparator = "%+%";

        /// <summary>
        /// Znaki oddzielające poszczególne locale wewnątrz wartości tagu Prompt
        /// </summary>
        /// np. <Prompt>pl-PL%^%Notice pl-PL%^%en-US%^%Notice EN</Prompt>
        public const string LanguagePromptSeparator = "%^%";

        /// <summary>
        /// Adres do węzła z nazwami kolumn raportów i podsumowań
        /// </summary>
        public const string ColumnAndHeadersItems = "/XmlSweConfig/ColumnsAndHeaders/Items";

        #endregion

        #region Nazwy z konfiguracji

        /// <summary>
        /// Nazwa kolumn pickera subelementów w konfiguracji
        /// </summary>
        public const string SubsPickerColumns = "SubelementPickerColumns";

        /// <summary>
        /// Nazwy z konfiguracji chartów
        /// </summary>
        public const string BpsViewConfiguration = "BpsChartViewConfiguration";

        #endregion



        #region Wartości typów webpartów

        /// <summary>
        /// Numery typów webpartow typu słownik
        /// </summary>
        public const string VacationChartDicWebPartTypesTypeNumber = "17";

        /// <summary>
        /// Typ webparta image
        /// </summary>
        public const string ImageTypeNumber = "1";

        /// <summary>
        /// Typ kafelka raportu
        /// </summary>
        public const string ReportTileTypeNumber = "7";

        /// <summary>
        /// Typ raportu
        /// </summary>
        public const string ReportTypeNumber = "3";

        /// <summary>
        /// Typ webparta VacationChartDictionary.
        /// </summary>
        public const string VacationChartTypeNumber = "9";

        #endregion

    }

    /// <summary>
    /// Paths here are of two kinds: those starting with "/" are absolute from the configuration
    /// root, the others are relative to the node they are evaluated against.
    /// </summary>
    public static class ConstantsForPickerAndSQL
    {
        #region XPath do węzłów

        /// <summary>
        /// String to XPath to SqlGrid
        /// </summary>
        public const string XpathToSQLGridConfiguration = "/configuration/sqlgrid";

        /// <summary>
        ///  String to XPath to Choose
        /// </summary>
        public const string XpathToChooseConfiguration = "/configuration/choose";

        /// <summary>
        ///  String to XPath to Choose fields
        /// </summary>
        public const string XpathToChooseFields = "/configuration/choose/fields";

        /// <summary>
        /// Xpath do węzła translacji nazw kolumn dla SQlGridRow
        /// </summary>
        public const string DisplayNamesMappingPath = "/configuration/sqlgrid/displayNamesMappings";

        /// <summary>
        /// Xpath do węzła translacji nazw kolumn dla danej kontrolki.
        /// </summary>
        public const string DisplayNamesMappingForsSqlRowPath = "/configuration/select/displayNamesMappings";

        /// <summary>
        /// String to XPath to Select
        /// </summary>
        public const string XpathToSQLRowConfiguration = "/configuration/select";

        #endregion

        #region Nazwy węzłów
        /// <summary>
        /// Wewnątrz katalogu sqlgrid/select występuje ten węzeł
        /// </summary>
        public const string DisplayNameMappingsNodeForSQLGrid = "displayNamesMappings";

        /// <summary>
        /// Wewnątrz sqlgrid/sqlMappings występuje węzeł columnName
        /// </summary>
        public const string ColumnNameNodeForSQLGrid = "columnName";

        /// <summary>
        /// Nazwa węzła tłumaczeń.
        /// </summary>
        public const string TranslationsNode = "translations";
        #endregion


        #region Nazwy z konfiguracji
        /// <summary>
        /// Nazwa pola w parametrach
        /// </summary>
        public const string FieldnameNode = "fieldname";

        /// <summary>
        /// Xpath do nazwy locale
        /// </summary>
        public const string LanguageNodePath = "fieldtranslation//language";

        /// <summary>
        /// Xpath do wartości tłumaczenia
        /// </summary>
        public const string TranslationValuePath = "fieldtranslation//translationValue";

        #endregion

        #region Sztywne nazwy

        /// <summary>
        /// Nazwa węzła tłumaczenia pola
        /// </summary>
        public const string FieldTranslationPath = "fieldtranslation";

        #endregion


        #region Nazwy kolumn w danych

        /// <summary>
        /// Nazwy ze zwracanego wyniku SqlRow (bez konfigu)
        /// </summary>
        public const string TranslationValue = "translationValue";

        /// <summary>
        /// Nazwy ze zwracanego wyniku SqlRow (bez konfigu)
        /// </summary>
        public const string Language = "language";


        /// <summary>
        /// Nazwa kolumny ObjID na arkuszu tekstów wyszukiwania
        /// </summary>
        public const string ObjIDColumnName = "ObjID";

        /// <summary>
        /// Nazwa kolumny Value na arkuszu tekstów wyszukiwania
        /// </summary>
        public const string ValueColumnName = "Value";

        /// <summary>
        /// Nazwa kolumny ElemID na arkuszu tekstów wyszukiwania
        /// </summary>
        public const string ElemIDColumnName = "ElemID";

        /// <summary>
        /// Nazwa kolumny Info na arkuszu tekstów wyszukiwania
        /// </summary>
        public const string InfoColumnName = "Info";

        /// <summary>
        /// Nazwa kolumny Obj_Name na arkuszu tekstów wyszukiwania
        /// </summary>
        public const string ObjNameColumnName = "Obj_Name";


        #endregion

    }
}
