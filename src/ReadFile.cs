/*
 * Reads UDA rows from Excel workbooks or delimited text files into UDARow objects, and lists the
 * sheet names of a workbook. Init must run first, because every message uses the static
 * localization object it stores. Excel is driven through COM automation; workbooks are opened
 * read-only and closed without saving. The Excel reader and the CSV reader both pass the text of
 * each row to ReadUDARow, which splits the cells into UDA names and parameter values and appends
 * the row to the caller's list. Errors appear in message boxes and are reported through the
 * boolean results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using System.IO;

namespace CS_Fill_UDA_From_Excel
{
    public class ReadFile
    {
        private static MainDialog myDialog;
        private static cs_net_lib.CSLocalization localization;

        public static void Init(MainDialog dial, cs_net_lib.CSLocalization localization)
        {
            myDialog = dial;
            ReadFile.localization = localization;
        }

        /// <summary>
        /// Returns the sheet names in workbook order, or an empty list when Excel cannot be started
        /// or the file cannot be opened. For a .csv path where creating Excel throws, the list
        /// instead holds one localized prompt, so the caller still has a single entry to show.
        /// </summary>
        public static ArrayList ReadSheetsNames(string path)
        {
            ArrayList items = new ArrayList();
            try
            {
                // Creates Excel through COM from its class id. If this throws, the outer catch
                // picks a message by file extension.
                Microsoft.Office.Interop.Excel.Application excelApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00020846-0000-0000-C000-000000000046")));
                if (excelApp == null)
                {
                    MessageBox.Show(localization.GetText("Excel is not installed"));
                    return items;
                }
                excelApp.Visible = false;
                try
                {
                    // Version 11.0 cannot open .xlsx files, so the user is told and no names are
                    // returned. The test matches .xlsx anywhere in the path.
                    if (excelApp.Version == "11.0" && path.Contains(".xlsx"))
                    {
                        MessageBox.Show(
                            localization.GetText("You need at least Excel 2007 to read .xlsx files"));
                        return items;
                    }
                    // The third argument opens the workbook read-only, and Close below passes
                    // false so nothing is saved.
                    Workbook workbook = excelApp.Workbooks.Open(path, 0, true, 5, "", "", true, Microsoft.Office.Interop.Excel.XlPlatform.xlWindows, "", false, false, 0, true, Type.Missing, Type.Missing);
                    if (workbook != null)
                    {
                        int sheets_count = workbook.Sheets.Count;
                        // Excel sheet indexes are 1-based, so the loop runs from 1 to the count
                        // inclusive.
                        for (int i = 1; i < sheets_count + 1; i++)
                        {
                            Worksheet sheet = (Worksheet)workbook.Worksheets[i];
                            items.Add(sheet.Name);
                        }
                        workbook.Close(false, path, null);
                    }
                }
                catch
                {
                    MessageBox.Show(localization.GetText("Opening a file failed! " + path));
                }
            }
            catch (Exception)
            {
                if (path.Contains(".xlsx") || path.Contains(".xlsm"))
                {
                    MessageBox.Show(localization.GetText("Excel is not installed"));
                }
                else if (path.Contains(".csv"))
                {
                    items.Add(localization.GetText("You can choose first row"));
                }
            }
            return items;
        }

        /// <summary>
        /// Sorts the cells of one row by a running column counter: counter values below noOfUDAs
        /// become UDA names, and the rest, up to noOfUDAs + noOfParams, become parameter values.
        /// For example, with noOfUDAs 2 and noOfParams 3, cells 0 and 1 are names and cells 2 to 4
        /// are values. The row is appended, and true returned, only when rowNo has reached firstRow
        /// and at least one UDA name is non-empty. columnNo is passed by reference, so callers
        /// reset it to 0 before each row.
        /// </summary>
        public static bool ReadUDARow(ArrayList rowList, List<string> cells, ref int rowNo, int firstRow, ref int columnNo, int noOfUDAs, int noOfParams)
        {
            UDARow nextRow = new UDARow();
            bool isOK = false;
            foreach (string cell in cells)
            {
                // Rows before firstRow are skipped, but the counter still advances for every cell.
                if (rowNo >= firstRow)
                {
                    // Every cell, names included, has its commas turned into dots, so "2,5" is
                    // stored as "2.5".
                    String value = cell.Replace(",", ".");

                    try
                    {
                        if (columnNo <= noOfUDAs + noOfParams)
                        {
                            if (columnNo < noOfUDAs)
                            {
                                if (value != "")
                                {
                                    nextRow.UDANames.Add(value);
                                    isOK = true;
                                }
                                else
                                {
                                    // Empty names are kept as empty strings so that each name
                                    // stays at its column position.
                                    nextRow.UDANames.Add("");
                                }
                            }
                            else
                            {
                                nextRow.parameterValues.Add(value);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        columnNo--;
                        rowNo--;
                        MessageBox.Show(
                            localization.GetText("Cannot read UDA file!")
                            + " "
                            + localization.GetText("Error occurred in row ")
                            + "."
                            + rowNo + ", column: " + columnNo + ".",
                            localization.GetText("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                columnNo++;
            }
            if (rowNo >= firstRow && nextRow != null && isOK)
            {
                rowList.Add(nextRow);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the whole file, turns each line into exactly noOfUDAS + noOfParams cells and hands
        /// them to ReadUDARow. Lines with no UDA name, such as a trailing blank line, are not
        /// added. Returns false only when reading throws, after showing a message box.
        /// </summary>
        public static bool ReadCSVFile(string path, ref ArrayList rowList, int noOfUDAS, int noOfParams, string separator)
        {
            bool returnValue = true;
            string all = string.Empty;

            int firstRowId = 0;
            int noOfCells = noOfUDAS + noOfParams;
            try
            {
                // Encoding.Default is used unless a byte order mark names another encoding.
                using (StreamReader sr = new StreamReader(path, System.Text.Encoding.Default, true))
                {
                    all = sr.ReadToEnd();
                }

                // Lines end with CRLF or with LF alone, whatever the platform's newline is.
                foreach (string line in all.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
                {
                    // The separator is matched as a whole string, not as a set of single
                    // characters.
                    string[] csvDatas = line.Split(new String[] { separator }, StringSplitOptions.None);

                    List<string> cells = new List<string>();
                    int rowNo = 1;
                    int columnNo = 0;
                    // Extra fields are dropped and missing ones are filled with empty strings.
                    // With separator ";", two UDAs and one parameter, the line "A;;3.5;x" gives
                    // the cells A, empty and 3.5, so the row gets the names A and empty and the
                    // value 3.5.
                    for (int i = 0; i < noOfCells; i++)
                    {
                        if (i < csvDatas.Length)
                        {
                            cells.Add(csvDatas[i]);
                        }
                        else
                        {
                            cells.Add(String.Empty);
                        }
                    }
                    // With firstRowId 0 and rowNo set to 1 for every line, each line passes the
                    // first-row test in ReadUDARow.
                    ReadFile.ReadUDARow(rowList, cells, ref rowNo, firstRowId, ref columnNo, noOfUDAS, noOfParams);
                    rowNo++;
                }
            }
            catch (Exception)
            {
                MessageBox.Show(localization.GetText("Cannot read UDA file!"),
                    localization.GetText("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                returnValue = false;
            }
            return returnValue;
        }

        /// <summary>
        /// Reads rows from the sheet at spreadSheetIndex (1-based in Excel), starting at
        /// Constants.FIRST_EXCEL_ROW_NO, and stops at the first row whose UDA name cells are all
        /// empty. Returns false, with no message, when Excel 11.0 meets an .xlsx path. Also returns
        /// false when opening the workbook or picking the sheet throws. Errors while reading the
        /// rows are only shown.
        /// </summary>
        public static bool ReadExcelFile(string path, int spreadSheetIndex, ref ArrayList rowList, int noOfUDAS, int noOfParams)
        {
            bool returnValue = true;
            int firstRowId = Constants.FIRST_EXCEL_ROW_NO;
            try
            {
                Microsoft.Office.Interop.Excel.Application excelApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("00020846-0000-0000-C000-000000000046")));
                if (excelApp == null)
                {
                    MessageBox.Show(localization.GetText("Excel is not installed"));
                    return returnValue;
                }
                excelApp.Visible = false;
                try
                {
                    if (excelApp.Version == "11.0" && path.Contains(".xlsx"))
                    {
                        return false;
                    }
                    Workbook workbook = excelApp.Workbooks.Open(path, 0, true, 5, "", "", true, Microsoft.Office.Interop.Excel.XlPlatform.xlWindows, "", false, false, 0, true, Type.Missing, Type.Missing);
                    if (workbook != null)
                    {
                        Worksheet sheet = (Worksheet)workbook.Worksheets[spreadSheetIndex];
                        int noOfCells = noOfUDAS + noOfParams;
                        if (sheet != null)
                        {
                            // Reading starts at the first data row, below the titles.
                            int rowNo = firstRowId;
                            try
                            {
                                while (true)
                                {
                                    List<string> cells = new List<string>();
                                    for (int colNo = 1; colNo <= noOfCells; colNo++)
                                    {
                                        // Text is the displayed text of the cell, so numbers
                                        // arrive formatted as they appear in the sheet.
                                        Range range = (Range)sheet.Cells[rowNo, colNo];
                                        cells.Add(range.Text);
                                    }
                                    int columnNo = 0; //for columns
                                    bool isOk = ReadUDARow(rowList, cells, ref rowNo, firstRowId, ref columnNo, noOfUDAS, noOfParams);
                                    rowNo++;
                                    // The loop has no other exit: a row without any UDA name ends
                                    // it, and an exception inside it is shown and also ends it.
                                    if (!isOk)
                                    {
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.ToString());
                            }
                            finally
                            {
                                // Runs after the loop ends or fails, and closes the workbook
                                // without saving.
                                workbook.Close(false, path, null);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(localization.GetText("Cannot read UDA file!"),
                        localization.GetText("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    returnValue = false;
                }
            }
            catch (Exception)
            {
                MessageBox.Show(localization.GetText("Cannot read UDA file!"),
                    localization.GetText("Error!"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                returnValue = false;
            }

            return returnValue;
        }

        public static double GetDoubleFromString(string str)
        {
            // Commas become dots before parsing with the invariant culture, so "2,5" and "2.5"
            // both give 2.5. Text that is not a number makes Convert throw.
            return Convert.ToDouble(str.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
        }
        public static int GetIntFromString(string str)
        {
            // Applies the same comma swap, then parses with the current culture.
            return Convert.ToInt32(str.Replace(',', '.'));
        }
    }

    /// <summary>
    /// Holds one parsed row: UDANames has one entry per UDA column, empty where the cell was blank,
    /// and parameterValues holds the remaining cells in column order.
    /// </summary>
    public class UDARow
    {
        public List<string> UDANames;
        public List<string> parameterValues;
        public UDARow()
        {
            UDANames = new List<string>();
            parameterValues = new List<string>();
        }
    }
}
