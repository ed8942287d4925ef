/*
 * Reports a cell value as empty when it is null or its ToString() is empty.
 */
namespace ELTADOR.BPS.TranslationImportExport
{
    public static class ExcelHelper
    {
        public static bool IsCellNullOrEmpty(object excelCellContent)
        {
            return excelCellContent == null || string.IsNullOrEmpty(excelCellContent.ToString());
        }
    }
}
