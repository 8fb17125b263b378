/*
 * Loads chart CSV files into the workbook set of OSSWorkbook.ChartData, then copies each chart's
 * first sheet into paired fixed blocks on the "data_entry" sheet of OSSWorkbook.FinalBook.
 * LoadFromList or LoadFromFolder must run first, and CopyIntoOSSWorkbook needs both FinalBook and
 * ChartData to be non-null. For each chart workbook from index 1, it reorders the CSV columns
 * through ReformatCSVInputDataForScoring and rewrites every cell through
 * ConvertToCompatibleArtifact. It then pastes a measurement block and an artifact block, and
 * restyles both. At most five charts are copied, the length of each address array.
 */
using System;
using System.IO;
using SpreadsheetGear;

namespace CalbeZo
{
    public class ChartInput
    {
        private const int headerRow = 1;
        private const int startRow = 2;
        private const int maxQuestions = 15;
        private const int minQuestions = 3;

        private const int measurementStartColumn = 1;
        /// <summary>
        /// One-based column number: 9 is column I, where the original CSV column B lands after
        /// seven columns are inserted at B:H.
        /// </summary>
        private const int artifactStartColumn = 9;
        /// <summary>
        /// Width of an artifact block, matching the six columns J through O of each
        /// Cells_ChartArtificts address.
        /// </summary>
        private const int numberOfChannels = 6;

        private const int numberOfMinCharts = 1;
        private const int headerRows = 1;

        private const string ChartCsvPrefix = "Chart";
        private enum ChartInputTypes {Question, RESP1, RESP2, EDA, BP, EARCLIP, PGAUGE, X_RESP1, X_RESP2, X_EDA, X_BP, X_EARCLIP, X_PGAUGE};
        /// <summary>
        /// One artifact destination block per chart, each 18 rows by six columns; entry i-1
        /// receives chart workbook i.
        /// </summary>
        private string[] Cells_ChartArtificts = new string[] {"J10:O27", "J28:O45", "J46:O63", "J64:O81", "J82:O99" };
        /// <summary>
        /// One measurement destination block per chart, each 25 rows by seven columns B to H,
        /// paired by index with Cells_ChartArtificts.
        /// </summary>
        private string[] InputCells_ChartInputs = new string[] {"B10:H34","B35:H59","B60:H84","B85:H109","B110:H134"};

        /// <summary>
        /// Counts the enum names, 13 here.
        /// </summary>
        private readonly int  numberOfChannelColumns = Enum.GetNames(typeof(ChartInputTypes)).GetLength(0);

        public ChartInput() { }


        /// <summary>
        /// Reads the first row of sheet 0 in each workbook of FinalBook's set and casts each column
        /// position to ChartInputTypes by index, so column 0 maps to Question and column 1 to
        /// RESP1; casting an index past the enum does not throw.
        /// </summary>
        public void AssertValid()
        {
            foreach (IWorkbook workbook in OSSWorkbook.FinalBook.WorkbookSet.Workbooks)
            {
                IWorksheet worksheet = workbook.Worksheets[0];

                IRange headerRow = worksheet.Range["1:1"];
                int col = 0;
                foreach (IRange column in headerRow.Columns)
                {
                    ChartInputTypes c = ((ChartInputTypes)col);
                    col++;
                }
            }
        }

