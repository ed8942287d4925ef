// Stand-in for Aspose.Cells (a paid library that is not served): only the members that
// TranslationImportExport calls, doing the real work through ClosedXML.
using System;
using System.Data;
using ClosedXML.Excel;

namespace Aspose.Cells
{
    public class Worksheet
    {
        private readonly IXLWorksheet sheet;

        internal Worksheet(Workbook workbook, IXLWorksheet sheet)
        {
            Workbook = workbook;
            this.sheet = sheet;
        }

        public Workbook Workbook { get; }

        public string Name
        {
            get => sheet.Name;
            set => sheet.Name = value;
        }

        public Cells Cells => new Cells(sheet);

        public void AutoFitColumns()
        {
            sheet.Columns().AdjustToContents();
        }
    }

    /// <summary>
    /// The cells of a sheet; rows and columns are zero-based.
    /// </summary>
    public class Cells
    {
        private readonly IXLWorksheet sheet;

        internal Cells(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        public Cell this[int row, int column] => new Cell(sheet.Cell(row + 1, column + 1));

        public Cell this[string cellName] => new Cell(sheet.Cell(cellName));

        public ColumnCollection Columns => new ColumnCollection(sheet);

        /// <summary>
        /// Writes the column names as the first row when asked, then the rows; numbers stay
        /// numbers and DBNull leaves the cell empty.
        /// </summary>
        public void ImportDataTable(DataTable dataTable, bool isFieldNameShown, string startCell)
        {
            var start = sheet.Cell(startCell).Address;
            var row = start.RowNumber;
            if (isFieldNameShown)
            {
                for (var c = 0; c < dataTable.Columns.Count; c++)
                {
                    sheet.Cell(row, start.ColumnNumber + c).Value = dataTable.Columns[c].ColumnName;
                }

                row++;
            }

            foreach (DataRow dataRow in dataTable.Rows)
            {
                for (var c = 0; c < dataTable.Columns.Count; c++)
                {
                    new Cell(sheet.Cell(row, start.ColumnNumber + c)).Value = dataRow[c];
                }

                row++;
            }
        }
    }

    public class Cell
    {
        private readonly IXLCell cell;

        internal Cell(IXLCell cell)
        {
            this.cell = cell;
        }

        /// <summary>
        /// Null for an empty cell, a double for a number, a bool for a logical value, otherwise
        /// the cell's text.
        /// </summary>
        public object Value
        {
            get
            {
                switch (cell.Value.Type)
                {
                    case XLDataType.Blank:
                        return null;
                    case XLDataType.Number:
                        return cell.Value.GetNumber();
                    case XLDataType.Boolean:
                        return cell.Value.GetBoolean();
                    default:
                        return cell.GetString();
                }
            }
            set
            {
                switch (value)
                {
                    case null:
                    case DBNull _:
                        cell.Value = Blank.Value;
                        break;
                    case string text:
                        cell.Value = text;
                        break;
                    case bool flag:
                        cell.Value = flag;
                        break;
                    case byte _:
                    case short _:
                    case int _:
                    case long _:
                    case float _:
                    case double _:
                    case decimal _:
                        cell.Value = Convert.ToDouble(value);
                        break;
                    default:
                        cell.Value = value.ToString();
                        break;
                }
            }
        }

        /// <summary>
        /// A copy of the cell's style: changing it changes nothing until SetStyle.
        /// </summary>
        public Style GetStyle()
        {
            return Style.From(cell.Style);
        }

        public void SetStyle(Style style)
        {
            style.WriteTo(cell.Style, null);
        }
    }

    public class ColumnCollection
    {
        private readonly IXLWorksheet sheet;

        internal ColumnCollection(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        public Column this[int index] => new Column(sheet.Column(index + 1));
    }

    public class Column
    {
        private readonly IXLColumn column;

        internal Column(IXLColumn column)
        {
            this.column = column;
        }

        /// <summary>
        /// Applies to the whole column only the parts of the style that the flag names.
        /// </summary>
        public void ApplyStyle(Style style, StyleFlag flag)
        {
            style.WriteTo(column.Style, flag);
        }
    }
}
