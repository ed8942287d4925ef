namespace ELTADOR.BPS.TranslationImportExport.ImportTranslation
{
    using System.Collections.Generic;

    /// <summary>
    /// Class is used to parse list with column names to get thier fieldname id's.
    /// </summary>
    internal static class XmlForPickerHelper
    {
        /// <summary>
        /// The get fieldname and translation list.
        /// </summary>
        /// <param name="textWithNames">
        /// The text with names.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public static List<KeyValuePair<int, string>> GetFieldnameAndTranslationList(string textWithNames)
        {
            // Produces position/name pairs from text like "Name#x;Code#y": (0,"Name"), (1,"Code").
            // Positions count every segment, including empty ones after a trailing ";".
            List<KeyValuePair<int, string>> pickerColumnaNamesAndTheirIDs = new List<KeyValuePair<int, string>>();
            int i = 0;
            string[] allColumnaNames = textWithNames.Split(';');
            foreach (string column in allColumnaNames)
            {
                // Only the text before the first "#" is kept as the display name; a segment
                // without "#" is kept whole.
                pickerColumnaNamesAndTheirIDs.Add(new KeyValuePair<int, string>(i, column.Split('#')[0]));
                i++;
            }

            return pickerColumnaNamesAndTheirIDs;
        }
    }
}
