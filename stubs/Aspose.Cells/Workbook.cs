// Stand-in for Aspose.Cells (a paid library that is not served): only the members that
// TranslationImportExport calls, doing the real work through ClosedXML.
using System.Collections.Generic;
using ClosedXML.Excel;

namespace Aspose.Cells
{
    /// <summary>
    /// An .xlsx workbook. A new one holds one sheet named "Sheet1", as in Aspose.Cells.
    /// </summary>
    public class Workbook
    {
        internal readonly XLWorkbook Book;

        public Workbook()
        {
            Book = new XLWorkbook();
            Book.AddWorksheet("Sheet1");
        }

        /// <summary>
        /// Opens an existing .xlsx file; a file that is not a workbook throws.
        /// </summary>
        public Workbook(string fileName)
        {
            Book = new XLWorkbook(fileName);
        }

        public WorksheetCollection Worksheets => new WorksheetCollection(this);

        public StyleCollection Styles { get; } = new StyleCollection();

        public void Save(string fileName)
        {
            Book.SaveAs(fileName);
        }
    }

    /// <summary>
    /// The sheets of a workbook by zero-based position.
    /// </summary>
    public class WorksheetCollection
    {
        private readonly Workbook workbook;

        internal WorksheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count => workbook.Book.Worksheets.Count;

        public Worksheet this[int index] => new Worksheet(workbook, workbook.Book.Worksheet(index + 1));

        /// <summary>
        /// Adds a sheet at the end with the first free name "SheetN" and returns its position.
        /// </summary>
        public int Add()
        {
            var number = Count + 1;
            while (workbook.Book.Worksheets.Contains("Sheet" + number))
            {
                number++;
            }

            workbook.Book.AddWorksheet("Sheet" + number);
            return Count - 1;
        }
    }

    /// <summary>
    /// Styles made by the caller; each is kept and returned by its index.
    /// </summary>
    public class StyleCollection
    {
        private readonly List<Style> styles = new List<Style>();

        public Style this[int index] => styles[index];

        public int Add()
        {
            styles.Add(new Style());
            return styles.Count - 1;
        }
    }
}
