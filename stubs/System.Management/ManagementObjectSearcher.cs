// Stand-in for the WMI queries of 013 RuntimeDiagnostic (System.Management's
// ManagementObjectSearcher, ManagementObjectCollection and ManagementObject): "Select * From
// <class>" is answered from this machine: CIM_Processor from /proc/cpuinfo, Win32_OperatingSystem
// from /proc/meminfo, Win32_LogicalDisk from the mounted file systems (Name is the mount point),
// Win32_CDROMDrive from /proc/sys/dev/cdrom/info, Win32_USBController and Win32_VideoController
// from the PCI devices in /sys. 015's "select CommandLine from Win32_Process where Name='<x>'" is
// answered from /proc.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    /// <summary>
    /// Unlike System.Management, which parses the whole WQL query, this stub takes only the class
    /// after "from" and a Name='…' value. The selected property list and any other WHERE condition
    /// are ignored, so every object carries all of its properties.
    /// </summary>
    public class ManagementObjectSearcher
    {
        private readonly string className;
        private readonly string name;

        public ManagementObjectSearcher(string queryString)
        {
            string[] words = queryString.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int from = Array.FindIndex(words, w => w.Equals("from", StringComparison.OrdinalIgnoreCase));
            className = from >= 0 && from + 1 < words.Length ? words[from + 1] : "";
            int at = queryString.IndexOf("Name='", StringComparison.OrdinalIgnoreCase);
            name = at < 0 ? null : queryString.Substring(at + 6).Split('\'')[0];
        }

        public ManagementObjectCollection Get()
        {
            switch (className.ToLowerInvariant())
            {
                case "cim_processor": return new ManagementObjectCollection(Processors());
                case "win32_operatingsystem": return new ManagementObjectCollection(OperatingSystem());
                case "win32_logicaldisk": return new ManagementObjectCollection(LogicalDisks());
                case "win32_cdromdrive": return new ManagementObjectCollection(CDROMDrives());
                case "win32_usbcontroller": return new ManagementObjectCollection(Pci("0x0c03", "ConfigManagerErrorCode"));
                case "win32_videocontroller": return new ManagementObjectCollection(Pci("0x03", "Name"));
                case "win32_process": return new ManagementObjectCollection(Processes());
            }
            // A class not listed here gives NotSupportedException in this stub, where WMI throws
            // ManagementException for an invalid class.
            throw new NotSupportedException("The WMI stand-in does not answer " + className + ".");
        }

        // One processor per physical package, as WMI counts them.
        private static IEnumerable<ManagementObject> Processors()
        {
            var packages = new SortedDictionary<string, ManagementObject>();
            foreach (string block in File.ReadAllText("/proc/cpuinfo").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                Dictionary<string, string> fields = Fields(block.Split('\n'), ':');
                string id = fields.ContainsKey("physical id") ? fields["physical id"] : "0";
                if (!packages.ContainsKey(id))
                    packages[id] = new ManagementObject { ["NumberOfLogicalProcessors"] = 0u,
                        ["CurrentClockSpeed"] = fields.ContainsKey("cpu MHz") ? (uint)double.Parse(fields["cpu MHz"], Globalization.CultureInfo.InvariantCulture) : 0u };
                packages[id]["NumberOfLogicalProcessors"] = (uint)packages[id]["NumberOfLogicalProcessors"] + 1;
            }
            return packages.Values;
        }

        // Memory sizes in KB; free memory is what the kernel counts as available.
        private static IEnumerable<ManagementObject> OperatingSystem()
        {
            Dictionary<string, string> m = Fields(File.ReadAllLines("/proc/meminfo"), ':');
            Func<string, ulong> kb = key => ulong.Parse(m[key].Split(' ')[0]);
            yield return new ManagementObject { ["TotalVisibleMemorySize"] = kb("MemTotal"),
                ["FreePhysicalMemory"] = kb(m.ContainsKey("MemAvailable") ? "MemAvailable" : "MemFree") };
        }

        private static IEnumerable<ManagementObject> LogicalDisks()
        {
            foreach (DriveInfo drive in DriveInfo.GetDrives())
                yield return new ManagementObject { ["Name"] = drive.Name,
                    ["FreeSpace"] = drive.IsReady ? (object)(ulong)drive.AvailableFreeSpace : null };
        }

        // The kernel lists each drive in a column of its capability table.
        private static IEnumerable<ManagementObject> CDROMDrives()
        {
            const string info = "/proc/sys/dev/cdrom/info";
            if (!File.Exists(info)) yield break;
            var table = File.ReadAllLines(info).Where(l => l.Contains(":"))
                .ToDictionary(l => l.Substring(0, l.IndexOf(':')), l => l.Substring(l.IndexOf(':') + 1).Split(new[] { '\t' }, StringSplitOptions.RemoveEmptyEntries));
            for (int i = 0; table.ContainsKey("drive name") && i < table["drive name"].Length; i++)
            {
                bool writer = table.Where(t => t.Key.StartsWith("Can write")).Any(t => t.Value.Length > i && t.Value[i] == "1");
                bool dvd = table.ContainsKey("Can read DVD") && table["Can read DVD"].Length > i && table["Can read DVD"][i] == "1";
                yield return new ManagementObject { ["Name"] = table["drive name"][i], ["MediaType"] = (dvd ? "DVD" : "CD") + (writer ? " Writer" : "-ROM") };
            }
        }

        // PCI devices of a class: a controller without a bound driver reports Windows' error 28
        // (no driver installed); the name comes from the PCI id list when there is one.
        private static IEnumerable<ManagementObject> Pci(string classPrefix, string property)
        {
            const string bus = "/sys/bus/pci/devices";
            if (!Directory.Exists(bus)) yield break;
            foreach (string device in Directory.GetDirectories(bus).OrderBy(d => d))
            {
                if (!File.ReadAllText(Path.Combine(device, "class")).StartsWith(classPrefix)) continue;
                if (property == "Name")
                    yield return new ManagementObject { ["Name"] = PciName(File.ReadAllText(Path.Combine(device, "vendor")).Trim().Substring(2),
                        File.ReadAllText(Path.Combine(device, "device")).Trim().Substring(2)) };
                else
                    yield return new ManagementObject { ["ConfigManagerErrorCode"] = Directory.Exists(Path.Combine(device, "driver")) ? 0u : 28u };
            }
        }

        private static string PciName(string vendor, string device)
        {
            const string ids = "/usr/share/misc/pci.ids";
            string vendorName = null;
            if (File.Exists(ids))
                foreach (string line in File.ReadLines(ids))
                {
                    if (vendorName == null && line.StartsWith(vendor + "  ")) vendorName = line.Substring(6);
                    else if (vendorName != null && line.StartsWith("\t" + device + "  ")) return vendorName + " " + line.Substring(7);
                    else if (vendorName != null && line.Length > 0 && char.IsLetterOrDigit(line[0])) break;
                }
            return "PCI " + vendor + ":" + device;
        }

        // The running processes: Name is the program's file name (for a program run by mono, its .exe),
        // CommandLine its arguments, quoted where they hold spaces.
        private IEnumerable<ManagementObject> Processes()
        {
            foreach (string dir in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
            {
                string[] args;
                try { args = File.ReadAllText(Path.Combine(dir, "cmdline")).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries); }
                catch (Exception) { continue; }   // gone meanwhile
                if (args.Length == 0) continue;
                var process = new ManagementObject();
                process["Name"] = Path.GetFileName(args.FirstOrDefault(a => a.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)) ?? args[0]);
                process["CommandLine"] = string.Join(" ", args.Select(a => a.Contains(" ") ? "\"" + a + "\"" : a));
                if (name == null || name.Equals((string)process["Name"], StringComparison.OrdinalIgnoreCase)) yield return process;
            }
        }

        private static Dictionary<string, string> Fields(IEnumerable<string> lines, char separator)
        {
            var fields = new Dictionary<string, string>();
            foreach (string line in lines.Where(l => l.IndexOf(separator) > 0))
                fields[line.Substring(0, line.IndexOf(separator)).Trim()] = line.Substring(line.IndexOf(separator) + 1).Trim();
            return fields;
        }
    }

    /// <summary>
    /// Unlike the System.Management collection, this one has no Count and is not disposable; it can
    /// only be enumerated.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable<ManagementObject>
    {
        private readonly List<ManagementObject> objects;
        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects) { this.objects = objects.ToList(); }
        public IEnumerator<ManagementObject> GetEnumerator() => objects.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => objects.GetEnumerator();
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public object this[string propertyName]
        {
            // A property the object lacks gives null here, unlike System.Management, which throws
            // ManagementException (not found).
            get { return properties.TryGetValue(propertyName, out object value) ? value : null; }
            internal set { properties[propertyName] = value; }
        }
    }
}
