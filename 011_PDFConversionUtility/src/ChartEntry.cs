/*
 * Pairs two integer IDs with a path that starts empty, not null.
 */
using System;
namespace PDFConversionUtility
{
    public class ChartEntry
    {
        public int ExamID;
        public int ChartID;
        public String Path;

        public ChartEntry()
        {
            Path = "";
        }
    }
}