        private bool ReformatCSVInputDataForScoring(ref IWorksheet worksheet, bool bEDARaw, bool bBPCM)
        {
            string colStr = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            // Raw か BPかなどをExcelへ流し込む前にCSVへ反映する
            // 全体を右に1つシフト空列を作る
            worksheet.UsedRange["B:H"].Insert();
            int rows = worksheet.UsedRange.RowCount;
            int cols = worksheet.UsedRange.ColumnCount;
            if (cols == 0)
                return bEDARaw;

            // i never advances: each pass deletes column i, the next column slides into it, and
            // cols is re-read, so the loop ends once the used width drops below 9.
            for (int i = artifactStartColumn; i <= cols; cols = worksheet.UsedRange.ColumnCount)
            {
                // Row 0 holds the header; the match is case-insensitive through ToUpper.
                string col = ((object)worksheet.UsedRange[0, i - 1].Value).ToString().ToUpper();
                if (col == "RESP1")
                {
                    IRange tmp = worksheet.UsedRange["B1:B" + rows.ToString()];
                    worksheet.Cells.Columns[colStr[i - 1].ToString() + "1:" + colStr[i - 1].ToString() + rows.ToString()].Copy(tmp);
                }
                else if (col == "RESP2")
                {
                    IRange tmp = worksheet.UsedRange["C1:C" + rows.ToString()];
                    worksheet.Cells.Columns[colStr[i - 1].ToString() + "1:" + colStr[i - 1].ToString() + rows.ToString()].Copy(tmp);
                }
                else if (col == "EDA" && bEDARaw == false)
                {
                    IRange tmp = worksheet.UsedRange["D1:D" + rows.ToString()];
                    worksheet.Cells.Columns[colStr[i - 1].ToString() + "1:" + colStr[i - 1].ToString() + rows.ToString()].Copy(tmp);
                }
                else if (col == "RAW" & bEDARaw == true)
                {
                    IRange tmp = worksheet.UsedRange["D1:D" + rows.ToString()];
                    worksheet.Cells.Columns[colStr[i - 1].ToString() + "1:" + colStr[i - 1].ToString() + rows.ToString()].Copy(tmp);
                }
                else if (col == "BP" && bBPCM == false)
                {
                    IRange tmp = worksheet.UsedRange["E1:E" + rows.ToString()];
                    worksheet.Cells.Columns[colStr[i - 1].ToString() + "1:" + colStr[i - 1].ToString() + rows.ToString()].Copy(tmp);
                }
                else if (col == "CM" & bBPCM == true)
                {
                    IRange tmp = worksheet.UsedRange["E1:E" + rows.ToString()];
                    worksheet.Cells.Columns[colStr[i - 1].ToString() + "1:" + colStr[i - 1].ToString() + rows.ToString()].Copy(tmp);
                }
                else if (col == "EAR RAW")
                {
                    IRange tmp = worksheet.UsedRange["F1:F" + rows.ToString()];
                    worksheet.Cells.Columns[colStr[i - 1].ToString() + "1:" + colStr[i - 1].ToString() + rows.ToString()].Copy(tmp);
                }
                else if (col == "PGRAPH" || col == "CM")
                {
                    IRange tmp = worksheet.UsedRange["G1:G" + rows.ToString()];
                    worksheet.Cells.Columns[colStr[i - 1].ToString() + "1:" + colStr[i - 1].ToString() + rows.ToString()].Copy(tmp);
                }
                // 元のCSVから不要なカラムを削除しながらコピー
                worksheet.Cells.Columns[colStr[i - 1].ToString() + ":" + colStr[i - 1].ToString()].Delete();
            }


            return bEDARaw;
        }

