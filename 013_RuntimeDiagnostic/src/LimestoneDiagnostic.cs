/*
 * Runs a fixed series of hardware and environment checks as soon as the form is shown, writing
 * each result to a label on the form (green or red) and to a text log. PerformTests calls each Do*
 * method in turn on the UI thread, pumping messages between calls and advancing the progress bar.
 * Hardware facts come from WMI queries, camera and audio devices from the native videoInputDLL
 * functions, and device connections from DatastreamDLL. Some tests share state: DoCamera1 fills
 * the camera list that DoCamera2 and DoCamera3 read, and DoVideoDisplay1 fills the display list
 * that DoVideoDisplay2 reads, so that call order must hold. When the run ends, the log is appended
 * to a file and the form may be closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ZalriRio;

namespace RuntimeDiagnostic
{
	public partial class LimestoneDiagnostic : Form
	{
		#region PRIVATE DECLARATIONS

		/// <summary>
		/// Collects every log line for the run; Log exposes it, and PerformTests appends it to the
		/// log file at the end.
		/// </summary>
		private StringBuilder sbLog = new StringBuilder();
		/// <summary>
		/// Denominator of the progress scale. It matches the 20 Progress++ steps in PerformTests,
		/// so the bar reaches full exactly at the last test.
		/// </summary>
		private int MaxTestCount = 20;
		/// <summary>
		/// Gate read by OnFormClosing: while it is false, a close requested by the user is
		/// cancelled.
		/// </summary>
		private bool TestingComplete;
		/// <summary>
		/// Cleared and refilled on each call to EnumerateAudioCams.
		/// </summary>
		private List<string> AudioCams = new List<string>();
		/// <summary>
		/// Filled only by EnumerateWebCams, which DoCamera1 calls; DoCamera2 and DoCamera3 read
		/// indexes 1 and 2 without enumerating again.
		/// </summary>
		private List<string> WebCams = new List<string>();
		/// <summary>
		/// Filled by EnumerateVideoDisplays with the primary screen at index 0, then read by
		/// DoVideoDisplay1 and DoVideoDisplay2.
		/// </summary>
		private List<string> VideoDisplays = new List<string>();
		
		/// <summary>
		/// Overall verdict. PerformTests resets it to true, and only the logical processor, CPU
		/// clock, total memory, available memory, disk space and CD/DVD writer checks set it to
		/// false.
		/// </summary>
		public bool Passed;
		public string Log
		{
			get { return sbLog.ToString(); }
		}
		private void Write(string Msg)
		{
			sbLog.Append(Msg);
		}
		private void WriteLine()
		{
			sbLog.AppendLine();
		}
		private void WriteLine(string Msg)
		{
			sbLog.AppendLine(Msg);
		}

		#endregion

		public LimestoneDiagnostic()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Close the form.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// Set before Close so that OnFormClosing lets this close through.
			TestingComplete = true;
			this.Close();
		}

		/// <summary>
		/// Don't let the user cancel the diagnostic while it's running.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// Only user-initiated closes are blocked; closes with any other CloseReason go ahead
			// even mid-run.
			if (!TestingComplete && e.CloseReason == CloseReason.UserClosing)
				e.Cancel = true;
		}

		/// <summary>
		/// Starts testing as soon as the app is displayed.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnFormShown(object sender, EventArgs e)
		{
			// Runs synchronously inside the Shown handler, so the form stays responsive only
			// through the DoEvents calls in PerformTests.
			PerformTests();
		}

		private int _Progress = 0;
		private int Progress
		{
			get { return _Progress; }
			set
			{
				_Progress = value;
				// Scales the step count to the bar's range with integer arithmetic; with a Maximum
				// of 100 and MaxTestCount of 20, a value of 7 gives 700 / 20 = 35. A value above
				// MaxTestCount would go past Maximum, and the ProgressBar would throw.
				progressBar.Value = (value * progressBar.Maximum) / MaxTestCount;
			}
		}

		/// <summary>
		/// Execute all tests.
		/// </summary>
		private void PerformTests()
		{
			TestingComplete = false;
			Passed = true;
			// The wait cursor plus DoEvents lets the form repaint before the first blocking WMI
			// query.
			Cursor = Cursors.WaitCursor;
			Application.DoEvents();

			WriteLine();
			WriteLine("Contoso Internal Diagnostics - " + DateTime.Now.ToString());
			WriteLine("---------------------------------------------------------------");

			// The locale and .NET version checks do not advance the bar; each of the 20 tests
			// after them adds one step.
			Progress = 0;
			// The locale appears only on the form, never in the log.
			lblLocale.Text = Common.CLocale.CurrentCulture;
			DoDotNetVersion();
			Application.DoEvents();
			DoLogicalProcessors();
			Application.DoEvents();
			// Each DoEvents after a test repaints the label just set, because every test blocks
			// the UI thread.
			Progress++;
			DoCPUClock();
			Application.DoEvents();
			Progress++;
			DoTotalMemory();
			Application.DoEvents();
			Progress++;
			DoAvailableMemory();
			Application.DoEvents();
			Progress++;
			DoDiskSpace();
			Application.DoEvents();
			Progress++;
			DoCDDVDWriter();
			Application.DoEvents();
			Progress++;
			DoAudioSource();
			Application.DoEvents();
			Progress++;
			// Must run before DoCamera2 and DoCamera3, since it is the only call that refreshes
			// WebCams.
			DoCamera1();
			Application.DoEvents();
			Progress++;
			DoCamera2();
			Application.DoEvents();
			Progress++;
			DoCamera3();
			Application.DoEvents();
			Progress++;
			DoUSBConfiguration();
			Application.DoEvents();
			Progress++;
			DoVideoController();
			Application.DoEvents();
			Progress++;
			// Must run before DoVideoDisplay2, since it is the only call that refreshes
			// VideoDisplays.
			DoVideoDisplay1();
			Application.DoEvents();
			Progress++;
			DoVideoDisplay2();
			Application.DoEvents();
			Progress++;
			DoMyPolygraphPro();
			Application.DoEvents();
			Progress++;
			DoSessions();
			Application.DoEvents();
			Progress++;
			DoTempSpace();
			Application.DoEvents();
			Progress++;
			DoParagon();
			Application.DoEvents();
			Progress++;
			DoDatapacUSB();
			Application.DoEvents();
			Progress++;
			DoMMS();
			Application.DoEvents();
			Progress++;

			// Pins the bar to full whatever the step count reached.
			Progress = MaxTestCount;

			TestingComplete = true;

			WriteLine();
			WriteLine("TESTING COMPLETE: " + (Passed ? "PASSED" : "FAILED"));
			WriteLine();
			// Appends to the same file on every run, so earlier runs stay in it. Encoding.ASCII
			// writes any non-ASCII character, for example in a device name, as '?'.
			System.IO.File.AppendAllText(UtilitiesLibrary.Utilities.GetMyPolygraphProFolder() + "\\Configuration\\Diagnostic_Log.txt",
				Log, Encoding.ASCII);

			Cursor = Cursors.Default;
			// OK becomes usable only after every test and the file write have finished.
			btnOK.Enabled = true;
		}

		/// <summary>
		/// Using .NET equal to or greater than 4.0 is required for some of our utility classes
		/// along with Chart etc.
		/// </summary>
		/// <returns></returns>
		private void DoDotNetVersion()
		{
			string Environment_Version = "";
			Color foreColor = Color.Green;

			try
			{
				var OS_Version = System.Environment.Version;
				// Environment.Version is the runtime version, so for example 4.0.30319.42000 shows
				// green. This check only colours the label; it neither clears Passed nor writes to
				// the log.
				if (OS_Version.Major < 4)
					foreColor = Color.Red;

				Environment_Version = OS_Version.ToString();
			}
			catch (Exception)
			{
				// Any failure reading the version shows "ERROR" in red.
				Environment_Version = "ERROR";
				foreColor = Color.Red;
			}

			lblDotNetVersion.ForeColor = foreColor;
			lblDotNetVersion.Text = Environment_Version;
		}

		/// <summary>
		/// At least 4 logical processors are required.
		/// </summary>
		/// <returns></returns>
		private void DoLogicalProcessors()
		{
			string count = "";
			Color foreColor = Color.Green;
			int logicalProcessors = 0;

			System.Management.ManagementObjectSearcher ObjectSearcher = new System.Management.ManagementObjectSearcher("Select * From CIM_Processor");
			// Sums across every processor object, so two sockets that report 4 each give 8.
			foreach (System.Management.ManagementObject obj in ObjectSearcher.Get())
			{
				uint cores = (uint)obj["NumberOfLogicalProcessors"];
				logicalProcessors += (int)cores;
			}
			// Fewer than 4 fails the run; exactly 4 passes.
			if (logicalProcessors < 4)
			{
				foreColor = Color.Red;
				Passed = false;
			}

			count = logicalProcessors.ToString();

			lbLogicalProcessors.Text = count;
			lbLogicalProcessors.ForeColor = foreColor;
			WriteLine("          Logical Processors: " + count);
		}

		/// <summary>
		/// 1.5GHz is the minimum to run the lowest .NET version.
		/// </summary>
		/// <returns></returns>
		private void DoCPUClock()
		{
			string clock = "";
			Color foreColor = Color.Green;
			double intClock = 0;

			System.Management.ManagementObjectSearcher ObjectSearcher = new System.Management.ManagementObjectSearcher("Select * From CIM_Processor");
			foreach (System.Management.ManagementObject obj in ObjectSearcher.Get())
			{
				// CurrentClockSpeed is in MHz, and each processor overwrites intClock, so the last
				// one reported wins; 2400 MHz gives 2.4 GHz.
				uint cpuClock = (uint)obj["CurrentClockSpeed"];
				intClock = ((double)cpuClock) / 1000d;
			}

			// The comparison uses the unrounded value. 1460 MHz gives 1.46, which fails here yet
			// displays as "1.5 GHz" after F1 rounding.
			if (intClock < 1.5)
			{
				foreColor = Color.Red;
				Passed = false;
			}

			clock = intClock.ToString("F1") + " GHz";

			lbCPUClock.Text = clock;
			lbCPUClock.ForeColor = foreColor;
			WriteLine("                   CPU Clock: " + clock);
		}

		/// <summary>
		/// TotalVisibleMemorySize is reported in KB.
		/// </summary>
		/// <returns></returns>
		private void DoTotalMemory()
		{
			string memory = "Passed";
			Color foreColor = Color.Green;
			double totalMemory = 0;

			System.Management.ManagementObjectSearcher ObjectSearcher = new System.Management.ManagementObjectSearcher("Select * From Win32_OperatingSystem");
			foreach (System.Management.ManagementObject obj in ObjectSearcher.Get())
			{
				// Divides kilobytes by one million to get decimal gigabytes, so 8,388,608 KB shows
				// as 8.4 GB; anything below 4.0 fails.
				totalMemory = ((double)(ulong)obj["TotalVisibleMemorySize"]) / 1e+06;
			}

			if (totalMemory < 4d)
			{
				foreColor = Color.Red;
				Passed = false;
			}

			memory = totalMemory.ToString("F1") + " GB";

			lbTotalMemory.Text = memory;
			lbTotalMemory.ForeColor = foreColor;
			WriteLine("                Total Memory: " + memory);
		}

		/// <summary>
		/// At least 2GB of free physical memory is required.  The FreePhysicalMemory is reported in KB.
		/// </summary>
		/// <returns></returns>
		private void DoAvailableMemory()
		{
			string memory = "Passed";
			Color foreColor = Color.Green;
			double freeMemory = 0;

			System.Management.ManagementObjectSearcher ObjectSearcher = new System.Management.ManagementObjectSearcher("Select * From Win32_OperatingSystem");
			foreach (System.Management.ManagementObject obj in ObjectSearcher.Get())
			{
				// Same kilobyte-to-gigabyte conversion; 1,900,000 KB gives 1.9 and fails the 2 GB
				// minimum.
				freeMemory = ((double)(ulong)obj["FreePhysicalMemory"]) / 1e+06;
			}

			if (freeMemory < 2d)
			{
				foreColor = Color.Red;
				Passed = false;
			}

			memory = freeMemory.ToString("F1") + " GB";

			lbAvailableMemory.Text = memory;
			lbAvailableMemory.ForeColor = foreColor;
			WriteLine("            Available Memory: " + memory);
		}

		/// <summary>
		/// 50GB is required in order to start. FreeSpace is reported in bytes.
		/// </summary>
		/// <returns></returns>
		private void DoDiskSpace()
		{
			string diskSpace = "Passed";
			Color foreColor = Color.Green;
			string MyPolygraphProFolder = UtilitiesLibrary.Utilities.GetMyPolygraphProFolder();
			// A folder such as "C:\Data" has the root "C:\"; trimming the backslash gives "C:",
			// the same form as the Name of a Win32_LogicalDisk entry.
			string driveLetter = System.IO.Path.GetPathRoot(MyPolygraphProFolder).TrimEnd('\\'); //The root: the drive letter, or /
			double freeMemory = 0;

			System.Management.ManagementObjectSearcher ObjectSearcher = new System.Management.ManagementObjectSearcher("Select * From Win32_LogicalDisk");
			foreach (System.Management.ManagementObject obj in ObjectSearcher.Get())
			{
				string Name = "";
				ulong iFreeMemory = 0;
				// A disk without a FreeSpace value makes the cast throw; the catch blanks Name, so
				// that disk can never match the drive letter.
				try
				{
					Name = (string)obj["Name"];
					iFreeMemory = (ulong)obj["FreeSpace"];
				}
				catch (Exception)
				{
					Name = "";
					iFreeMemory = 0;
				}

				// Stops at the first disk whose name matches. If none matches, freeMemory stays 0
				// and the check fails.
				if (Name == driveLetter)
				{
					// Converts bytes to decimal gigabytes; 120,000,000,000 bytes gives 120.0, and
					// anything below 50 fails.
					freeMemory = ((double)iFreeMemory) / 1e+09;
					break;
				}
			}

			if (freeMemory < 50d)
			{
				foreColor = Color.Red;
				Passed = false;
			}

			diskSpace = freeMemory.ToString("F1") + " GB";

			lbDiskSpace.Text = diskSpace;
			lbDiskSpace.ForeColor = foreColor;
			WriteLine("       Hard Drive Free Space: " + diskSpace);
		}

		/// <summary>
		/// CD/DVD/BluRay writer required.
		/// </summary>
		/// <returns></returns>
		private void DoCDDVDWriter()
		{
			string writer = "Failed";
			Color foreColor = Color.Red;
			bool bWriter = false;

			System.Management.ManagementObjectSearcher ObjectSearcher = new System.Management.ManagementObjectSearcher("Select * From Win32_CDROMDrive");
			foreach (System.Management.ManagementObject obj in ObjectSearcher.Get())
			{
				// A null MediaType becomes "", so that drive simply does not match.
				string mediaType = (string)obj["MediaType"] ?? "";
				// Upper-casing makes the match case-insensitive; any MediaType containing "writer"
				// in any case counts.
				if (mediaType.ToUpper().Trim().Contains("WRITER"))
				{ 
					bWriter = true;
					break;
				}
			}

			// With no matching drive, including no optical drive at all, the label stays "Failed"
			// in red and Passed is cleared.
			if (bWriter)
			{
				writer = "Passed";
				foreColor = Color.Green;
			}
			else
			{
				Passed = false;
			}

			lbCDDVDWriter.Text = writer;
			lbCDDVDWriter.ForeColor = foreColor;
			WriteLine("               CD/DVD Writer: " + writer);
		}

		/// <summary>
		/// Enumerate the Audio Source via the video input DLL.
		/// </summary>
		/// <returns></returns>
		private void EnumerateAudioCams()
		{
			// Each enumeration creates its own native instance and releases it after reading. The
			// names are already managed strings by then, so the list stays valid after VI_Release.
			IntPtr obj = VI_Create();
			int count = VI_GetAudioCount(obj);
			AudioCams.Clear();
			// IDs run from 0 to count - 1; a count of 0 or less adds nothing.
			for (int camID = 0; camID < count; ++camID)
			{
				AudioCams.Add(GetAudioName(obj, camID));
			}
			VI_Release(obj);
		}

		/// <summary>
		/// Enumerate the Web Cams via the video input DLL.
		/// </summary>
		/// <returns></returns>
		private void EnumerateWebCams()
		{
			IntPtr obj = VI_Create();
			int count = VI_GetCameraCount(obj);
			WebCams.Clear();
			for (int camID = 0; camID < count; ++camID)
			{
				WebCams.Add(GetCameraName(obj, camID));
			}
			VI_Release(obj);
		}


		/// <summary>
		/// Audio Source
		/// </summary>
		/// <returns></returns>
		private void DoAudioSource()
		{
			// Shows the number of audio devices rather than a name. The colour is green whether or
			// not any are found, and Passed is left alone.
			string name = "Not Connected";
			Color foreColor = Color.Green;

			EnumerateAudioCams();

			int count = AudioCams.Count;
			if (count > 0)
			{
				name = count.ToString();
				foreColor = Color.Green;
			}

			lbAudioSource.Text = name;
			lbAudioSource.ForeColor = foreColor;
			WriteLine("                Audio Source: " + name);
		}

		/// <summary>
		/// Camera 1
		/// </summary>
		/// <returns></returns>
		private void DoCamera1()
		{
			string name = "Not Connected";
			Color foreColor = Color.Green;

			EnumerateWebCams();

			// With no camera the label reads "Not Connected" but stays green; missing cameras
			// never fail the run.
			if (WebCams.Count > 0)
			{
				name = WebCams[0];
				foreColor = Color.Green;
			}

			lbCamera1.Text = name;
			lbCamera1.ForeColor = foreColor;
			WriteLine("                    Camera 1: " + name);
		}

		/// <summary>
		/// Camera 2
		/// </summary>
		/// <returns></returns>
		private void DoCamera2()
		{
			string name = "Not Connected";
			Color foreColor = Color.Green;

			// Relies on WebCams as DoCamera1 left it.
			if (WebCams.Count > 1)
			{
				name = WebCams[1];
				foreColor = Color.Green;
			}

			lbCamera2.Text = name;
			lbCamera2.ForeColor = foreColor;
			WriteLine("                    Camera 2: " + name);
		}

		/// <summary>
		/// Camera 3
		/// </summary>
		/// <returns></returns>
		private void DoCamera3()
		{
			string name = "Not Connected";
			Color foreColor = Color.Green;

			// A third camera is reported only when the enumeration found at least three.
			if (WebCams.Count > 2)
			{
				name = WebCams[2];
				foreColor = Color.Green;
			}

			lbCamera3.Text = name;
			lbCamera3.ForeColor = foreColor;
			WriteLine("                    Camera 3: " + name);
		}

		/// <summary>
		/// USB Configuration must have Adequate Power
		/// </summary>
		/// <returns></returns>
		private void DoUSBConfiguration()
		{
			string power = "Passed";
			Color foreColor = Color.Green;
			bool bProblem = false;

			System.Management.ManagementObjectSearcher ObjectSearcher = new System.Management.ManagementObjectSearcher("Select * From Win32_USBController");
			// Only the first controller returned is examined. An error code of 0 passes, any other
			// code fails, and no controllers at all also passes. The result only sets the label
			// and the log, never Passed.
			foreach (System.Management.ManagementObject obj in ObjectSearcher.Get())
			{
				UInt32 errorCode = (UInt32)obj["ConfigManagerErrorCode"];
				if (errorCode == 0)
					break; //If 1 controller is good, then assume 2nd good as well
				bProblem = true;
				break;
			}

			if (bProblem)
			{
				power = "Failed";
				foreColor = Color.Red;
			}

			lbUSBPower.Text = power;
			lbUSBPower.ForeColor = foreColor;
			WriteLine("                   USB Power: " + power);
		}

		/// <summary>
		/// Video Controller must be connected, no specific brand is required, however the video controller can have issues
		/// with older driver versions.  The latest drivers should be installed automatically, but users are advised to keep
		/// them up to date as well.
		/// </summary>
		/// <returns></returns>
		private void DoVideoController()
		{
			string controller = "Failed";
			Color foreColor = Color.Red;

			System.Management.ManagementObjectSearcher ObjectSearcher = new System.Management.ManagementObjectSearcher("Select * From Win32_VideoController");
			// Takes the name of the first video controller found. With none, the label stays
			// "Failed" in red, but Passed is unchanged.
			foreach (System.Management.ManagementObject obj in ObjectSearcher.Get())
			{
				controller = (string)obj["Name"];
				foreColor = Color.Green;
				break;
			}

			lbVideoController.Text = controller;
			lbVideoController.ForeColor = foreColor;
			WriteLine("            Video Controller: " + controller);
		}

		/// <summary>
		/// Video Displays helper function.
		/// </summary>
		/// <returns></returns>
		private void EnumerateVideoDisplays()
		{
			VideoDisplays.Clear();
			foreach (Screen curScreen in Screen.AllScreens)
			{
				// Inserting at index 0 keeps the primary screen first wherever it sits in
				// AllScreens; three screens with the primary in the middle become Primary,
				// Connected, Connected.
				if (curScreen.Primary)
				{
					//Primary should always be first
					VideoDisplays.Insert(0, "Primary");
				}
				else
				{
					VideoDisplays.Add("Connected");
				}
			}
		}

		/// <summary>
		/// Video Display 1
		/// </summary>
		/// <returns></returns>
		private void DoVideoDisplay1()
		{
			string disp = "Not Connected";
			// Unlike the other optional devices, having no screen at all shows red, yet it still
			// leaves Passed unchanged.
			Color foreColor = Color.Red;

			EnumerateVideoDisplays();

			if (VideoDisplays.Count > 0)
			{
				disp = VideoDisplays[0];
				foreColor = Color.Green;
			}

			lbVideoDisplay1.Text = disp;
			lbVideoDisplay1.ForeColor = foreColor;
			WriteLine("             Video Display 1: " + disp);
		}

		/// <summary>
		/// Video Display 2
		/// </summary>
		/// <returns></returns>
		private void DoVideoDisplay2()
		{
			string disp = "Not Connected";
			// Reads the list DoVideoDisplay1 built; a missing second display stays green.
			Color foreColor = Color.Green;

			if (VideoDisplays.Count > 1)
			{
				disp = VideoDisplays[1];
				foreColor = Color.Green;
			}

			lbVideoDisplay2.Text = disp;
			lbVideoDisplay2.ForeColor = foreColor;
			WriteLine("             Video Display 2: " + disp);
		}

		/// <summary>
		/// Returns true only if the folder exists and a file in it can be appended to, read back
		/// and deleted. Any exception from these steps returns false, and the folder is never
		/// created.
		/// </summary>
		private bool TestFolder(string Folder)
		{
			try
			{
				if (!System.IO.Directory.Exists(Folder))
					return false;

				// Because the probe file is appended to rather than created, a leftover copy does
				// not make the test fail; the delete removes it either way.
				string fn = Folder + "\\_t_e_s_t_.txt";
				System.IO.File.AppendAllText(fn, "THIS IS A TEST");
				System.IO.File.ReadAllText(fn);
				System.IO.File.Delete(fn);
			}
			catch (Exception)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// MyPolygraphPro Folder
		/// </summary>
		/// <returns></returns>
		private void DoMyPolygraphPro()
		{
			string folder = "Passed";
			Color foreColor = Color.Green;

			string ProgramDataMPPL = UtilitiesLibrary.Utilities.GetMyPolygraphProFolder();
			// The folder checks colour the label red on failure but do not clear Passed.
			if (!TestFolder(ProgramDataMPPL))
			{
				folder = "Failed";
				foreColor = Color.Red;
			}

			lbMyPolygraphPro.Text = folder;
			lbMyPolygraphPro.ForeColor = foreColor;
			WriteLine("             My PolygraphPro: " + folder);
		}

		/// <summary>
		/// Sessions Folder
		/// </summary>
		/// <returns></returns>
		private void DoSessions()
		{
			string folder = "Passed";
			Color foreColor = Color.Green;

			// A missing Sessions subfolder fails the check, because TestFolder does not create
			// folders.
			string SessionsFolder = UtilitiesLibrary.Utilities.GetMyPolygraphProFolder() + "\\Sessions";
			if (!TestFolder(SessionsFolder))
			{
				folder = "Failed";
				foreColor = Color.Red;
			}

			lbSessions.Text = folder;
			lbSessions.ForeColor = foreColor;
			WriteLine("                    Sessions: " + folder);
		}

		/// <summary>
		/// Temp Space
		/// </summary>
		/// <returns></returns>
		private void DoTempSpace()
		{
			string folder = "Passed";
			Color foreColor = Color.Green;

			var tempFolder = System.IO.Path.GetTempPath();
			if (!TestFolder(tempFolder))
			{
				folder = "Failed";
				foreColor = Color.Red;
			}

			lbTempSpace.Text = folder;
			lbTempSpace.ForeColor = foreColor;
			WriteLine("                  Temp Space: " + folder);
		}

		/// <summary>
		/// Paragon Connected
		/// </summary>
		/// <returns></returns>
		private void DoParagon()
		{
			string paragon = "Connected";
			Color foreColor = Color.Green;

			// The datastream is started only when IsParagonStarted returns 0. A start result of 0
			// or less marks the device "Not Connected", yet the label stays green and Passed is
			// unchanged.
			if (DatastreamDLL.IsParagonStarted() == 0)
			{
				int rc = DatastreamDLL.StartParagonDatastream();
				if (rc <= 0)
					paragon = "Not Connected";
			}

			if (paragon == "Connected")
			{
				var ParagonSN = DatastreamDLL.GetParagonSerialNumber();
				// With ?. a null serial number compares as false, so the label keeps "Connected"
				// for a null or empty serial.
				if (ParagonSN?.Length > 0)
					paragon = ParagonSN;
			}

			lbParagon.Text = paragon;
			lbParagon.ForeColor = foreColor;
			WriteLine("                     Paragon: " + paragon);
		}

		/// <summary>
		/// Datapac Connected
		/// </summary>
		/// <returns></returns>
		private void DoDatapacUSB()
		{
			string datapac = "Connected";
			Color foreColor = Color.Green;

			// Same start-then-read-serial pattern as DoParagon, using the polygraph datastream
			// calls.
			if (DatastreamDLL.IsPolygraphStarted() == 0)
			{
				int rc = DatastreamDLL.StartPolygraphDatastream();
				if (rc <= 0)
					datapac = "Not Connected";
			}

			if (datapac == "Connected")
			{
				var PolySN = DatastreamDLL.GetPolySerialNumber();
				if (PolySN?.Length > 0)
					datapac = PolySN;
			}

			lbDatapacUSB.Text = datapac;
			lbDatapacUSB.ForeColor = foreColor;
			WriteLine("                 Datapac_USB: " + datapac);
		}

		/// <summary>
		/// Movement Monitoring System
		/// </summary>
		/// <returns></returns>
		private void DoMMS()
		{
			string mms = "Connected";
			Color foreColor = Color.Green;

			// Same pattern again for the movement monitoring datastream; a failed start never
			// turns the label red.
			if (DatastreamDLL.IsMMSStarted() == 0)
			{
				int rc = DatastreamDLL.StartMMSDatastream();
				if (rc <= 0)
					mms = "Not Connected";
			}

			if (mms == "Connected")
			{
				var MMSSN = DatastreamDLL.GetMMSSerialNumber();
				if (MMSSN?.Length > 0)
					mms = MMSSN;
			}

			lbMovementMonitoring.Text = mms;
			lbMovementMonitoring.ForeColor = foreColor;
			WriteLine("  Movement Monitoring System: " + mms);
		}

		#region Helper DLL and Class Members.

		/// <summary>
		/// The native functions use the cdecl convention. The handle from VI_Create is passed to
		/// the count and name calls, then handed back to VI_Release.
		/// </summary>
		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr VI_Create();

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern void VI_Release(IntPtr obj);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I4)]
		private static extern int VI_GetCameraCount(IntPtr obj);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I4)]
		private static extern int VI_GetAudioCount(IntPtr obj);

		/// <summary>
		/// Both name functions return a pointer to an ANSI string, which GetCameraName and
		/// GetAudioName turn into managed strings.
		/// </summary>
		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr VI_GetCameraName(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr VI_GetAudioName(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		private static string GetAudioName(IntPtr obj, int cameraID)
		{
			// PtrToStringAnsi returns null for a zero pointer, so a device with no name is added
			// to the list as null and shows as blank text.
			return Marshal.PtrToStringAnsi(VI_GetAudioName(obj, cameraID));
		}

		private static string GetCameraName(IntPtr obj, int cameraID)
		{
			return Marshal.PtrToStringAnsi(VI_GetCameraName(obj, cameraID));
		}

		#endregion
	}
}
