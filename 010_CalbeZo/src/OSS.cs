using System;

namespace CalbeZo
{
	/// <summary>
	/// Wrapper class for the OSS program
	/// </summary>
	class OSS
	{
		private string ossConfigurationFile;
		private OSSSessionConfiguration ossConfiguration = new OSSSessionConfiguration();
		public OSSSessionConfiguration OssConfiguration
		{
			get {return ossConfiguration; }
			set { ossConfiguration = value; }
		}
		System.Resources.ResourceManager rm = new System.Resources.ResourceManager(typeof(byte[]));
		ChartInput chartInput;

		public OSS ()
		{
		}

		/// <summary>
		/// Standard constructor
		/// </summary>
		/// <param name="ossConfigurationFile"></param>
		public OSS (string ossConfigurationFile)
		{
			this.ossConfigurationFile = ossConfigurationFile;
		}

		//------------------------------------------------------------------------------------------------------------
		//--------------------------- all of the Limestone-program-specific code belongs below ------------------------
		//------------------------------------------------------------------------------------------------------------
	
		/// <summary>
		/// Gives the path of the OSS configuration file
		/// </summary>
        public string OSSConfigurationFile
		{
			get { return ossConfigurationFile; }
		}

		[Obsolete("Don't...", true)]
		public void Save (string filepath)
		{
		}

		public string GenerateReports ()
		{
			// With no folder given, the report goes to the user's temp folder, and the full path
			// is returned.
			string outputBook = GenerateReports (System.IO.Path.GetTempPath ());
			return outputBook;
		}

		/// <summary>
		/// Builds the report workbook in the given folder from the configuration file and returns its path.
		/// </summary>
		public string GenerateReports (string reportPath)
		{
			//Our final workbook will be placed in the reportPath with a filename of IntermediateReport.xls
			string outputBookName = System.IO.Path.Combine (reportPath, "IntermediateReport.xls");
			//The XLS file is embedded into the dll. First we export it to the filesystem.
			OSSWorkbook.ExtractOSS_3FromAssembly (outputBookName); 
	
			//Load the reporting workbook into the OSSWorkbook from the filesystem
			OSSWorkbook.FinalBook = SpreadsheetGear.Factory.GetWorkbook (outputBookName);
			// Charts are built in this separate empty workbook before being copied into the
			// report.
			OSSWorkbook.ChartData = SpreadsheetGear.Factory.GetWorkbook ();

			chartInput = new ChartInput ();
			// The same file is read twice: once for the chart list, once for the section switches.
			SimpleOSSSessionConfiguration sbb = SimpleOSSSessionConfiguration.LoadXml (ossConfigurationFile);
			OSSSessionConfiguration ossc = OSSSessionConfiguration.LoadXml (ossConfigurationFile);
			// Sections are switched on only by the exact text "1". Any other value, including
			// null, leaves them off.
			bool EDAsOn = ossc.EdaType == "1";
			bool BinArtsOn = ossc.BPType == "1";
			chartInput.LoadFromList (sbb.Charts);
			chartInput.CopyIntoOSSWorkbook (EDAsOn, BinArtsOn);
			return outputBookName;
		}

		public void Test ()
		{
		}
	}
}
