// Stand-in for Aspose.Cells (a paid library that is not served): only the members that
// TranslationImportExport calls, doing the real work through ClosedXML.
using System.Drawing;
using ClosedXML.Excel;

namespace Aspose.Cells
{
    public enum BorderType
    {
        LeftBorder,
        TopBorder,
        RightBorder,
        BottomBorder
    }

    public enum CellBorderType
    {
        None,
        Thin
    }

    public enum BackgroundType
    {
        None,
        Solid
    }

    /// <summary>
    /// Which parts of a style Column.ApplyStyle applies. The fill is not among them.
    /// </summary>
    public class StyleFlag
    {
        public bool HorizontalAlignment { get; set; }

        public bool VerticalAlignment { get; set; }

        public bool ShrinkToFit { get; set; }

        public bool Borders { get; set; }

        public bool FontColor { get; set; }
    }

    public class Font
    {
        public bool IsBold { get; set; }

        public Color Color { get; set; } = Color.Black;
    }

    public class Border
    {
        public CellBorderType LineStyle { get; set; }

        public Color Color { get; set; } = Color.Black;
    }

    public class BorderCollection
    {
        private readonly Border[] borders = { new Border(), new Border(), new Border(), new Border() };

        public Border this[BorderType borderType] => borders[(int)borderType];
    }

    /// <summary>
    /// A detached style: it reaches a sheet only through Cell.SetStyle or Column.ApplyStyle.
    /// </summary>
    public class Style
    {
        public Font Font { get; } = new Font();

        public BorderCollection Borders { get; } = new BorderCollection();

        public BackgroundType Pattern { get; set; }

        public Color ForegroundColor { get; set; } = Color.White;

        internal static Style From(IXLStyle source)
        {
            var style = new Style();
            style.Font.IsBold = source.Font.Bold;
            style.Font.Color = ToColor(source.Font.FontColor);
            ReadBorder(style.Borders[BorderType.LeftBorder], source.Border.LeftBorder, source.Border.LeftBorderColor);
            ReadBorder(style.Borders[BorderType.TopBorder], source.Border.TopBorder, source.Border.TopBorderColor);
            ReadBorder(style.Borders[BorderType.RightBorder], source.Border.RightBorder, source.Border.RightBorderColor);
            ReadBorder(style.Borders[BorderType.BottomBorder], source.Border.BottomBorder, source.Border.BottomBorderColor);
            if (source.Fill.PatternType == XLFillPatternValues.Solid)
            {
                style.Pattern = BackgroundType.Solid;
                style.ForegroundColor = ToColor(source.Fill.BackgroundColor);
            }

            return style;
        }

        /// <summary>
        /// Writes the style to a ClosedXML style: all of it when flag is null, otherwise only the
        /// borders and font color that the flag names.
        /// </summary>
        internal void WriteTo(IXLStyle target, StyleFlag flag)
        {
            if (flag == null)
            {
                target.Font.Bold = Font.IsBold;
                target.Fill.PatternType = Pattern == BackgroundType.Solid ? XLFillPatternValues.Solid : XLFillPatternValues.None;
                if (Pattern == BackgroundType.Solid)
                {
                    target.Fill.BackgroundColor = ToXLColor(ForegroundColor);
                }
            }

            // When a flag is given, this stub applies only font color and borders and ignores the
            // HorizontalAlignment, VerticalAlignment and ShrinkToFit flags, unlike Aspose.Cells,
            // which applies the alignment and shrink settings a flag names.
            if (flag == null || flag.FontColor)
            {
                target.Font.FontColor = ToXLColor(Font.Color);
            }

            if (flag == null || flag.Borders)
            {
                target.Border.LeftBorder = ToXLBorder(Borders[BorderType.LeftBorder].LineStyle);
                target.Border.LeftBorderColor = ToXLColor(Borders[BorderType.LeftBorder].Color);
                target.Border.TopBorder = ToXLBorder(Borders[BorderType.TopBorder].LineStyle);
                target.Border.TopBorderColor = ToXLColor(Borders[BorderType.TopBorder].Color);
                target.Border.RightBorder = ToXLBorder(Borders[BorderType.RightBorder].LineStyle);
                target.Border.RightBorderColor = ToXLColor(Borders[BorderType.RightBorder].Color);
                target.Border.BottomBorder = ToXLBorder(Borders[BorderType.BottomBorder].LineStyle);
                target.Border.BottomBorderColor = ToXLColor(Borders[BorderType.BottomBorder].Color);
            }
        }

        private static void ReadBorder(Border border, XLBorderStyleValues lineStyle, XLColor color)
        {
            // In this stub every border style other than none reads back as Thin, unlike
            // Aspose.Cells, which reports the actual style such as Medium or Dashed.
            border.LineStyle = lineStyle == XLBorderStyleValues.None ? CellBorderType.None : CellBorderType.Thin;
            border.Color = ToColor(color);
        }

        private static XLBorderStyleValues ToXLBorder(CellBorderType lineStyle)
        {
            return lineStyle == CellBorderType.Thin ? XLBorderStyleValues.Thin : XLBorderStyleValues.None;
        }

        private static XLColor ToXLColor(Color color)
        {
            return XLColor.FromArgb(color.ToArgb());
        }

        private static Color ToColor(XLColor color)
        {
            return color.ColorType == XLColorType.Color ? Color.FromArgb(color.Color.ToArgb()) : Color.Black;
        }
    }
}