        /// <summary>
        /// Returns without changes if either book is null. Chart i goes to
        /// InputCells_ChartInputs[i-1] and Cells_ChartArtificts[i-1], so the first chart fills
        /// B10:H34 and J10:O27.
        /// </summary>
        public void CopyIntoOSSWorkbook(bool UseRawMode, bool UseBPCMMode)
        {
            if (OSSWorkbook.FinalBook == null)
                return;

            if (OSSWorkbook.ChartData == null)
                return;

            AssertValid();

            int nQuestions = InputCells_ChartInputs.GetLength(0);
            // Workbook 0 of the ChartData set is not treated as a chart; charts start at index 1.
            int nCharts = OSSWorkbook.ChartData.WorkbookSet.Workbooks.Count - 1;

            if (nCharts > 0)
            {
                // 下方向へCSVを1つずつ張り付けて行く
                for (int i = 1; i <= nCharts && i <= InputCells_ChartInputs.Length && i <= Cells_ChartArtificts.Length; i++)
                {
                    IWorksheet worksheet = OSSWorkbook.ChartData.WorkbookSet.Workbooks[i].Worksheets[0];
                    IWorksheet data_entry = OSSWorkbook.FinalBook.Worksheets["data_entry"];

                    // Raw/EDAやBP/CMはここで差し替える
                    ReformatCSVInputDataForScoring(ref worksheet, UseRawMode, UseBPCMMode);

                    // The same flag is rewritten on each pass: "2" in raw mode, "1" otherwise.
                    if (UseRawMode)
                        data_entry.Cells["X4"].Value = "2";
                    else
                        data_entry.Cells["X4"].Value = "1";

                    // Used row count minus the header row; for 26 used rows, r is 25.
                    int r = worksheet.UsedRange.RowCount - 1;
                    int c = worksheet.UsedRange.ColumnCount;

                    // コピー先
                    IRange measurementPasteDest =
                        OSSWorkbook.FinalBook.
                        Worksheets["data_entry"].
                        Cells[InputCells_ChartInputs[i - 1]];

                    // 計測値を貼る
                    int row1 = 1;
                    int col1 = 0;
                    int row2 = row1 + worksheet.UsedRange.RowCount - 1;
                    int col2 = col1 + worksheet.UsedRange.ColumnCount - 1;

                    // Rows start at index 1 to skip the header; the columns span the whole used
                    // width.
                    IRange measurementPasteSrcRange = worksheet.Cells[row1, col1, row2, col2];
                    // Cell text is rewritten in place on the chart sheet before copying.
                    ConvertRangeToCompatibleArtifact(measurementPasteSrcRange);

                    // 不適合値の色設定を避難しておく
                    // カラー未設定の状態でペーストするとセルの色が黒になる
                    IStyle measurementStyle = measurementPasteDest.Cells["A1"].Style;

                    measurementPasteSrcRange.Copy(measurementPasteDest);

                    // Artifactを貼る
                    row1 = 1;
                    col1 = artifactStartColumn - 1;
                    row2 = row1 + r - 1;
                    col2 = col1 + numberOfChannels - 1;

                    IRange artifactPasteSrc = worksheet.Cells[row1, col1, row2, col2];
                    IRange artifactPasteDest= OSSWorkbook.FinalBook.
                                        Worksheets["data_entry"].
                                        Cells[Cells_ChartArtificts[i - 1]];

                    artifactPasteSrc.Copy(artifactPasteDest);
                    // Both blocks take the A1 style saved before pasting, plus continuous borders
                    // and red text.
                    artifactPasteDest.Cells.Style = measurementStyle;
                    artifactPasteDest.Cells.Style.Borders.LineStyle = SpreadsheetGear.LineStyle.Continuous;
                    artifactPasteDest.Cells.Style.Font.Color = SpreadsheetGear.Drawing.Color.FromArgb(255, 0, 0);

                    measurementPasteDest.Cells.Style = measurementStyle;
                    measurementPasteDest.Cells.Style.Borders.LineStyle = SpreadsheetGear.LineStyle.Continuous;
                    measurementPasteDest.Cells.Style.Font.Color = SpreadsheetGear.Drawing.Color.FromArgb(255, 0, 0);
                }
            }
        }

        public void ConvertRangeToCompatibleArtifact(IRange range)
        {
            // Row and column indices are relative to the range; null cells become empty strings,
            // and each result is stored back as text.
            for (int r = 0; r < range.Cells.RowCount; r++)
            {
                for (int c = 0; c < range.Cells.ColumnCount; c++)
                {
                    object value = range.Cells[r, c].Value;
                    if (value == null)
                        value = "";

                    value = ConvertToCompatibleArtifact(value.ToString());
                    range.Cells[r, c].Value = value.ToString();
                }
            }
        }
        /// <summary>
        /// Splits on backslashes and prefixes the first character of the second segment to the
        /// first segment; a third segment is appended after " &amp;". For example, "12\A\B" gives
        /// "A12 &amp;B" and "5" stays "5", and segments after the third are dropped.
        /// </summary>
        public string ConvertToCompatibleArtifact(string original)
        {
            string[] split = original.Split('\\');
            string converted = "";
            int length = split.GetUpperBound(0) + 1;

            if (length > 1)
            {
                // The second segment must be non-empty, or indexing [0] throws.
                converted = Convert.ToString(split[1][0]);
            }

            converted += split[0];

            if (length > 2)
            {
                converted += " &" + split[2];
            }

            return converted;    
        }

        /// <summary>
        /// Each path opens as a new workbook in the ChartData set, in array order, which sets the
        /// order of charts onto the blocks.
        /// </summary>
        public void LoadFromList(string[] csvFiles)
        {
            foreach (string chartFile in csvFiles)
            {
                OSSWorkbook.ChartData.WorkbookSet.Workbooks.Open(chartFile);
            }
        }

        public void LoadFromFolder(string folder)
        {
            DirectoryInfo dInfo = new DirectoryInfo(folder);
            // Only top-level files whose names start with "Chart" and end in .csv are matched.
            FileInfo[] fileInfo = dInfo.GetFiles(ChartCsvPrefix + "*.csv", SearchOption.TopDirectoryOnly);
            foreach (FileInfo fi in fileInfo)
            {
                OSSWorkbook.ChartData.WorkbookSet.Workbooks.Open(fi.FullName);
            }
        }
    }
}
