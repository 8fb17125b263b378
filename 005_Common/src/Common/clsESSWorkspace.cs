/*
 * Serializable container for one test workspace: a title and test type, five question label and
 * text pairs, and five ChartData records. Every string starts empty and every chart is created in
 * the constructor, so a new workspace has no null members.
 */
using System;

namespace Common
{
    [Serializable()]
    public class ESSWorkspace
    {
        public string title;
        public string testtype;

        public string labelq1;
        public string labelq2;
        public string labelq3;
        public string labelq4;
        public string labelq5;

        public string textq1;
        public string textq2;
        public string textq3;
        public string textq4;
        public string textq5;

        public ChartData chart1;
        public ChartData chart2;
        public ChartData chart3;
        public ChartData chart4;
        public ChartData chart5;

        public ESSWorkspace()
        {
            title = "";
            testtype = "";

            labelq1 = "";
            labelq2 = "";
            labelq3 = "";
            labelq4 = "";
            labelq5 = "";

            textq1 = "";
            textq2 = "";
            textq3 = "";
            textq4 = "";
            textq5 = "";

            chart1 = new ChartData();
            chart2 = new ChartData();
            chart3 = new ChartData();
            chart4 = new ChartData();
            chart5 = new ChartData();
        }

    }

    /// <summary>
    /// Holds a chart's name plus one string per signal channel, all starting empty.
    /// </summary>
    [Serializable()]
    public class ChartData
    {
        public string name;
        public string resp;
        public string eda;
        public string bp;
        public string ple;
        
        public ChartData()
        {
            name = "";
            resp = "";
            eda = "";
            bp = "";
            ple = "";
        }
    }
}
