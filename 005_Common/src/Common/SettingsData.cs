/*
 * Keeps application settings as string key/value pairs in memory, with typed properties that
 * convert on read and write, most of them falling back to built-in defaults when a key is absent
 * or unreadable. Load reads a text file of Key="Value" lines into the store and starts a directory
 * watcher. Save writes the whole store back to the same path. Both take a machine-wide named mutex
 * around the file access, and the watcher turns changes to a file named GlobalConfiguration.ini
 * into the SettingsFileUpdated event. Load must run before Save, which needs the path and watcher
 * that Load sets up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using System.Drawing;

namespace Common
{
    // Common definitions

    public class SettingsData
    {
        /// <summary>
        /// The in-memory store that every getter reads and every setter writes; nothing reaches
        /// disk until Save. Entries hold the text that Save puts between quotes: "1" or "0" for
        /// booleans, "A,R,G,B" for colours, "Name|Size|Style|" for fonts, doubles formatted under
        /// the preferred culture, and strings or arrays after Launder. Keys are matched
        /// case-sensitively, so a file line must spell a key exactly as its property passes it, for
        /// example CvRE12Threshold1 with a capital C but cvRE12RQIndicator1 with a small one.
        /// </summary>
        private Dictionary<string, string> SettingsDatabase = new Dictionary<string, string>();
        /// <summary>
        /// Path of the file that Save overwrites, set by Load to the path it read and reset to
        /// empty by Clear. While it is empty, Save returns false without writing. Assigning it
        /// directly changes the target of the next Save but not the directory the watcher observes,
        /// which stays the one chosen when the watcher was created.
        /// </summary>
        public string SettingsFilePath = "";
        /// <summary>
        /// Named and initially unowned, so every instance in any process on the machine that uses
        /// this name shares one lock. Save holds it across serialising and writing the file, and
        /// Load holds it only while reading the raw text, so a read and a write done through this
        /// class do not overlap. Parsing in Load runs after the release on a local copy of the
        /// text, keeping the lock short.
        /// </summary>
        private Mutex Mut = new Mutex(false, "__LTSettingsData__");

        /// <summary>
        /// Created by the first Load after construction or Clear, for the directory of that load's
        /// path; later Loads reuse it. Save switches its events off around the write and back on
        /// afterwards, and Watcher_Changed does the same around raising the event. Save uses it
        /// without a null check, so Load has to run before Save is called with a non-empty path.
        /// </summary>
        private FileSystemWatcher Watcher;
        /// <summary>
        /// True while Watcher_Changed is running. A notification that arrives meanwhile, for
        /// instance a second Changed event from the same file write, returns at once instead of
        /// raising SettingsFileUpdated a second time. The flag is cleared when the handler
        /// finishes.
        /// </summary>
        private bool Watcher_Busy;
        /// <summary>
        /// Raised by Watcher_Changed when a file named GlobalConfiguration.ini changes in the
        /// watched directory. Nothing here reloads the values; a subscriber has to call Load to
        /// pick up the new file. The event is raised on the thread FileSystemWatcher uses for
        /// notifications, a thread-pool thread unless a synchronizing object is set, so handlers
        /// that touch UI controls must marshal to the UI thread. Clear and the finalizer remove all
        /// subscribers.
        /// </summary>
        public event EventHandler SettingsFileUpdated;

        // Constructor for inter-process settings

        public SettingsData()
        {
        }

        /// <summary>
        /// Returns the object to its constructed state except for the mutex, which stays usable.
        /// Afterwards every property reads its built-in default, Save returns false because the
        /// path is empty, and the next Load creates a new watcher for its own directory. Event
        /// raising is switched off before Dispose so the old watcher stops delivering Changed
        /// calls.
        /// </summary>
        public void Clear()
        {
            this.SettingsFileUpdated = null;
            SettingsDatabase.Clear();
            if (Watcher != null)
            {
                Watcher.EnableRaisingEvents = false;
                Watcher.Dispose();
            }
            Watcher = null;
            GC.Collect();
            SettingsFilePath = "";
        }

        /// <summary>
        /// Releases the watcher first, then calls Clear, which finds the watcher already null and
        /// only empties the event, store and path, and finally disposes the named mutex. Unhooking
        /// Watcher_Changed before Dispose keeps the disposed watcher from calling back into this
        /// object.
        /// </summary>
        ~SettingsData()
        {
            this.SettingsFileUpdated = null;
            if (Watcher != null)
            {
                Watcher.EnableRaisingEvents = false;
                Watcher.Changed -= Watcher_Changed;
                Watcher.Dispose();
                Watcher = null;
            }

            this.Clear();
            Watcher = null;
            Mut.Dispose();
            GC.Collect();
        }

        public string[] CgoQuestionTypes
        {
            get
            {
                // While the key is absent, a new array of the built-in names is returned on each
                // read, and nothing is written to the store until the setter runs. Once set, the
                // value comes from GetStringArray, whose result ends with an empty element:
                // setting {"C", "R"} and reading back gives {"C", "R", ""}. Each read builds a new
                // array, so editing the result changes nothing until it is assigned back through
                // the setter.
                if (!SettingsDatabase.Keys.Contains("CgoQuestionTypes"))
                    return new string[]
                    {
                        "C", "R", "I", "N", "SR", "S", "T", "DL", "X", "XX", "Key", "Non-Key",
                        "Alternate", "Relevant", "Irrelevant", "Comparison", "Sacrifice Relevant", "Neutral",
                        "Sacrifice", "S-Relevant", "Symptomatic", "Outside Issue", "Weak Relevant",
                        "Medium Relevant", "B", "E", "Fear of Error", "Hope of Error", "Number",
                        "Math", "Critical"
                    };

                return GetStringArray("CgoQuestionTypes");
            }
            set
            {
                // SetStringArray joins the names with CR LF and launders the block, so names
                // containing '=', quotes or '&' survive the file round trip.
                SetStringArray("CgoQuestionTypes", value);
            }
        }

        public Dictionary<string, int> CgoQTypeIconSelections
        {
            get
            {
                // Default map: Type0 to Type11 each map to their own number and TypeDefault maps
                // to 5. It is rebuilt on every read while the key is absent, so changes to the
                // returned dictionary are kept only if it is assigned back.
                if (!SettingsDatabase.Keys.Contains("CgoQTypeIconSelections"))
                    return new Dictionary<string, int>()
                    {
                        ["Type0"] = 0,
                        ["Type1"] = 1,
                        ["Type2"] = 2,
                        ["Type3"] = 3,
                        ["Type4"] = 4,
                        ["Type5"] = 5,
                        ["Type6"] = 6,
                        ["Type7"] = 7,
                        ["Type8"] = 8,
                        ["Type9"] = 9,
                        ["Type10"] = 10,
                        ["Type11"] = 11,
                        ["TypeDefault"] = 5
                    };

                // GetIntDictionary decodes alternating key and value lines. It has no catch, so a
                // non-numeric value in the stored block makes Convert.ToInt32 throw out of this
                // getter instead of falling back to the default map.
                return GetIntDictionary("CgoQTypeIconSelections");
            }
            set
            {
                SetIntDictionary("CgoQTypeIconSelections", value);
            }
        }

        public Dictionary<string, Color> CgoQTypeColorSelections
        {
            get
            {
                // Default colours: Type0 red, Type1 green, Type7 yellow, Type8 orange, and every
                // other listed key, TypeDefault included, gray. These apply only while the key is
                // absent; once any map is stored, types left out of it are missing from the result
                // rather than gray.
                if (!SettingsDatabase.Keys.Contains("CgoQTypeColorSelections"))
                    return new Dictionary<string, Color>()
                    {
                        ["Type0"] =   Color.Red,
                        ["Type1"] =   Color.Green,
                        ["Type2"] =   Color.Gray,
                        ["Type3"] =   Color.Gray,
                        ["Type4"] =   Color.Gray,
                        ["Type5"] =   Color.Gray,
                        ["Type6"] =   Color.Gray,
                        ["Type7"] =   Color.Yellow,
                        ["Type8"] =   Color.Orange,
                        ["Type9"] =   Color.Gray,
                        ["Type10"] =  Color.Gray,
                        ["Type11"] =  Color.Gray,
                        ["TypeDefault"] =   Color.Gray
                    };

                // Each stored colour passes through StringToColor, which has no catch: a value
                // with fewer than four comma-separated parts, a non-integer part, or a part
                // outside 0 to 255 throws out of this getter.
                return GetColorDictionary("CgoQTypeColorSelections");
            }
            set
            {
                SetColorDictionary("CgoQTypeColorSelections", value);
            }
        }

        public Dictionary<string, int> CgoQTypeNameSelections
        {
            get
            {
                // The default keys are exactly the types whose default colour is gray in
                // CgoQTypeColorSelections (Type2 to Type6 and Type9 to Type11), each mapped to 0.
                // Type0, Type1, Type7, Type8 and TypeDefault have no entry here.
                if (!SettingsDatabase.Keys.Contains("CgoQTypeNameSelections"))
                    return new Dictionary<string, int>()
                    {
                        ["Type2"]   = 0,
                        ["Type3"]   = 0,
                        ["Type4"]   = 0,
                        ["Type5"]   = 0,
                        ["Type6"]   = 0,
                        ["Type9"]   = 0,
                        ["Type10"]  = 0,
                        ["Type11"]  = 0
                    };

                return GetIntDictionary("CgoQTypeNameSelections");
            }
            set
            {
                SetIntDictionary("CgoQTypeNameSelections", value);
            }
        }

        public string LTCaseManagerServer
        {
            get
            {
                // No default is passed, so an absent key reads as the empty string. The value is
                // unlaundered on read, so characters such as '=' or quotes stored through the
                // setter come back unchanged.
                return GetString("LTCaseManagerServer");
            }
            set
            {
                SetString("LTCaseManagerServer", value);
            }
        }

        public string LTCaseManagerDataFolder
        {
            get
            {
                return GetString("LTCaseManagerDataFolder");
            }
            set
            {
                SetString("LTCaseManagerDataFolder", value);
            }
        }

        public double CrPGaugeMMSNoiseRejection
        {
            get
            {
                // First of the double-valued settings. GetDouble returns the given default, here
                // 1.0, when the key is missing or its text does not parse, but a key present with
                // an empty value reads as 0.0. A default only applies before the first set: after
                // SetDouble the stored value is used even if it equals the default.
                return GetDouble("CrPGaugeMMSNoiseRejection", 1.0);
            }
            set
            {
                SetDouble("CrPGaugeMMSNoiseRejection", value);
            }
        }

        public double CrAutoEDAValue
        {
            get
            {
                // The Cr and Cv families share channel names and most defaults: AutoEDA and RAWEDA
                // 30, BP 10, Resp1 and Resp2 0.66, PLE 25, most others 1.0. They use separate
                // keys, so changing a Cr value leaves its Cv counterpart as it was.
                return GetDouble("CrAutoEDAValue", 30.0);
            }
            set
            {
                SetDouble("CrAutoEDAValue", value);
            }
        }

        public double CrRAWEDAValue
        {
            get
            {
                return GetDouble("CrRAWEDAValue", 30.0);
            }
            set
            {
                SetDouble("CrRAWEDAValue", value);
            }
        }

        public double CrBPValue
        {
            get
            {
                return GetDouble("CrBPValue", 10.0);
            }
            set
            {
                SetDouble("CrBPValue", value);
            }
        }

        public double CrResp1Value
        {
            get
            {
                return GetDouble("CrResp1Value", 0.66);
            }
            set
            {
                SetDouble("CrResp1Value", value);
            }
        }

        public double CrResp2Value
        {
            get
            {
                return GetDouble("CrResp2Value", 0.66);
            }
            set
            {
                SetDouble("CrResp2Value", value);
            }
        }

        public double CrPLEValue
        {
            get
            {
                return GetDouble("CrPLEValue", 25.0);
            }
            set
            {
                SetDouble("CrPLEValue", value);
            }
        }

        public double CrPGaugeValue
        {
            get
            {
                return GetDouble("CrPGaugeValue", 1.0);
            }
            set
            {
                SetDouble("CrPGaugeValue", value);
            }
        }

        public double CrCMValue
        {
            get
            {
                return GetDouble("CrCMValue", 1.0);
            }
            set
            {
                SetDouble("CrCMValue", value);
            }
        }
        public double CrTempValue
        {
            get
            {
                return GetDouble("CrTempValue", 1.0);
            }
            set
            {
                SetDouble("CrTempValue", value);
            }
        }
        public double CrAux1Value
        {
            get
            {
                return GetDouble("CrAux1Value", 1.0);
            }
            set
            {
                SetDouble("CrAux1Value", value);
            }
        }
        public double CrAux2Value
        {
            get
            {
                return GetDouble("CrAux2Value", 1.0);
            }
            set
            {
                SetDouble("CrAux2Value", value);
            }
        }
        public double CrO2Value
        {
            get
            {
                return GetDouble("CrO2Value", 1.0);
            }
            set
            {
                SetDouble("CrO2Value", value);
            }
        }
        public double CrPupilValue
        {
            get
            {
                return GetDouble("CrPupilValue", 1.0);
            }
            set
            {
                SetDouble("CrPupilValue", value);
            }
        }
        public double CrBlinkValue
        {
            get
            {
                return GetDouble("CrBlinkValue", 1.0);
            }
            set
            {
                SetDouble("CrBlinkValue", value);
            }
        }
        public double CrMMS1Value
        {
            get
            {
                return GetDouble("CrMMS1Value", 1.0);
            }
            set
            {
                SetDouble("CrMMS1Value", value);
            }
        }
        public double CrMMS2Value
        {
            get
            {
                return GetDouble("CrMMS2Value", 1.0);
            }
            set
            {
                SetDouble("CrMMS2Value", value);
            }
        }
        public double CrMMS3Value
        {
            get
            {
                return GetDouble("CrMMS3Value", 1.0);
            }
            set
            {
                SetDouble("CrMMS3Value", value);
            }
        }
        public double CrMMS4Value
        {
            get
            {
                return GetDouble("CrMMS4Value", 1.0);
            }
            set
            {
                SetDouble("CrMMS4Value", value);
            }
        }
        public double CrMMS5Value
        {
            get
            {
                return GetDouble("CrMMS5Value", 1.0);
            }
            set
            {
                SetDouble("CrMMS5Value", value);
            }
        }
        public double CrMMSCombinedValue
        {
            get
            {
                return GetDouble("CrMMSCombinedValue", 1.0);
            }
            set
            {
                SetDouble("CrMMSCombinedValue", value);
            }
        }

        public double CvAutoEDAValue
        {
            get
            {
                // Cv counterpart of CrAutoEDAValue with the same default. Beyond the shared
                // channels, the Cv family adds HRV (5), VR (20), RE1 and RE2 (100), and uses 100
                // for pupil and 5 for blink where the Cr family uses 1.0.
                return GetDouble("CvAutoEDAValue", 30.0);
            }
            set
            {
                SetDouble("CvAutoEDAValue", value);
            }
        }
        public double CvRAWEDAValue
        {
            get
            {
                return GetDouble("CvRAWEDAValue", 30.0);
            }
            set
            {
                SetDouble("CvRAWEDAValue", value);
            }
        }
        public double CvBPValue
        {
            get
            {
                return GetDouble("CvBPValue", 10.0);
            }
            set
            {
                SetDouble("CvBPValue", value);
            }
        }
        public double CvResp1Value
        {
            get
            {
                return GetDouble("CvResp1Value", 0.66);
            }
            set
            {
                SetDouble("CvResp1Value", value);
            }
        }
        public double CvResp2Value
        {
            get
            {
                return GetDouble("CvResp2Value", 0.66);
            }
            set
            {
                SetDouble("CvResp2Value", value);
            }
        }
        public double CvPLEValue
        {
            get
            {
                return GetDouble("CvPLEValue", 25.0);
            }
            set
            {
                SetDouble("CvPLEValue", value);
            }
        }
        public double CvPGaugeValue
        {
            get
            {
                return GetDouble("CvPGaugeValue", 1.0);
            }
            set
            {
                SetDouble("CvPGaugeValue", value);
            }
        }

        public double CvCMValue
        {
            get
            {
                return GetDouble("CvCMValue", 1.0);
            }
            set
            {
                SetDouble("CvCMValue", value);
            }
        }
        public double CvTempValue
        {
            get
            {
                return GetDouble("CvTempValue", 1.0);
            }
            set
            {
                SetDouble("CvTempValue", value);
            }
        }
        public double CvAux1Value
        {
            get
            {
                return GetDouble("CvAux1Value", 1.0);
            }
            set
            {
                SetDouble("CvAux1Value", value);
            }
        }
        public double CvAux2Value
        {
            get
            {
                return GetDouble("CvAux2Value", 1.0);
            }
            set
            {
                SetDouble("CvAux2Value", value);
            }
        }
        public double CvO2Value
        {
            get
            {
                return GetDouble("CvO2Value", 1.0);
            }
            set
            {
                SetDouble("CvO2Value", value);
            }
        }
        public double CvHRVValue
        {
            get
            {
                return GetDouble("CvHRVValue", 5.0);
            }
            set
            {
                SetDouble("CvHRVValue", value);
            }
        }
        public double CvVRValue
        {
            get
            {
                return GetDouble("CvVRValue", 20.0);
            }
            set
            {
                SetDouble("CvVRValue", value);
            }
        }
        public double CvRE1Value
        {
            get
            {
                return GetDouble("CvRE1Value", 100.0);
            }
            set
            {
                SetDouble("CvRE1Value", value);
            }
        }
        public double CvRE2Value
        {
            get
            {
                return GetDouble("CvRE2Value", 100.0);
            }
            set
            {
                SetDouble("CvRE2Value", value);
            }
        }
        public double CvPupilValue
        {
            get
            {
                return GetDouble("CvPupilValue", 100.0);
            }
            set
            {
                SetDouble("CvPupilValue", value);
            }
        }
        public double CvBlinkValue
        {
            get
            {
                return GetDouble("CvBlinkValue", 5.0);
            }
            set
            {
                SetDouble("CvBlinkValue", value);
            }
        }
        public double CvMMS1Value
        {
            get
            {
                return GetDouble("CvMMS1Value", 1.0);
            }
            set
            {
                SetDouble("CvMMS1Value", value);
            }
        }
        public double CvMMS2Value
        {
            get
            {
                return GetDouble("CvMMS2Value", 1.0);
            }
            set
            {
                SetDouble("CvMMS2Value", value);
            }
        }
        public double CvMMS3Value
        {
            get
            {
                return GetDouble("CvMMS3Value", 1.0);
            }
            set
            {
                SetDouble("CvMMS3Value", value);
            }
        }
        public double CvMMS4Value
        {
            get
            {
                return GetDouble("CvMMS4Value", 1.0);
            }
            set
            {
                SetDouble("CvMMS4Value", value);
            }
        }
        public double CvMMS5Value
        {
            get
            {
                return GetDouble("CvMMS5Value", 1.0);
            }
            set
            {
                SetDouble("CvMMS5Value", value);
            }
        }
        public double CvMMSCombinedValue
        {
            get
            {
                return GetDouble("CvMMSCombinedValue", 1.0);
            }
            set
            {
                SetDouble("CvMMSCombinedValue", value);
            }
        }

        public int CrAutoEDALocation
        {
            get
            {
                // Integer settings go through GetInteger: an absent or unparsable value gives the
                // default passed here, 50, while a key present with empty text gives 0. Location
                // defaults are 50, 55, 75, 10 and 20 for AutoEDA, RAWEDA, BP, Resp1 and Resp2 in
                // both families, and 1 for every other channel except CvMMSCombinedLocation, which
                // defaults to 90.
                return GetInteger("CrAutoEDALocation", 50);
            }
            set
            {
                SetInteger("CrAutoEDALocation", value);
            }
        }
        public int CrParagonSampleRate
        {
            get
            {
                // Stored under its own key and read as an integer with default 1; it sits among
                // the location settings but is not a location and has no Cv counterpart.
                return GetInteger("CrParagonSampleRate", 1);
            }
            set
            {
                SetInteger("CrParagonSampleRate", value);
            }
        }

        public int CrRAWEDALocation
        {
            get
            {
                return GetInteger("CrRAWEDALocation", 55);
            }
            set
            {
                SetInteger("CrRAWEDALocation", value);
            }
        }
        public int CrBPLocation
        {
            get
            {
                return GetInteger("CrBPLocation", 75);
            }
            set
            {
                SetInteger("CrBPLocation", value);
            }
        }
        public int CrResp1Location
        {
            get
            {
                return GetInteger("CrResp1Location", 10);
            }
            set
            {
                SetInteger("CrResp1Location", value);
            }
        }
        public int CrResp2Location
        {
            get
            {
                return GetInteger("CrResp2Location", 20);
            }
            set
            {
                SetInteger("CrResp2Location", value);
            }
        }
        public int CrPLELocation
        {
            get
            {
                return GetInteger("CrPLELocation", 1);
            }
            set
            {
                SetInteger("CrPLELocation", value);
            }
        }
        public int CrPGaugeLocation
        {
            get
            {
                return GetInteger("CrPGaugeLocation", 1);
            }
            set
            {
                SetInteger("CrPGaugeLocation", value);
            }
        }
        public int CrCMLocation
        {
            get
            {
                return GetInteger("CrCMLocation", 1);
            }
            set
            {
                SetInteger("CrCMLocation", value);
            }
        }
        public int CrTempLocation
        {
            get
            {
                return GetInteger("CrTempLocation", 1);
            }
            set
            {
                SetInteger("CrTempLocation", value);
            }
        }
        public int CrAux1Location
        {
            get
            {
                return GetInteger("CrAux1Location", 1);
            }
            set
            {
                SetInteger("CrAux1Location", value);
            }
        }
        public int CrAux2Location
        {
            get
            {
                return GetInteger("CrAux2Location", 1);
            }
            set
            {
                SetInteger("CrAux2Location", value);
            }
        }
        public int CrO2Location
        {
            get
            {
                return GetInteger("CrO2Location", 1);
            }
            set
            {
                SetInteger("CrO2Location", value);
            }
        }
        public int CrPupilLocation
        {
            get
            {
                return GetInteger("CrPupilLocation", 1);
            }
            set
            {
                SetInteger("CrPupilLocation", value);
            }
        }
        public int CrBlinkLocation
        {
            get
            {
                return GetInteger("CrBlinkLocation", 1);
            }
            set
            {
                SetInteger("CrBlinkLocation", value);
            }
        }
        public int CrMMS1Location
        {
            get
            {
                return GetInteger("CrMMS1Location", 1);
            }
            set
            {
                SetInteger("CrMMS1Location", value);
            }
        }
        public int CrMMS2Location
        {
            get
            {
                return GetInteger("CrMMS2Location", 1);
            }
            set
            {
                SetInteger("CrMMS2Location", value);
            }
        }

        public int CrMMS3Location
        {
            get
            {
                return GetInteger("CrMMS3Location", 1);
            }
            set
            {
                SetInteger("CrMMS3Location", value);
            }
        }
        public int CrMMS4Location
        {
            get
            {
                return GetInteger("CrMMS4Location", 1);
            }
            set
            {
                SetInteger("CrMMS4Location", value);
            }
        }

        public int CrMMS5Location
        {
            get
            {
                return GetInteger("CrMMS5Location", 1);
            }
            set
            {
                SetInteger("CrMMS5Location", value);
            }
        }
        public int CrMMSCombinedLocation
        {
            get
            {
                return GetInteger("CrMMSCombinedLocation", 1);
            }
            set
            {
                SetInteger("CrMMSCombinedLocation", value);
            }
        }
        public int CvAutoEDALocation
        {
            get
            {
                return GetInteger("CvAutoEDALocation", 50);
            }
            set
            {
                SetInteger("CvAutoEDALocation", value);
            }
        }
        public int CvRAWEDALocation
        {
            get
            {
                return GetInteger("CvRAWEDALocation", 55);
            }
            set
            {
                SetInteger("CvRAWEDALocation", value);
            }
        }
        public int CvBPLocation
        {
            get
            {
                return GetInteger("CvBPLocation", 75);
            }
            set
            {
                SetInteger("CvBPLocation", value);
            }
        }
        public int CvResp1Location
        {
            get
            {
                return GetInteger("CvResp1Location", 10);
            }
            set
            {
                SetInteger("CvResp1Location", value);
            }
        }
        public int CvResp2Location
        {
            get
            {
                return GetInteger("CvResp2Location", 20);
            }
            set
            {
                SetInteger("CvResp2Location", value);
            }
        }
        public int CvPLELocation
        {
            get
            {
                return GetInteger("CvPLELocation", 1);
            }
            set
            {
                SetInteger("CvPLELocation", value);
            }
        }
        public int CvPGaugeLocation
        {
            get
            {
                return GetInteger("CvPGaugeLocation", 1);
            }
            set
            {
                SetInteger("CvPGaugeLocation", value);
            }
        }
        public int CvCMLocation
        {
            get
            {
                return GetInteger("CvCMLocation", 1);
            }
            set
            {
                SetInteger("CvCMLocation", value);
            }
        }
        public int CvTempLocation
        {
            get
            {
                return GetInteger("CvTempLocation", 1);
            }
            set
            {
                SetInteger("CvTempLocation", value);
            }
        }
        public int CvAux1Location
        {
            get
            {
                return GetInteger("CvAux1Location", 1);
            }
            set
            {
                SetInteger("CvAux1Location", value);
            }
        }
        public int CvAux2Location
        {
            get
            {
                return GetInteger("CvAux2Location", 1);
            }
            set
            {
                SetInteger("CvAux2Location", value);
            }
        }
        public int CvO2Location
        {
            get
            {
                return GetInteger("CvO2Location", 1);
            }
            set
            {
                SetInteger("CvO2Location", value);
            }
        }
        public int CvHRVLocation
        {
            get
            {
                return GetInteger("CvHRVLocation", 1);
            }
            set
            {
                SetInteger("CvHRVLocation", value);
            }
        }
        public int CvVRLocation
        {
            get
            {
                return GetInteger("CvVRLocation", 1);
            }
            set
            {
                SetInteger("CvVRLocation", value);
            }
        }
        public int CvRE1Location
        {
            get
            {
                return GetInteger("CvRE1Location", 1);
            }
            set
            {
                SetInteger("CvRE1Location", value);
            }
        }
        public int CvRE2Location
        {
            get
            {
                return GetInteger("CvRE2Location", 1);
            }
            set
            {
                SetInteger("CvRE2Location", value);
            }
        }
        public int CvPupilLocation
        {
            get
            {
                return GetInteger("CvPupilLocation", 1);
            }
            set
            {
                SetInteger("CvPupilLocation", value);
            }
        }
        public int CvBlinkLocation
        {
            get
            {
                return GetInteger("CvBlinkLocation", 1);
            }
            set
            {
                SetInteger("CvBlinkLocation", value);
            }
        }
        public int CvMMS1Location
        {
            get
            {
                return GetInteger("CvMMS1Location", 1);
            }
            set
            {
                SetInteger("CvMMS1Location", value);
            }
        }
        public int CvMMS2Location
        {
            get
            {
                return GetInteger("CvMMS2Location", 1);
            }
            set
            {
                SetInteger("CvMMS2Location", value);
            }
        }

        public int CvMMS3Location
        {
            get
            {
                return GetInteger("CvMMS3Location", 1);
            }
            set
            {
                SetInteger("CvMMS3Location", value);
            }
        }
        public int CvMMS4Location
        {
            get
            {
                return GetInteger("CvMMS4Location", 1);
            }
            set
            {
                SetInteger("CvMMS4Location", value);
            }
        }

        public int CvMMS5Location
        {
            get
            {
                return GetInteger("CvMMS5Location", 1);
            }
            set
            {
                SetInteger("CvMMS5Location", value);
            }
        }
        public int CvMMSCombinedLocation
        {
            get
            {
                // The one location whose default departs from its Cr twin: 90 here against 1 for
                // CrMMSCombinedLocation.
                return GetInteger("CvMMSCombinedLocation", 90);
            }
            set
            {
                SetInteger("CvMMSCombinedLocation", value);
            }
        }

        public bool CvsBPCMMode
        {
            get
            {
                // Booleans read true only when the stored text is exactly "1"; "0", "true", an
                // empty value or anything else reads false, and only a missing key yields the
                // default passed here. For example, a hand-edited line CvsBPCMMode="true" reads as
                // false.
                return GetBool("CvsBPCMMode", false);
            }
            set
            {
                SetBool("CvsBPCMMode", value);
            }
        }
        public bool CvsEDARawMode
        {
            get
            {
                return GetBool("CvsEDARawMode", false);
            }
            set
            {
                SetBool("CvsEDARawMode", value);
            }
        }
        public int CvsScoringAlgorithm
        {
            get
            {
                // Read as an integer with default 0, so an absent key, an empty value and a stored
                // "0" all give the same result.
                return GetInteger("CvsScoringAlgorithm", 0);
            }
            set
            {
                SetInteger("CvsScoringAlgorithm", value);
            }
        }

        // FieldScore settings

        public bool FePrintMaskSessionDetails { get { return GetBool("FePrintMaskSessionDetails"); } set { SetBool("FePrintMaskSessionDetails", value); } }
        /// <summary>
        /// The one-line properties follow the same pattern as the longer ones; those that pass no
        /// default fall back to false, the empty string or 0 when their key is absent.
        /// </summary>
        public bool FePrintShowMeasurements { get { return GetBool("FePrintShowMeasurements"); } set { SetBool("FePrintShowMeasurements", value); } }
        public bool FeEnableLegacyEditor { get { return GetBool("FeEnableLegacyEditor"); } set { SetBool("FeEnableLegacyEditor", value); } }
        public bool FeForceWordPadForReports { get { return GetBool("FeForceWordPadForReports"); } set { SetBool("FeForceWordPadForReports", value); } }
        /// <summary>
        /// The default is a list of column names separated by '|'. SetString escapes only '&amp;',
        /// '=', quotes and line breaks, so the separators are stored as they are.
        /// </summary>
        public string FeShowColumnsList { get { return GetString("FeShowColumnsList", "date|examinee|examiner|session|video|nCharts|nExams|confirmation|comments"); } set { SetString("FeShowColumnsList", value); } }
        public bool FeEnableSessionEncryption { get { return GetBool("FeEnableSessionEncryption"); } set { SetBool("FeEnableSessionEncryption", value); } }
        public bool FeShowSecurityPopups { get { return GetBool("FeShowSecurityPopups"); } set { SetBool("FeShowSecurityPopups", value); } }

        // Global settings

        public bool FeShowDiagsOnStartup { get { return GetBool("FeShowDiagsOnStartup"); } set { SetBool("FeShowDiagsOnStartup", value); } }
        public bool FeHideExaminees { get { return GetBool("FeHideExaminees"); } set { SetBool("FeHideExaminees", value); } }
        public bool FeAdvancedView { get { return GetBool("FeAdvancedView"); } set { SetBool("FeAdvancedView", value); } }
        /// <summary>
        /// The default literal 10 is converted to the double 10.0 for GetDouble.
        /// </summary>
        public double XAxisScaleFactor { get { return GetDouble("XAxisScaleFactor", 10); } set { SetDouble("XAxisScaleFactor", value); } }
        public bool TTSSpeechEnabled { get { return GetBool("TTSSpeechEnabled"); } set { SetBool("TTSSpeechEnabled", value); } }

        // LX settings

        // General

        public bool CrEnableSimulationMode { get { return GetBool("CrEnableSimulationMode"); } set { SetBool("CrEnableSimulationMode", value); } }
        /// <summary>
        /// Default true while the key is absent; storing false writes "0", which then reads back as
        /// false.
        /// </summary>
        public bool CrAudioMeterOnVideo { get { return GetBool("CrAudioMeterOnVideo", true); } set { SetBool("CrAudioMeterOnVideo", value); } }
        public bool CrShowQTypesOnVideo { get { return GetBool("CrShowQTypesOnVideo", true); } set { SetBool("CrShowQTypesOnVideo", value); } }
        public bool CrClearQTypeOnSBRelease { get { return GetBool("CrClearQTypeOnSBRelease"); } set { SetBool("CrClearQTypeOnSBRelease", value); } }
        public bool CrRightMarginGap { get { return GetBool("CrRightMarginGap"); } set { SetBool("CrRightMarginGap", value); } }
        public bool CrNoSpacebarNONE { get { return GetBool("CrNoSpacebarNONE"); } set { SetBool("CrNoSpacebarNONE", value); } }
        public bool CrCheckForCameraOnStartup { get { return GetBool("CrCheckForCameraOnStartup", true); } set { SetBool("CrCheckForCameraOnStartup", value); } }

        public bool CrPrinterONOFF { get { return GetBool("CrPrinterONOFF"); } set { SetBool("CrPrinterONOFF", value); } }

        public string TTSSpeechVoice { get { return GetString("TTSSpeechVoice"); } set { SetString("TTSSpeechVoice", value); } }
        /// <summary>
        /// No default is passed, so an absent key reads as speed 0, just as TTSSpeechVoice above
        /// reads as the empty string.
        /// </summary>
        public int TTSSpeechSpeed { get { return GetInteger("TTSSpeechSpeed"); } set { SetInteger("TTSSpeechSpeed", value); } }

        public int CrInitialTextPosition { get { return GetInteger("CrInitialTextPosition"); } set { SetInteger("CrInitialTextPosition", value); } }

        /// <summary>
        /// Stored through SetString, so annotation text containing line breaks, quotes or '=' is
        /// escaped on write and restored on read; an absent key gives the empty string.
        /// </summary>
        public string CrCustomAnnotations { get { return GetString("CrCustomAnnotations"); } set { SetString("CrCustomAnnotations", value); } }
        public bool CrRunDiagnosticsOnStartup { get { return GetBool("CrRunDiagnosticsOnStartup", false); } set { SetBool("CrRunDiagnosticsOnStartup", value); } }
        public bool CvRunDiagnosticsOnStartup { get { return GetBool("CvRunDiagnosticsOnStartup", false); } set { SetBool("CvRunDiagnosticsOnStartup", value); } }

        // LX Update rate

        public int CrUpdateFrameRate { get { return GetInteger("CrUpdateFrameRate", 7); } set { SetInteger("CrUpdateFrameRate", value); } }

        /// <summary>
        /// Turns the stored CrUpdateFrameRate index into a rate value. Indices 0 to 6 give 0.5, 1,
        /// 2, 4, 8, 16 and 32, each double the previous one; every other index, including the
        /// default 7, larger numbers and negatives, gives 50. For example a stored "3" gives 4.0,
        /// an absent key reads as 7 and gives 50.0, and an empty stored value reads as 0 and gives
        /// 0.5.
        /// </summary>
        public double GetUpdateFrameRate()
        {
            switch (CrUpdateFrameRate)
            {
                case 0:
                    return 0.5;
                case 1:
                    return 1.0;
                case 2:
                    return 2.0;
                case 3:
                    return 4.0;
                case 4:
                    return 8.0;
                case 5:
                    return 16.0;
                case 6:
                    return 32.0;
                default:
                    return 50.0;
            }
        }

        public bool CvMeasureRESPQAnswer { get { return GetBool("CvMeasureRESPQAnswer"); } set { SetBool("CvMeasureRESPQAnswer", value); } }

        // Collect Channels

        public bool CrCollectEDA { get { return GetBool("CrCollectEDA", true); } set { SetBool("CrCollectEDA", value); } }
        /// <summary>
        /// Collection flags: EDA, raw EDA, BP, both respiration channels, the meter readings and
        /// gaze default to true; the other channels default to false until set.
        /// </summary>
        public bool CrCollectRaw { get { return GetBool("CrCollectRaw", true); } set { SetBool("CrCollectRaw", value); } }
        public bool CrCollectBP { get { return GetBool("CrCollectBP", true); } set { SetBool("CrCollectBP", value); } }
        public bool CrCollectResp1 { get { return GetBool("CrCollectResp1", true); } set { SetBool("CrCollectResp1", value); } }
        public bool CrCollectResp2 { get { return GetBool("CrCollectResp2", true); } set { SetBool("CrCollectResp2", value); } }
        public bool CrCollectEarRaw { get { return GetBool("CrCollectEarRaw"); } set { SetBool("CrCollectEarRaw", value); } }
        public bool CrCollectPGauge { get { return GetBool("CrCollectPGauge"); } set { SetBool("CrCollectPGauge", value); } }
        public bool CrCollectCM { get{ return GetBool("CrCollectCM");} set { SetBool("CrCollectCM", value);} }
        public bool CrCollectTemp { get { return GetBool("CrCollectTemp"); } set { SetBool("CrCollectTemp", value); } }
        public bool CrCollectMMS1 { get { return GetBool("CrCollectMMS1"); } set { SetBool("CrCollectMMS1", value); } }
        public bool CrCollectMMS2 { get { return GetBool("CrCollectMMS2"); } set { SetBool("CrCollectMMS2", value); } }
        public bool CrCollectMMS3 { get { return GetBool("CrCollectMMS3"); } set { SetBool("CrCollectMMS3", value); } }
        public bool CrCollectMMS4 { get { return GetBool("CrCollectMMS4"); } set { SetBool("CrCollectMMS4", value); } }
        public bool CrCollectMMS5 { get { return GetBool("CrCollectMMS5"); } set { SetBool("CrCollectMMS5", value); } }
        public bool CrCollectMMSCombined { get { return GetBool("CrCollectMMSCombined"); } set { SetBool("CrCollectMMSCombined", value); } }
        public bool CrCollectAux1 { get { return GetBool("CrCollectAux1"); } set { SetBool("CrCollectAux1", value); } }
        public bool CrCollectAux2 { get { return GetBool("CrCollectAux2"); } set { SetBool("CrCollectAux2", value); } }
        public bool CrCollectO2 { get { return GetBool("CrCollectO2"); } set { SetBool("CrCollectO2", value); } }
        public bool CrCollectMeterKOhms { get { return GetBool("CrCollectMeterKOhms", true); } set { SetBool("CrCollectMeterKOhms", value); } }
        public bool CrCollectMeterBP { get { return GetBool("CrCollectMeterBP", true); } set { SetBool("CrCollectMeterBP", value); } }
        public bool CrCollectMeterBPM { get { return GetBool("CrCollectMeterBPM", true); } set { SetBool("CrCollectMeterBPM", value); } }
        public bool CrCollectMeterTemperature { get { return GetBool("CrCollectMeterTemperature", true); } set { SetBool("CrCollectMeterTemperature", value); } }
        public bool CrCollectMeterO2 { get { return GetBool("CrCollectMeterO2", true); } set { SetBool("CrCollectMeterO2", value); } }

        // Show Channels

        public bool CrShowEDA { get { return GetBool("CrShowEDA", true); } set { SetBool("CrShowEDA", value); } }
        /// <summary>
        /// Display flags for the Cr side: EDA, BP, Resp1 and Resp2 default to true; raw EDA and the
        /// remaining channels default to false. CrShowCM passes false explicitly, which matches
        /// GetBool's own default.
        /// </summary>
        public bool CrShowRaw { get { return GetBool("CrShowRaw"); } set { SetBool("CrShowRaw", value); } }
        public bool CrShowBP { get { return GetBool("CrShowBP", true); } set { SetBool("CrShowBP", value); } }
        public bool CrShowResp1 { get { return GetBool("CrShowResp1", true); } set { SetBool("CrShowResp1", value); } }
        public bool CrShowResp2 { get { return GetBool("CrShowResp2", true); } set { SetBool("CrShowResp2", value); } }
        public bool CrShowEarRaw { get { return GetBool("CrShowEarRaw"); } set { SetBool("CrShowEarRaw", value); } }
        public bool CrShowPGauge { get { return GetBool("CrShowPGauge"); } set { SetBool("CrShowPGauge", value); } }
        public bool CrShowCM { get { return GetBool("CrShowCM", false); } set { SetBool("CrShowCM", value); } }
        public bool CrShowTemp { get { return GetBool("CrShowTemp"); } set { SetBool("CrShowTemp", value); } }
        public bool CrShowMMS1 { get { return GetBool("CrShowMMS1"); } set { SetBool("CrShowMMS1", value); } }
        public bool CrShowMMS2 { get { return GetBool("CrShowMMS2"); } set { SetBool("CrShowMMS2", value); } }
        public bool CrShowMMS3 { get { return GetBool("CrShowMMS3"); } set { SetBool("CrShowMMS3", value); } }
        public bool CrShowMMS4 { get { return GetBool("CrShowMMS4"); } set { SetBool("CrShowMMS4", value); } }
        public bool CrShowMMS5 { get { return GetBool("CrShowMMS5"); } set { SetBool("CrShowMMS5", value); } }
        public bool CrShowMMSCombined { get { return GetBool("CrShowMMSCombined"); } set { SetBool("CrShowMMSCombined", value); } }
        public bool CrShowAux1 { get { return GetBool("CrShowAux1"); } set { SetBool("CrShowAux1", value); } }
        public bool CrShowAux2 { get { return GetBool("CrShowAux2"); } set { SetBool("CrShowAux2", value); } }
        public bool CrShowO2 { get { return GetBool("CrShowO2"); } set { SetBool("CrShowO2", value); } }

        // Function Key Assignments

        public string CrF1Text { get { return GetString("CrF1Text", "MV"); } set { SetString("CrF1Text", value); } }
        /// <summary>
        /// F1 to F6 have two-letter default texts; F7 to F12 pass an empty default, identical to
        /// what GetString returns without one. A stored empty text reads as empty, not as the
        /// default.
        /// </summary>
        public string CrF2Text { get { return GetString("CrF2Text", "TK"); } set { SetString("CrF2Text", value); } }
        public string CrF3Text { get { return GetString("CrF3Text", "BL"); } set { SetString("CrF3Text", value); } }
        public string CrF4Text { get { return GetString("CrF4Text", "DB"); } set { SetString("CrF4Text", value); } }
        public string CrF5Text { get { return GetString("CrF5Text", "SH"); } set { SetString("CrF5Text", value); } }
        public string CrF6Text { get { return GetString("CrF6Text", "CM"); } set { SetString("CrF6Text", value); } }
        public string CrF7Text { get { return GetString("CrF7Text", ""); } set { SetString("CrF7Text", value); } }
        public string CrF8Text { get { return GetString("CrF8Text", ""); } set { SetString("CrF8Text", value); } }
        public string CrF9Text { get { return GetString("CrF9Text", ""); } set { SetString("CrF9Text", value); } }
        public string CrF10Text { get { return GetString("CrF10Text", ""); } set { SetString("CrF10Text", value); } }
        public string CrF11Text { get { return GetString("CrF11Text", ""); } set { SetString("CrF11Text", value); } }
        public string CrF12Text { get { return GetString("CrF12Text", ""); } set { SetString("CrF12Text", value); } }

        // Up/Down channels

        public string CrMMS1Label { get { return GetString("CrMMS1Label", "M1"); } set { SetString("CrMMS1Label", value); } }
        /// <summary>
        /// Label defaults are M1 to M5 and PG; like every string setting they are escaped on write
        /// and restored on read.
        /// </summary>
        public string CrMMS2Label { get { return GetString("CrMMS2Label", "M2"); } set { SetString("CrMMS2Label", value); } }
        public string CrMMS3Label { get { return GetString("CrMMS3Label", "M3"); } set { SetString("CrMMS3Label", value); } }
        public string CrMMS4Label { get { return GetString("CrMMS4Label", "M4"); } set { SetString("CrMMS4Label", value); } }
        public string CrMMS5Label { get { return GetString("CrMMS5Label", "M5"); } set { SetString("CrMMS5Label", value); } }
        public string CrPGaugeLabel { get { return GetString("CrPGaugeLabel", "PG"); } set { SetString("CrPGaugeLabel", value); } }

        // Display Options

        public bool CrDisableAutoCenterOnSensitivityAdjust { get { return GetBool("CrDisableAutoCenterOnSensitivityAdjust"); } set { SetBool("CrDisableAutoCenterOnSensitivityAdjust", value); } }
        public bool CrEnableAutoCenterOnPenControlDrag { get { return GetBool("CrEnableAutoCenterOnPenControlDrag"); } set { SetBool("CrEnableAutoCenterOnPenControlDrag", value); } }
        public bool CrStartVideoRecordInPreviewMode { get { return GetBool("CrStartVideoRecordInPreviewMode"); } set { SetBool("CrStartVideoRecordInPreviewMode", value); } }
        /// <summary>
        /// No default is passed, so an absent key gives 0 seconds.
        /// </summary>
        public int CrSecToRecordAfterEndOfChart { get { return GetInteger("CrSecToRecordAfterEndOfChart"); } set { SetInteger("CrSecToRecordAfterEndOfChart", value); } }
        public bool CrShowLastChartAfterEndChart { get { return GetBool("CrShowLastChartAfterEndChart"); } set { SetBool("CrShowLastChartAfterEndChart", value); } }
        /// <summary>
        /// Default 20; CrEnforceQuestionLengthTimer just below defaults to false.
        /// </summary>
        public int CrQuestionLengthTimerValue { get { return GetInteger("CrQuestionLengthTimerValue", 20); } set { SetInteger("CrQuestionLengthTimerValue", value); } }
        public bool CrEnforceQuestionLengthTimer { get { return GetBool("CrEnforceQuestionLengthTimer"); } set { SetBool("CrEnforceQuestionLengthTimer", value); } }
        public bool CrStartTimerOnSBRelease { get { return GetBool("CrStartTimerOnSBRelease"); } set { SetBool("CrStartTimerOnSBRelease", value); } }
        public bool CrUsePlusMinusForYesNo { get { return GetBool("CrUsePlusMinusForYesNo"); } set { SetBool("CrUsePlusMinusForYesNo", value); } }
        public bool CrAutoCenterBeforeEachQuestion { get { return GetBool("CrAutoCenterBeforeEachQuestion"); } set { SetBool("CrAutoCenterBeforeEachQuestion", value); } }
        public bool CrNoCenteringArrows { get { return GetBool("CrNoCenteringArrows"); } set { SetBool("CrNoCenteringArrows", value); } }

        // BP Settings

        public int CrMaxBPChangeAllowed { get { return GetInteger("CrMaxBPChangeAllowed", 10); } set { SetInteger("CrMaxBPChangeAllowed", value); } }
        /// <summary>
        /// CrMaxBPChangeAllowed above defaults to 10; the BP flags here default to false. The
        /// XAndXX and ALL marking flags, here and for the other readings below, are separate keys,
        /// so both can be stored as true at once; nothing in this class keeps them exclusive.
        /// </summary>
        public bool CrBPCuffPressureCheckPopup { get { return GetBool("CrBPCuffPressureCheckPopup"); } set { SetBool("CrBPCuffPressureCheckPopup", value); } }
        public bool CrMarkBPOnXAndXXQuestions { get { return GetBool("CrMarkBPOnXAndXXQuestions"); } set { SetBool("CrMarkBPOnXAndXXQuestions", value); } }
        public bool CrMarkBPOnALLQuestions { get { return GetBool("CrMarkBPOnALLQuestions"); } set { SetBool("CrMarkBPOnALLQuestions", value); } }

        // Skin Resistance Setup

        public bool CrMarkKOhmsOnXAndXXQuestions { get { return GetBool("CrMarkKOhmsOnXAndXXQuestions"); } set { SetBool("CrMarkKOhmsOnXAndXXQuestions", value); } }
        public bool CrMarkKOhmsOnALLQuestions { get { return GetBool("CrMarkKOhmsOnALLQuestions"); } set { SetBool("CrMarkKOhmsOnALLQuestions", value); } }

        // BPM Resistance Setup

        public bool CrMarkBPMOnXAndXXQuestions { get { return GetBool("CrMarkBPMOnXAndXXQuestions"); } set { SetBool("CrMarkBPMOnXAndXXQuestions", value); } }
        public bool CrMarkBPMOnALLQuestions { get { return GetBool("CrMarkBPMOnALLQuestions"); } set { SetBool("CrMarkBPMOnALLQuestions", value); } }

        // SpO2 Resistance Setup

        public bool CrMarkspO2OnXAndXXQuestions { get { return GetBool("CrMarkspO2OnXAndXXQuestions"); } set { SetBool("CrMarkspO2OnXAndXXQuestions", value); } }
        public bool CrMarkspO2OnALLQuestions { get { return GetBool("CrMarkspO2OnALLQuestions"); } set { SetBool("CrMarkspO2OnALLQuestions", value); } }

        // Temperature Resistance Setup

        public bool CrMarkTempOnXAndXXQuestions { get { return GetBool("CrMarkTempOnXAndXXQuestions"); } set { SetBool("CrMarkTempOnXAndXXQuestions", value); } }
        public bool CrMarkTempOnALLQuestions { get { return GetBool("CrMarkTempOnALLQuestions"); } set { SetBool("CrMarkTempOnALLQuestions", value); } }

        // Respiration Setup

        public bool cvRE1RE2Indicators { get { return GetBool("CvRE1RE2Indicators"); } set { SetBool("CvRE1RE2Indicators", value); } }
        public bool cvVRIndicators { get { return GetBool("cvVRIndicators"); } set { SetBool("cvVRIndicators", value); } }

        /// <summary>
        /// Threshold keys start with a capital C (CvRE12Threshold1) while the indicator keys below
        /// start with a small c (cvRE12RQIndicator1). Defaults are 1.1 and 1.5, and the VR
        /// thresholds use the same values and the same key spelling pattern.
        /// </summary>
        public double cvRE12Threshold1 { get { return GetDouble("CvRE12Threshold1", 1.1); } set { SetDouble("CvRE12Threshold1", value); } }
        public double cvRE12Threshold2 { get { return GetDouble("CvRE12Threshold2", 1.5); } set { SetDouble("CvRE12Threshold2", value); } }
        /// <summary>
        /// Indicator defaults come in RQ/CQ pairs per level: "0"/"0", "-"/"+", "X"/"X". They
        /// contain none of the characters Launder escapes, so they are stored unchanged; a value
        /// such as "=" would be stored as "&amp;eq." and restored on read.
        /// </summary>
        public string cvRE12RQIndicator1 { get { return GetString("cvRE12RQIndicator1", "0"); } set { SetString("cvRE12RQIndicator1", value); } }
        public string cvRE12CQIndicator1 { get { return GetString("cvRE12CQIndicator1", "0"); } set { SetString("cvRE12CQIndicator1", value); } }
        public string cvRE12RQIndicator2 { get { return GetString("cvRE12RQIndicator2", "-"); } set { SetString("cvRE12RQIndicator2", value); } }
        public string cvRE12CQIndicator2 { get { return GetString("cvRE12CQIndicator2", "+"); } set { SetString("cvRE12CQIndicator2", value); } }
        public string cvRE12RQIndicator3 { get { return GetString("cvRE12RQIndicator3", "X"); } set { SetString("cvRE12RQIndicator3", value); } }
        public string cvRE12CQIndicator3 { get { return GetString("cvRE12CQIndicator3", "X"); } set { SetString("cvRE12CQIndicator3", value); } }

        public double cvVRThreshold1 { get { return GetDouble("CvVRThreshold1", 1.1); } set { SetDouble("CvVRThreshold1", value); } }
        public double cvVRThreshold2 { get { return GetDouble("CvVRThreshold2", 1.5); } set { SetDouble("CvVRThreshold2", value); } }
        public string cvVRRQIndicator1 { get { return GetString("cvVRRQIndicator1", "0"); } set { SetString("cvVRRQIndicator1", value); } }
        public string cvVRCQIndicator1 { get { return GetString("cvVRCQIndicator1", "0"); } set { SetString("cvVRCQIndicator1", value); } }
        public string cvVRRQIndicator2 { get { return GetString("cvVRRQIndicator2", "-"); } set { SetString("cvVRRQIndicator2", value); } }
        public string cvVRCQIndicator2 { get { return GetString("cvVRCQIndicator2", "+"); } set { SetString("cvVRCQIndicator2", value); } }
        public string cvVRRQIndicator3 { get { return GetString("cvVRRQIndicator3", "X"); } set { SetString("cvVRRQIndicator3", value); } }
        public string cvVRCQIndicator3 { get { return GetString("cvVRCQIndicator3", "X"); } set { SetString("cvVRCQIndicator3", value); } }

        // Live Caliper

        public int CvCaliperX { get { return GetInteger("CvCaliperX", 200); } set { SetInteger("CvCaliperX", value); } }
        /// <summary>
        /// Caliper defaults are X 200, Y 100, width 440 and height 260, each an integer read with
        /// GetInteger.
        /// </summary>
        public int CvCaliperY { get { return GetInteger("CvCaliperY", 100); } set { SetInteger("CvCaliperY", value); } }
        public int CvCaliperWidth { get { return GetInteger("CvCaliperWidth", 440); } set { SetInteger("CvCaliperWidth", value); } }
        public int CvCaliperHeight { get { return GetInteger("CvCaliperHeight", 260); } set { SetInteger("CvCaliperHeight", value); } }
        public bool CvMetric { get { return GetBool("CvMetric"); } set { SetBool("CvMetric", value); } }

        // Evaluation features

        public bool CrDevDiagnosticMode1 { get { return GetBool("CrDevDiagnosticMode1", false); } set { SetBool("CrDevDiagnosticMode1", value); } }

        /// <summary>
        /// Default true, whereas the diagnostic mode flag just above defaults to false.
        /// </summary>
        public bool CvMeasureEDAAfterOnset { get { return GetBool("CvMeasureEDAAfterOnset", true); } set { SetBool("CvMeasureEDAAfterOnset", value); } }

        // Measurement settings

        public bool CvHideTimeSpan { get { return GetBool("CvHideTimeSpan", false); } set { SetBool("CvHideTimeSpan", value); } }
        public bool CvHideMeasurementUnits { get { return GetBool("CvHideMeasurementUnits", false); } set { SetBool("CvHideMeasurementUnits", value); } }

        // Show Channels
        public bool CvShowMeasurementsColumn { get { return GetBool("CvShowMeasurementsColumn", true); } set { SetBool("CvShowMeasurementsColumn", value); } }
        /// <summary>
        /// Cv display flags: the measurements and units columns, EDA, BP, Resp1 and Resp2 default
        /// to true, raw EDA to false explicitly, and the rest to false through GetBool's default.
        /// </summary>
        public bool CvShowUnitsColumn { get { return GetBool("CvShowUnitsColumn", true); } set { SetBool("CvShowUnitsColumn", value); } }
        public bool CvShowEDA { get { return GetBool("CvShowEDA", true); } set { SetBool("CvShowEDA", value); } }
        public bool CvShowRaw { get { return GetBool("CvShowRaw", false); } set { SetBool("CvShowRaw", value); } }
        public bool CvShowBP { get { return GetBool("CvShowBP", true); } set { SetBool("CvShowBP", value); } }
        public bool CvShowResp1 { get { return GetBool("CvShowResp1", true); } set { SetBool("CvShowResp1", value); } }
        public bool CvShowResp2 { get { return GetBool("CvShowResp2", true); } set { SetBool("CvShowResp2", value); } }
        public bool CvShowEarRaw { get { return GetBool("CvShowEarRaw"); } set { SetBool("CvShowEarRaw", value); } }
        public bool CvShowPGauge { get { return GetBool("CvShowPGauge"); } set { SetBool("CvShowPGauge", value); } }
        public bool CvShowCM { get { return GetBool("CvShowCM"); } set { SetBool("CvShowCM", value); } }
        public bool CvShowTemp { get { return GetBool("CvShowTemp"); } set { SetBool("CvShowTemp", value); } }
        public bool CvShowMMS1 { get { return GetBool("CvShowMMS1"); } set { SetBool("CvShowMMS1", value); } }
        public bool CvShowMMS2 { get { return GetBool("CvShowMMS2"); } set { SetBool("CvShowMMS2", value); } }
        public bool CvShowMMS3 { get { return GetBool("CvShowMMS3"); } set { SetBool("CvShowMMS3", value); } }
        public bool CvShowMMS4 { get { return GetBool("CvShowMMS4"); } set { SetBool("CvShowMMS4", value); } }
        public bool CvShowMMS5 { get { return GetBool("CvShowMMS5"); } set { SetBool("CvShowMMS5", value); } }
        public bool CvShowMMSCombined { get { return GetBool("CvShowMMSCombined"); } set { SetBool("CvShowMMSCombined", value); } }
        public bool CvShowAux1 { get { return GetBool("CvShowAux1"); } set { SetBool("CvShowAux1", value); } }
        public bool CvShowAux2 { get { return GetBool("CvShowAux2"); } set { SetBool("CvShowAux2", value); } }
        public bool CvShowO2 { get { return GetBool("CvShowO2"); } set { SetBool("CvShowO2", value); } }
        /// <summary>
        /// Show and Calculate flags for HRV, VMR, RE1 and RE2 are separate keys, each false while
        /// absent, so a trace can be calculated without being shown and the reverse.
        /// </summary>
        public bool CvShowHRV { get { return GetBool("CvShowHRV"); } set { SetBool("CvShowHRV", value); } }
        public bool CvCalculateHRV { get { return GetBool("CvCalculateHRV"); } set { SetBool("CvCalculateHRV", value); } }
        public bool CvShowVMR { get { return GetBool("CvShowVMR"); } set { SetBool("CvShowVMR", value); } }
        public bool CvCalculateVMR { get { return GetBool("CvCalculateVMR"); } set { SetBool("CvCalculateVMR", value); } }
        public bool CvShowRE1 { get { return GetBool("CvShowRE1"); } set { SetBool("CvShowRE1", value); } }
        public bool CvCalculateRE1 { get { return GetBool("CvCalculateRE1"); } set { SetBool("CvCalculateRE1", value); } }
        public bool CvShowRE2 { get { return GetBool("CvShowRE2"); } set { SetBool("CvShowRE2", value); } }
        public bool CvShowPupil { get { return GetBool("CvShowPupil"); } set { SetBool("CvShowPupil", value); } }
        public bool CvShowBlink { get { return GetBool("CvShowBlink"); } set { SetBool("CvShowBlink", value); } }
        public bool CvCalculateRE2 { get { return GetBool("CvCalculateRE2"); } set { SetBool("CvCalculateRE2", value); } }

        public bool CrShowPupil { get { return GetBool("CrShowPupil"); } set { SetBool("CrShowPupil", value); } }
        public bool CrShowBlink { get { return GetBool("CrShowBlink"); } set { SetBool("CrShowBlink", value); } }

        public bool CrCollectPupil { get { return GetBool("CrCollectPupil"); } set { SetBool("CrCollectPupil", value); } }
        public bool CrCollectBlink { get { return GetBool("CrCollectBlink"); } set { SetBool("CrCollectBlink", value); } }
        /// <summary>
        /// Gaze collection defaults to true, unlike pupil and blink collection just above.
        /// </summary>
        public bool CrCollectGaze { get { return GetBool("CrCollectGaze", true); } set { SetBool("CrCollectGaze", value); } }

        // Submit Score

        public bool CvEDASubmitScore { get { return GetBool("CvEDASubmitScore", true); } set { SetBool("CvEDASubmitScore", value); } }
        /// <summary>
        /// Submit flags default to true for EDA, raw EDA, BP, both respiration channels and raw
        /// ear, and to false for the rest.
        /// </summary>
        public bool CvEDARawSubmitScore { get { return GetBool("CvEDARawSubmitScore", true); } set { SetBool("CvEDARawSubmitScore", value); } }
        public bool CvBPSubmitScore { get { return GetBool("CvBPSubmitScore", true); } set { SetBool("CvBPSubmitScore", value); } }
        public bool CvResp1SubmitScore { get { return GetBool("CvResp1SubmitScore", true); } set { SetBool("CvResp1SubmitScore", value); } }
        public bool CvResp2SubmitScore { get { return GetBool("CvResp2SubmitScore", true); } set { SetBool("CvResp2SubmitScore", value); } }
        public bool CvEarRawSubmitScore { get { return GetBool("CvEarRawSubmitScore", true); } set { SetBool("CvEarRawSubmitScore", value); } }
        public bool CvPGaugeSubmitScore { get { return GetBool("CvPGaugeSubmitScore", false); } set { SetBool("CvPGaugeSubmitScore", value); } }
        public bool CvTemperatureSubmitScore { get { return GetBool("CvTemperatureSubmitScore", false); } set { SetBool("CvTemperatureSubmitScore", value); } }
        public bool CvCMSubmitScore { get { return GetBool("CvCMSubmitScore", false); } set { SetBool("CvCMSubmitScore", value); } }
        public bool CvAux1SubmitScore { get { return GetBool("CvAux1SubmitScore", false); } set { SetBool("CvAux1SubmitScore", value); } }
        public bool CvAux2SubmitScore { get { return GetBool("CvAux2SubmitScore", false); } set { SetBool("CvAux2SubmitScore", value); } }
        public bool CvO2SubmitScore { get { return GetBool("CvO2SubmitScore", false); } set { SetBool("CvO2SubmitScore", value); } }
        public bool CvMMS1SubmitScore { get { return GetBool("CvMMS1SubmitScore", false); } set { SetBool("CvMMS1SubmitScore", value); } }
        public bool CvMMS2SubmitScore { get { return GetBool("CvMMS2SubmitScore", false); } set { SetBool("CvMMS2SubmitScore", value); } }
        public bool CvMMS3SubmitScore { get { return GetBool("CvMMS3SubmitScore", false); } set { SetBool("CvMMS3SubmitScore", value); } }
        public bool CvMMS4SubmitScore { get { return GetBool("CvMMS4SubmitScore", false); } set { SetBool("CvMMS4SubmitScore", value); } }
        public bool CvMMS5SubmitScore { get { return GetBool("CvMMS5SubmitScore", false); } set { SetBool("CvMMS5SubmitScore", value); } }
        public bool CvMMSCombinedSubmitScore { get { return GetBool("CvMMSCombinedSubmitScore", false); } set { SetBool("CvMMSCombinedSubmitScore", value); } }
        public bool CvHRVSubmitScore { get { return GetBool("CvHRVSubmitScore"); } set { SetBool("CvHRVSubmitScore", value); } }
        public bool CvVMRSubmitScore { get { return GetBool("CvVMRSubmitScore"); } set { SetBool("CvVMRSubmitScore", value); } }
        public bool CvRE1SubmitScore { get { return GetBool("CvRE1SubmitScore"); } set { SetBool("CvRE1SubmitScore", value); } }
        public bool CvRE2SubmitScore { get { return GetBool("CvRE2SubmitScore"); } set { SetBool("CvRE2SubmitScore", value); } }
        public bool CvPupilSubmitScore { get { return GetBool("CvPupilSubmitScore"); } set { SetBool("CvPupilSubmitScore", value); } }

        // Measurements

        public string CvEDAMeasurement { get { return GetString("CvEDAMeasurement", "EDA Amplitude"); } set { SetString("CvEDAMeasurement", value); } }
        /// <summary>
        /// Measurement names are free-text strings with the default shown; "None" is itself a
        /// stored default for temperature, pupil and Aux2, distinct from an empty value.
        /// </summary>
        public string CvEDARawMeasurement { get { return GetString("CvEDARawMeasurement", "EDA Amplitude"); } set { SetString("CvEDARawMeasurement", value); } }
        public string CvBPMeasurement { get { return GetString("CvBPMeasurement", "Cardio (Diastolic) Amplitude"); } set { SetString("CvBPMeasurement", value); } }
        public string CvResp1Measurement { get { return GetString("CvResp1Measurement", "Line Length Excursion"); } set { SetString("CvResp1Measurement", value); } }
        public string CvResp2Measurement { get { return GetString("CvResp2Measurement", "Line Length Excursion"); } set { SetString("CvResp2Measurement", value); } }
        public string CvEarRawMeasurement { get { return GetString("CvEarRawMeasurement", "Vasomotor Response"); } set { SetString("CvEarRawMeasurement", value); } }
        public string CvPGaugeMeasurement { get { return GetString("CvPGaugeMeasurement", "Amplitude"); } set { SetString("CvPGaugeMeasurement", value); } }
        public string CvTemperatureMeasurement { get { return GetString("CvTemperatureMeasurement", "None"); } set { SetString("CvTemperatureMeasurement", value); } }
        public string CvCMMeasurement { get { return GetString("CvCMMeasurement", "Amplitude"); } set { SetString("CvCMMeasurement", value); } }
        public string CvPupilMeasurement { get { return GetString("CvPupilMeasurement", "None"); } set { SetString("CvPupilMeasurement", value); } }
        public string CvMMS1Measurement { get { return GetString("CvMMS1Measurement", "Amplitude"); } set { SetString("CvMMS1Measurement", value); } }
        public string CvMMS2Measurement { get { return GetString("CvMMS2Measurement", "Amplitude"); } set { SetString("CvMMS2Measurement", value); } }
        public string CvMMS3Measurement { get { return GetString("CvMMS3Measurement", "Amplitude"); } set { SetString("CvMMS3Measurement", value); } }
        public string CvMMS4Measurement { get { return GetString("CvMMS4Measurement", "Amplitude"); } set { SetString("CvMMS4Measurement", value); } }
        public string CvMMS5Measurement { get { return GetString("CvMMS5Measurement", "Amplitude"); } set { SetString("CvMMS5Measurement", value); } }
        public string CvMMSCombinedMeasurement { get { return GetString("CvMMSCombinedMeasurement", "Amplitude"); } set { SetString("CvMMSCombinedMeasurement", value); } }
        public string CvAux1Measurement { get { return GetString("CvAux1Measurement", "Amplitude"); } set { SetString("CvAux1Measurement", value); } }
        public string CvAux2Measurement { get { return GetString("CvAux2Measurement", "None"); } set { SetString("CvAux2Measurement", value); } }
        public string CvOxygenMeasurement { get { return GetString("CvOxygenMeasurement", "% Oxygen"); } set { SetString("CvOxygenMeasurement", value); } }

        // Measure Interval

        public int CvEDAInterval { get { return GetInteger("CvEDAInterval", 15); } set { SetInteger("CvEDAInterval", value); } }
        public int CvEDARawInterval { get { return GetInteger("CvEDARawInterval", 15); } set { SetInteger("CvEDARawInterval", value); } }
        public int CvBPInterval { get { return GetInteger("CvBPInterval", 15); } set { SetInteger("CvBPInterval", value); } }
        /// <summary>
        /// Interval defaults are 15 for EDA, raw EDA and BP, 17 for both respiration channels, and
        /// 10 for the rest. GetInterval reads these by channel name.
        /// </summary>
        public int CvResp1Interval { get { return GetInteger("CvResp1Interval", 17); } set { SetInteger("CvResp1Interval", value); } }
        public int CvResp2Interval { get { return GetInteger("CvResp2Interval", 17); } set { SetInteger("CvResp2Interval", value); } }
        public int CvEarRawInterval { get { return GetInteger("CvEarRawInterval", 10); } set { SetInteger("CvEarRawInterval", value); } }
        public int CvPGaugeInterval { get { return GetInteger("CvPGaugeInterval", 10); } set { SetInteger("CvPGaugeInterval", value); } }
        public int CvTemperatureInterval { get { return GetInteger("CvTemperatureInterval", 10); } set { SetInteger("CvTemperatureInterval", value); } }
        public int CvCMInterval { get { return GetInteger("CvCMInterval", 10); } set { SetInteger("CvCMInterval", value); } }
        public int CvPupilInterval { get { return GetInteger("CvPupilInterval", 10); } set { SetInteger("CvPupilInterval", value); } }
        public int CvMMS1Interval { get { return GetInteger("CvMMS1Interval", 10); } set { SetInteger("CvMMS1Interval", value); } }
        public int CvMMS2Interval { get { return GetInteger("CvMMS2Interval", 10); } set { SetInteger("CvMMS2Interval", value); } }
        public int CvMMS3Interval { get { return GetInteger("CvMMS3Interval", 10); } set { SetInteger("CvMMS3Interval", value); } }
        public int CvMMS4Interval { get { return GetInteger("CvMMS4Interval", 10); } set { SetInteger("CvMMS4Interval", value); } }
        public int CvMMS5Interval { get { return GetInteger("CvMMS5Interval", 10); } set { SetInteger("CvMMS5Interval", value); } }
        public int CvMMSCombinedInterval { get { return GetInteger("CvMMSCombinedInterval", 10); } set { SetInteger("CvMMSCombinedInterval", value); } }
        public int CvAux1Interval { get { return GetInteger("CvAux1Interval", 10); } set { SetInteger("CvAux1Interval", value); } }
        public int CvAux2Interval { get { return GetInteger("CvAux2Interval", 10); } set { SetInteger("CvAux2Interval", value); } }
        public int CvOxygenInterval { get { return GetInteger("CvOxygenInterval", 10); } set { SetInteger("CvOxygenInterval", value); } }

        // Fixed Interval Mode

        public bool CvEDAFixed { get { return GetBool("CvEDAFixed", false); } set { SetBool("CvEDAFixed", value); } }
        public bool CvEDARawFixed { get { return GetBool("CvEDARawFixed", false); } set { SetBool("CvEDARawFixed", value); } }
        public bool CvBPFixed { get { return GetBool("CvBPFixed", false); } set { SetBool("CvBPFixed", value); } }
        /// <summary>
        /// Only Resp1 and Resp2 default to fixed-interval mode; GetFixedIntervalMode reads these
        /// flags by channel name.
        /// </summary>
        public bool CvResp1Fixed { get { return GetBool("CvResp1Fixed", true); } set { SetBool("CvResp1Fixed", value); } }
        public bool CvResp2Fixed { get { return GetBool("CvResp2Fixed", true); } set { SetBool("CvResp2Fixed", value); } }
        public bool CvEarRawFixed { get { return GetBool("CvEarRawFixed", false); } set { SetBool("CvEarRawFixed", value); } }
        public bool CvPGaugeFixed { get { return GetBool("CvPGaugeFixed", false); } set { SetBool("CvPGaugeFixed", value); } }
        public bool CvTemperatureFixed { get { return GetBool("CvTemperatureFixed", false); } set { SetBool("CvTemperatureFixed", value); } }
        public bool CvCMFixed { get { return GetBool("CvCMFixed", false); } set { SetBool("CvCMFixed", value); } }
        public bool CvPupilFixed { get { return GetBool("CvPupilFixed", false); } set { SetBool("CvPupilFixed", value); } }
        public bool CvMMS1Fixed { get { return GetBool("CvMMS1Fixed", false); } set { SetBool("CvMMS1Fixed", value); } }
        public bool CvMMS2Fixed { get { return GetBool("CvMMS2Fixed", false); } set { SetBool("CvMMS2Fixed", value); } }
        public bool CvMMS3Fixed { get { return GetBool("CvMMS3Fixed", false); } set { SetBool("CvMMS3Fixed", value); } }
        public bool CvMMS4Fixed { get { return GetBool("CvMMS4Fixed", false); } set { SetBool("CvMMS4Fixed", value); } }
        public bool CvMMS5Fixed { get { return GetBool("CvMMS5Fixed", false); } set { SetBool("CvMMS5Fixed", value); } }
        public bool CvMMSCombinedFixed { get { return GetBool("CvMMSCombinedFixed", false); } set { SetBool("CvMMSCombinedFixed", value); } }
        public bool CvAux1Fixed { get { return GetBool("CvAux1Fixed", false); } set { SetBool("CvAux1Fixed", value); } }
        public bool CvAux2Fixed { get { return GetBool("CvAux2Fixed", false); } set { SetBool("CvAux2Fixed", value); } }
        public bool CvOxygenFixed { get { return GetBool("CvOxygenFixed", false); } set { SetBool("CvOxygenFixed", value); } }

        // EDA Gain Mirroring

        public bool CvEDAGainMirroring { get { return GetBool("CvEDAGainMirroring"); } set { SetBool("CvEDAGainMirroring", value); } }

        // 5 Sec window

        public bool CvFiveSecondResponseWindowMarkers { get { return GetBool("CvFiveSecondResponseWindowMarkers"); } set { SetBool("CvFiveSecondResponseWindowMarkers", value); } }
        /// <summary>
        /// FromStimulusEnd defaults to true and FromResponse to false. They are independent keys,
        /// so both can be stored as true; nothing here enforces a single choice.
        /// </summary>
        public bool CvFiveSecondMarkerOptionFromStimulusEnd { get { return GetBool("CvFiveSecondMarkerOptionFromStimulusEnd", true); } set { SetBool("CvFiveSecondMarkerOptionFromStimulusEnd", value); } }
        public bool CvFiveSecondMarkerOptionFromResponse { get { return GetBool("CvFiveSecondMarkerOptionFromResponse"); } set { SetBool("CvFiveSecondMarkerOptionFromResponse", value); } }

        // Chart settings

        public Color TraceColorEDA { get { return GetColor("TraceColorEDA", Color.Green); } set { SetColor("TraceColorEDA", value); } }
        /// <summary>
        /// Colours are stored as decimal "A,R,G,B", so Color.DarkGreen is written as "255,0,100,0".
        /// Reading builds the colour with Color.FromArgb, which is not a named colour: it compares
        /// unequal with == to Color.DarkGreen although ToArgb gives the same value. An absent key
        /// returns the named default itself.
        /// </summary>
        public Color TraceColorEDARaw { get { return GetColor("TraceColorEDARaw", Color.DarkGreen); } set { SetColor("TraceColorEDARaw", value); } }
        public Color TraceColorResp1 { get { return GetColor("TraceColorResp1", Color.Blue); } set { SetColor("TraceColorResp1", value); } }
        public Color TraceColorResp2 { get { return GetColor("TraceColorResp2", Color.Blue); } set { SetColor("TraceColorResp2", value); } }
        public Color TraceColorCardio { get { return GetColor("TraceColorCardio", Color.Red); } set { SetColor("TraceColorCardio", value); } }
        public Color TraceColorEarRaw { get { return GetColor("TraceColorEarRaw", Color.Red); } set { SetColor("TraceColorEarRaw", value); } }
        public Color TraceColorPGraph { get { return GetColor("TraceColorPGraph", Color.Black); } set { SetColor("TraceColorPGraph", value); } }
        public Color TraceColorCM { get { return GetColor("TraceColorCM", Color.Black); } set { SetColor("TraceColorCM", value); } }
        public Color TraceColorTemp { get { return GetColor("TraceColorTemp", Color.Black); } set { SetColor("TraceColorTemp", value); } }
        public Color TraceColorMMSInput1 { get { return GetColor("TraceColorMMSInput1", Color.Black); } set { SetColor("TraceColorMMSInput1", value); } }
        public Color TraceColorMMSInput2 { get { return GetColor("TraceColorMMSInput2", Color.Black); } set { SetColor("TraceColorMMSInput2", value); } }
        public Color TraceColorMMSInput3 { get { return GetColor("TraceColorMMSInput3", Color.Black); } set { SetColor("TraceColorMMSInput3", value); } }
        public Color TraceColorMMSInput4 { get { return GetColor("TraceColorMMSInput4", Color.Black); } set { SetColor("TraceColorMMSInput4", value); } }
        public Color TraceColorMMSInput5 { get { return GetColor("TraceColorMMSInput5", Color.Black); } set { SetColor("TraceColorMMSInput5", value); } }
        public Color TraceColorMMSCombined { get { return GetColor("TraceColorMMSCombined", Color.Black); } set { SetColor("TraceColorMMSCombined", value); } }
        public Color TraceColorAux1 { get { return GetColor("TraceColorAux1", Color.Black); } set { SetColor("TraceColorAux1", value); } }
        public Color TraceColorAux2 { get { return GetColor("TraceColorAux2", Color.Black); } set { SetColor("TraceColorAux2", value); } }
        public Color TraceColorO2 { get { return GetColor("TraceColorO2", Color.Blue); } set { SetColor("TraceColorO2", value); } }
        public Color TraceColorPupil { get { return GetColor("TraceColorPupil", Color.Firebrick); } set { SetColor("TraceColorPupil", value); } }
        public Color TraceColorBlink { get { return GetColor("TraceColorBlink", Color.Firebrick); } set { SetColor("TraceColorBlink", value); } }

        public Color TraceColorHRV { get { return GetColor("TraceColorHRV", Color.IndianRed); } set { SetColor("TraceColorHRV", value); } }
        public Color TraceColorVMR { get { return GetColor("TraceColorVMR", Color.Orange); } set { SetColor("TraceColorVMR", value); } }
        public Color TraceColorRE1 { get { return GetColor("TraceColorRE1", Color.Blue); } set { SetColor("TraceColorRE1", value); } }
        public Color TraceColorRE2 { get { return GetColor("TraceColorRE2", Color.Blue); } set { SetColor("TraceColorRE2", value); } }

        /// <summary>
        /// Thickness defaults are 2 for EDA, raw EDA, both respiration channels, Aux2, O2, pupil,
        /// blink, HRV, VMR, RE1 and RE2, and 1 for cardio, raw ear, PGraph, CM, temperature, the
        /// MMS inputs and Aux1.
        /// </summary>
        public int TraceThicknessEDA { get { return GetInteger("TraceThicknessEDA", 2); } set { SetInteger("TraceThicknessEDA", value); } }
        public int TraceThicknessEDARaw { get { return GetInteger("TraceThicknessEDARaw", 2); } set { SetInteger("TraceThicknessEDARaw", value); } }
        public int TraceThicknessResp1 { get { return GetInteger("TraceThicknessResp1", 2); } set { SetInteger("TraceThicknessResp1", value); } }
        public int TraceThicknessResp2 { get { return GetInteger("TraceThicknessResp2", 2); } set { SetInteger("TraceThicknessResp2", value); } }
        public int TraceThicknessCardio { get { return GetInteger("TraceThicknessCardio", 1); } set { SetInteger("TraceThicknessCardio", value); } }
        public int TraceThicknessEarRaw { get { return GetInteger("TraceThicknessEarRaw", 1); } set { SetInteger("TraceThicknessEarRaw", value); } }
        public int TraceThicknessPGraph { get { return GetInteger("TraceThicknessPGraph", 1); } set { SetInteger("TraceThicknessPGraph", value); } }
        public int TraceThicknessCM { get { return GetInteger("TraceThicknessCM", 1); } set { SetInteger("TraceThicknessCM", value); } }
        public int TraceThicknessTemp { get { return GetInteger("TraceThicknessTemp", 1); } set { SetInteger("TraceThicknessTemp", value); } }
        public int TraceThicknessMMSInput1 { get { return GetInteger("TraceThicknessMMSInput1", 1); } set { SetInteger("TraceThicknessMMSInput1", value); } }
        public int TraceThicknessMMSInput2 { get { return GetInteger("TraceThicknessMMSInput2", 1); } set { SetInteger("TraceThicknessMMSInput2", value); } }
        public int TraceThicknessMMSInput3 { get { return GetInteger("TraceThicknessMMSInput3", 1); } set { SetInteger("TraceThicknessMMSInput3", value); } }
        public int TraceThicknessMMSInput4 { get { return GetInteger("TraceThicknessMMSInput4", 1); } set { SetInteger("TraceThicknessMMSInput4", value); } }
        public int TraceThicknessMMSInput5 { get { return GetInteger("TraceThicknessMMSInput5", 1); } set { SetInteger("TraceThicknessMMSInput5", value); } }
        public int TraceThicknessMMSCombined { get { return GetInteger("TraceThicknessMMSCombined", 1); } set { SetInteger("TraceThicknessMMSCombined", value); } }
        public int TraceThicknessAux1 { get { return GetInteger("TraceThicknessAux1", 1); } set { SetInteger("TraceThicknessAux1", value); } }
        public int TraceThicknessAux2 { get { return GetInteger("TraceThicknessAux2", 2); } set { SetInteger("TraceThicknessAux2", value); } }
        public int TraceThicknessO2 { get { return GetInteger("TraceThicknessO2", 2); } set { SetInteger("TraceThicknessO2", value); } }
        public int TraceThicknessPupil { get { return GetInteger("TraceThicknessPupil", 2); } set { SetInteger("TraceThicknessPupil", value); } }
        public int TraceThicknessBlink { get { return GetInteger("TraceThicknessBlink", 2); } set { SetInteger("TraceThicknessBlink", value); } }
        public int TraceThicknessHRV { get { return GetInteger("TraceThicknessHRV", 2); } set { SetInteger("TraceThicknessHRV", value); } }
        public int TraceThicknessVMR { get { return GetInteger("TraceThicknessVMR", 2); } set { SetInteger("TraceThicknessVMR", value); } }
        public int TraceThicknessRE1 { get { return GetInteger("TraceThicknessRE1", 2); } set { SetInteger("TraceThicknessRE1", value); } }
        public int TraceThicknessRE2 { get { return GetInteger("TraceThicknessRE2", 2); } set { SetInteger("TraceThicknessRE2", value); } }

        /// <summary>
        /// The Cvo settings have Cpo printer counterparts further down whose defaults differ: grid
        /// spacing 0.5 and 0.25 against 1.0 and 1.0, marker intensity 90 against 255, and solid
        /// grid lines true against false. Their colour defaults match one for one.
        /// </summary>
        public int CvoQuestionLabelPosition { get { return GetInteger("CvoQuestionLabelPosition", 1); } set { SetInteger("CvoQuestionLabelPosition", value); } }
        public int CvoChartFontSize { get { return GetInteger("CvoChartFontSize", 1); } set { SetInteger("CvoChartFontSize", value); } }
        public Color CvoChartBackgroundColor { get { return GetColor("CvoChartBackgroundColor", Color.White); } set { SetColor("CvoChartBackgroundColor", value); } }
        public Color CvoXAxisLabelColor { get { return GetColor("CvoXAxisLabelColor", Color.Black); } set { SetColor("CvoXAxisLabelColor", value); } }
        public Color CvoXAxisGridColor { get { return GetColor("CvoXAxisGridColor", Color.Green); } set { SetColor("CvoXAxisGridColor", value); } }
        public Color CvoYAxisGridColor { get { return GetColor("CvoYAxisGridColor", Color.Green); } set { SetColor("CvoYAxisGridColor", value); } }
        public Color CvoExamDetailsColor { get { return GetColor("CvoExamDetailsColor", Color.Black); } set { SetColor("CvoExamDetailsColor", value); } }
        public Color CvoChartMarkerBackgroundColor { get { return GetColor("CvoChartMarkerBackgroundColor", Color.LightGray); } set { SetColor("CvoChartMarkerBackgroundColor", value); } }
        public Color CvoQuestionMarkerTextColor { get { return GetColor("CvoQuestionMarkerTextColor", Color.Black); } set { SetColor("CvoQuestionMarkerTextColor", value); } }
        public Color CvoAnnotationTextColor { get { return GetColor("CvoAnnotationTextColor", Color.Black); } set { SetColor("CvoAnnotationTextColor", value); } }
        public Color CvoYESNOResponseLineColor { get { return GetColor("CvoYESNOResponseLineColor", Color.DarkRed); } set { SetColor("CvoYESNOResponseLineColor", value); } }
        public Color CvoUserEventMarkerLineColor { get { return GetColor("CvoUserEventMarkerLineColor", Color.Black); } set { SetColor("CvoUserEventMarkerLineColor", value); } }
        public Color CvoPlaybackDataCursorColor { get { return GetColor("CvoPlaybackDataCursorColor", Color.Black); } set { SetColor("CvoPlaybackDataCursorColor", value); } }
        public Color CvoAnalysisDataCursorColor { get { return GetColor("CvoAnalysisDataCursorColor", Color.Black); } set { SetColor("CvoAnalysisDataCursorColor", value); } }
        public double CvoXGridSpacing { get { return GetDouble("CvoXGridSpacing", 0.5); } set { SetDouble("CvoXGridSpacing", value); } }
        public double CvoYGridSpacing { get { return GetDouble("CvoYGridSpacing", 0.25); } set { SetDouble("CvoYGridSpacing", value); } }

        public int CvoQuestionMarkerIntensity { get { return GetInteger("CvoQuestionMarkerIntensity", 90); } set { SetInteger("CvoQuestionMarkerIntensity", value); } }

        public bool CvoSolidGridLines { get { return GetBool("CvoSolidGridLines", true); } set { SetBool("CvoSolidGridLines", value); } }


        public bool CvoShowBiometrics { get { return GetBool("CvoShowBiometrics"); } set { SetBool("CvoShowBiometrics", value); } }
        public bool CvoRotateQuestionLabelsHorizontal { get { return GetBool("CvoRotateQuestionLabelsHorizontal"); } set { SetBool("CvoRotateQuestionLabelsHorizontal", value); } }
        public bool CvoSessionDetailsBeforeBeginChart { get { return GetBool("CvoSessionDetailsBeforeBeginChart"); } set { SetBool("CvoSessionDetailsBeforeBeginChart", value); } }
        public bool CvoThickLinesForYESNOResponses { get { return GetBool("CvoThickLinesForYESNOResponses"); } set { SetBool("CvoThickLinesForYESNOResponses", value); } }

        public Color CvoMovementArrowColor { get { return GetColor("CvoMovementArrowColor", Color.Black); } set { SetColor("CvoMovementArrowColor", value); } }

        // PreJump setup

        public Color CpoMovementArrowColor { get { return GetColor("CpoMovementArrowColor", Color.Black); } set { SetColor("CpoMovementArrowColor", value); } }

        // Printer settings

        public bool CpoChartPrintMonochrome { get { return GetBool("CpoChartPrintMonochrome"); } set { SetBool("CpoChartPrintMonochrome", value); } }
        public Color CpoChartBackgroundColor { get { return GetColor("CpoChartBackgroundColor", Color.White); } set { SetColor("CpoChartBackgroundColor", value); } }
        public Color CpoXAxisLabelColor { get { return GetColor("CpoXAxisLabelColor", Color.Black); } set { SetColor("CpoXAxisLabelColor", value); } }
        public Color CpoXAxisGridColor { get { return GetColor("CpoXAxisGridColor", Color.Green); } set { SetColor("CpoXAxisGridColor", value); } }
        public Color CpoYAxisGridColor { get { return GetColor("CpoYAxisGridColor", Color.Green); } set { SetColor("CpoYAxisGridColor", value); } }
        public Color CpoExamDetailsColor { get { return GetColor("CpoExamDetailsColor", Color.Black); } set { SetColor("CpoExamDetailsColor", value); } }
        public Color CpoChartMarkerBackgroundColor { get { return GetColor("CpoChartMarkerBackgroundColor", Color.LightGray); } set { SetColor("CpoChartMarkerBackgroundColor", value); } }
        public Color CpoQuestionMarkerTextColor { get { return GetColor("CpoQuestionMarkerTextColor", Color.Black); } set { SetColor("CpoQuestionMarkerTextColor", value); } }
        public Color CpoAnnotationTextColor { get { return GetColor("CpoAnnotationTextColor", Color.Black); } set { SetColor("CpoAnnotationTextColor", value); } }
        public Color CpoYESNOResponseLineColor { get { return GetColor("CpoYESNOResponseLineColor", Color.DarkRed); } set { SetColor("CpoYESNOResponseLineColor", value); } }
        public Color CpoUserEventMarkerLineColor { get { return GetColor("CpoUserEventMarkerLineColor", Color.Black); } set { SetColor("CpoUserEventMarkerLineColor", value); } }
        public Color CpoPlaybackDataCursorColor { get { return GetColor("CpoPlaybackDataCursorColor", Color.Black); } set { SetColor("CpoPlaybackDataCursorColor", value); } }
        public Color CpoAnalysisDataCursorColor { get { return GetColor("CpoAnalysisDataCursorColor", Color.Black); } set { SetColor("CpoAnalysisDataCursorColor", value); } }
        public double CpoXGridSpacing { get { return GetDouble("CpoXGridSpacing", 1.0); } set { SetDouble("CpoXGridSpacing", value); } }
        public double CpoYGridSpacing { get { return GetDouble("CpoYGridSpacing", 1.0); } set { SetDouble("CpoYGridSpacing", value); } }
        public int CpoQuestionMarkerIntensity { get { return GetInteger("CpoQuestionMarkerIntensity", 255); } set { SetInteger("CpoQuestionMarkerIntensity", value); } }
        public bool CpoSolidGridLines { get { return GetBool("CpoSolidGridLines", false); } set { SetBool("CpoSolidGridLines", value); } }
        /// <summary>
        /// Fonts are stored as "Name|Size|Style|" by SetFont and parsed back by GetFont. While the
        /// key is absent, each read constructs a new 12-point regular font as the default, so each
        /// call hands out its own Font object.
        /// </summary>
        public Font QuestionTabsAreaFont { get { return GetFont("QuestionTabsAreaFont", new Font("Microsoft Sans Serif", 12, FontStyle.Regular)); } set { SetFont("QuestionTabsAreaFont", value); } }

        /// <summary>
        /// Writes the whole store to SettingsFilePath, replacing the file, and reports whether the
        /// write succeeded. Under the named mutex and with the watcher muted, it serialises every
        /// entry to text, writes it in one call, then re-enables the watcher and releases the
        /// mutex. A write failure is shown to the user in a message box and turns the result false.
        /// SettingsFilePath must contain a backslash, since the directory part is cut at the last
        /// one.
        /// </summary>
        public bool Save()
        {
            CLocale original_locale = new CLocale();
            original_locale.SetPreferredCulture();      // Force use of decimal '.' notation

            bool success = true;
            // An empty path returns false here, before the mutex is taken or the watcher is
            // touched.
            if (SettingsFilePath.Length == 0)
            {
                return false;
            }
            string sDirPath = SettingsFilePath.Substring(0, SettingsFilePath.LastIndexOf('\\'));

            // Blocks with no timeout until this or any other process holding the same named mutex
            // releases it.
            Mut.WaitOne();

            // Temporarily disable the settings file watcher

            Watcher.EnableRaisingEvents = false;    // Stop watcher 

            // Serialize database content into a single string

            StringBuilder sOut = new StringBuilder();

            // Each entry becomes one line of the form Key="Value", ended by AppendLine's newline;
            // for example a stored "75" under CrBPLocation gives CrBPLocation="75". Laundered
            // values hold no quotes or line breaks, which is what lets Load split the file into
            // lines and strip quotes. Lines follow the dictionary's enumeration order.
            foreach (string Key in SettingsDatabase.Keys)
            {
                sOut.AppendLine(Key + "=\"" + SettingsDatabase[Key] + "\"");
            }
            // Exceptions from creating or writing the file are caught here so that the steps after
            // the block, re-enabling the watcher, releasing the mutex and restoring the culture,
            // still run on failure.
            try
            {
                // Overwrite existing settings file
                CTextFileWrite FileOut = new CTextFileWrite(SettingsFilePath, TEXTENCODING.UNI16_LE, false);
                FileOut.Write(sOut.ToString());
                FileOut.Close();
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message, "Settings Data File Write Error");    // Inform user that the disk is not functional
                success = false;
            }
            // Runs on both the success and failure paths of the write, so the watcher raises
            // events again once the write attempt is over.
            Watcher.EnableRaisingEvents = true;     // Re-enable watcher

            // Released on the thread that acquired it, as Mutex requires. The write and any error
            // message box lie between acquire and release, so other processes using this lock wait
            // until the box is dismissed.
            Mut.ReleaseMutex();

            original_locale.RestoreCurrentCulture();

            return success;
        }

        /// <summary>
        /// Reads the file at FilePath into the store, replacing all current values, and records the
        /// path for Save. The directory is created if needed and, on first use, the watcher is set
        /// up for it. The raw text is read under the named mutex and parsed afterwards. Returns
        /// false when reading throws, keeping the previous values; other failures, such as a path
        /// with no backslash for the directory cut, throw to the caller.
        /// </summary>
        public bool Load(string FilePath)
        {
            CLocale original_locale = new CLocale();
            original_locale.SetPreferredCulture();      // Force use of decimal '.' notation

            // Make sure directory exists

            string sDirPath = FilePath.Substring(0, FilePath.LastIndexOf('\\'));
            // FileSystemWatcher's constructor rejects a directory that does not exist, so the
            // directory is created first; CreateDirectory does nothing when it already exists.
            Directory.CreateDirectory(sDirPath);

            // Only the first Load after construction or Clear creates a watcher, so it keeps
            // observing that load's directory even when a later Load names a file elsewhere.
            if (Watcher == null)
            {
                Watcher = new FileSystemWatcher(sDirPath);
                Watcher.Changed += Watcher_Changed;
                // Stays off until parsing has finished at the end of Load, so no change
                // notification is delivered while the store is being rebuilt.
                Watcher.EnableRaisingEvents = false;    // Temporarily stop watcher
            }

            // Update settings file path 

            SettingsFilePath = FilePath;

            // Read entire text file and replace the current database content.

            string sIn = "";

            Mut.WaitOne();

            try
            {
                StringBuilder sb = new StringBuilder();

                CTextFileRead FileIn = new CTextFileRead(FilePath);
                // If the reader reports the file not open, nothing is appended and the empty text
                // still leads to the store being cleared, so every setting reads its default and
                // Load returns true.
                if (FileIn.IsOpen())
                {
                    while (!FileIn.Eof())
                    {
                        sb.AppendLine(FileIn.ReadLine());
                    }
                    FileIn.Close();
                }
                sIn = sb.ToString();

                // Cleared only after the whole file has been read, so an exception during reading
                // leaves the previous values in place.
                SettingsDatabase.Clear();
            }
            catch (Exception)
            {
                // On failure the mutex is released and the culture restored before returning
                // false. The watcher is left as it was, so one created by this call stays switched
                // off.
                Mut.ReleaseMutex();
                original_locale.RestoreCurrentCulture();
                return false;
            }

            Mut.ReleaseMutex();

            // Removing CR first lets one split on LF handle files with CR LF or bare LF line ends.
            sIn = sIn.Replace("\r", "");
            foreach (string Line in sIn.Split('\n')) // Split into individual lines
            {
                // Blank lines, including the empty piece after the final newline, are skipped.
                if (Line.Trim().Length == 0)
                {
                    continue;
                }

                // Split line into Key="Value"

                string[] LineElements = Line.Split('=');
                // The line is split on '='. Element 1 is the value, and Launder has escaped any
                // '=' inside values. All quote characters are removed from the value, and the key
                // is used untrimmed. For example, the line CrBPLocation="75" stores key
                // "CrBPLocation" with value "75". A line without '=' holds no setting and is
                // skipped.
                if (LineElements.Length > 1 && LineElements[0].Trim().Length > 0)
                {
                    LineElements[1] = LineElements[1].Replace("\"", "");
                    // The indexer overwrites, so when a key appears on several lines the last one
                    // wins. The value is kept in laundered form; getters such as GetString undo
                    // the escaping.
                    SettingsDatabase[LineElements[0]] = LineElements[1];
                }
            }

            // Re-enable watcher, and prepare for writing as needed when settings content is modified

            Watcher.EnableRaisingEvents = true;
            // The watcher is enabled only here, on the success path, after the store holds the new
            // values.
            original_locale.RestoreCurrentCulture();

            return true;
        }

        /// <summary>
        /// Handles Changed notifications for any file in the watched directory but acts only when
        /// the file name is exactly GlobalConfiguration.ini; the comparison is case-sensitive and
        /// does not look at SettingsFilePath. For that file it mutes the watcher, raises
        /// SettingsFileUpdated, and turns the watcher back on.
        /// </summary>
        private void Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            if (Watcher_Busy)
            {
                return;
            }
            Watcher_Busy = true;

            // Reload settings file if modified

            if (e.Name == "GlobalConfiguration.ini")
            {
                // Clear sets Watcher to null, so each use here is guarded instead of assuming the
                // watcher that delivered the notification is still assigned.
                if (Watcher != null)
                {
                    Watcher.EnableRaisingEvents = false;    // Stop watcher.  Critical!
                }
                // Copying the delegate to a local first means an unsubscription between the null
                // check and the call cannot leave a null delegate to invoke.
                var handler = this.SettingsFileUpdated;
                if(handler != null)
                {
                    // Handlers run synchronously here, so a handler that calls Load or Save does
                    // so while the watcher is off and Watcher_Busy is set.
                    handler.Invoke(this, EventArgs.Empty);
                }
                if (Watcher != null)
                {
                    Watcher.EnableRaisingEvents = true;    // Re-enable watcher
                }
            }

            Watcher_Busy = false;
        }

        /// <summary>
        /// Returns the stored text with escaping undone, or Default when the key is missing and the
        /// KeyNotFoundException is caught. A stored empty value returns empty, not Default. For
        /// example, a stored "a&amp;eq.b" comes back as "a=b".
        /// </summary>
        public string GetString(string Key, string Default = "")
        {
            try
            {
                string ret = SettingsDatabase[Key];
                ret = UnLaunder(ret);
                return ret;
            }
            catch (Exception)
            {
            }

            return Default;
        }

        /// <summary>
        /// Parses "A,R,G,B" decimal text; for example "255,0,128,0" gives alpha 255 and green 128.
        /// A missing key, too few parts, a non-integer part, or a part outside 0 to 255
        /// (Color.FromArgb throws) falls back to Default, which is Color.Empty when none is passed.
        /// </summary>
        public Color GetColor(string Key, Color Default = default(Color))
        {
            try
            {
                string[] sColor = SettingsDatabase[Key].Split(',');
                int A = Convert.ToInt32(sColor[0]);
                int R = Convert.ToInt32(sColor[1]);
                int G = Convert.ToInt32(sColor[2]);
                int B = Convert.ToInt32(sColor[3]);
                return Color.FromArgb(A, R, G, B);
            }
            catch (Exception)
            {
            }
            return Default;
        }

        /// <summary>
        /// Same parsing as GetColor but without a catch or default: a malformed value throws to the
        /// caller. Parts after the fourth are ignored. GetColorDictionary relies on it, which is
        /// why that method fails on a bad entry.
        /// </summary>
        public Color StringToColor(string s)
        {
            string[] sColor = s.Split(',');
            int A = Convert.ToInt32(sColor[0]);
            int R = Convert.ToInt32(sColor[1]);
            int G = Convert.ToInt32(sColor[2]);
            int B = Convert.ToInt32(sColor[3]);
            return Color.FromArgb(A, R, G, B);
        }

        /// <summary>
        /// Parses text written by SetFont, "Name|Size|Style|". A blank stored value gives Default,
        /// or a new 12-point Arial when Default is null; a missing key or any parse failure gives
        /// Default as passed, which can be null. For example "Arial|12|Bold, Italic|" yields a
        /// 12-point Arial that is bold and italic.
        /// </summary>
        public Font GetFont(string Key, Font Default = null)
        {
            try
            {
                string f = SettingsDatabase[Key];
                if (f.Trim().Length == 0)
                {
                    if (Default == null)
                    {
                        return new Font("Arial", 12.0F);
                    }
                    else
                    {
                        return Default;
                    }
                }
                string[] fspec = f.Split('|');
                FontStyle fStyle = FontStyle.Regular;

                // SetFont writes FontStyle.ToString(), a comma-separated list of flag names such
                // as "Bold, Underline", and each Contains test picks up one flag. "Regular"
                // matches none of them and leaves the style Regular.
                if (fspec[2].Contains("Bold"))
                {
                    fStyle |= FontStyle.Bold;
                }
                if (fspec[2].Contains("Italic"))
                {
                    fStyle |= FontStyle.Italic;
                }
                if (fspec[2].Contains("Strikeout"))
                {
                    fStyle |= FontStyle.Strikeout;
                }
                if (fspec[2].Contains("Underline"))
                {
                    fStyle |= FontStyle.Underline;
                }

                return new Font(fspec[0], (float)Convert.ToDouble(fspec[1]), fStyle);
            }
            catch (Exception)
            {
            }
            return Default;
        }

        /// <summary>
        /// Stored "1" reads true and any other stored text reads false; only a missing key, whose
        /// KeyNotFoundException is caught, returns Default. So a default of true applies only until
        /// the first SetBool.
        /// </summary>
        public bool GetBool(string Key, bool Default = false)
        {
            try
            {
                return SettingsDatabase[Key] == "1" ? true : false;
            }
            catch (Exception)
            {
            }
            return Default;
        }

        /// <summary>
        /// Parses under the preferred culture; the finally block restores the culture on every
        /// return path, the early 0.0 and the parsed value included. A missing key or unparsable
        /// text gives Default, while empty text gives 0.0. Example: a stored "" for CrAutoEDAValue
        /// reads as 0.0 rather than 30.0.
        /// </summary>
        public double GetDouble(string Key, double Default = 0.0)
        {
            CLocale original_locale = new CLocale();
            try
            {
                original_locale.SetPreferredCulture();      // Force use of decimal '.' notation

                string d = SettingsDatabase[Key];
                if (d.Length == 0)
                {
                    return 0.0;
                }
                double ret = Convert.ToDouble(d);
                return ret;
            }
            catch (Exception)
            {
            }
            finally
            {
                original_locale.RestoreCurrentCulture();
            }
            return Default;
        }

        /// <summary>
        /// A missing key or text that Convert.ToInt32 rejects gives Default; empty text gives 0.
        /// Example: "7.5" throws FormatException and "3000000000" throws OverflowException, both
        /// caught, so each returns Default. No culture is set here, unlike GetDouble.
        /// </summary>
        public int GetInteger(string Key, int Default = 0)
        {
            try
            {
                string i = SettingsDatabase[Key];
                if (i.Length == 0)
                {
                    return 0;
                }
                return Convert.ToInt32(i);
            }
            catch (Exception)
            {
            }
            return Default;
        }

        /// <summary>
        /// Reverses SetStringArray: unlaunders the block, then splits it into elements. It has no
        /// catch, so a missing key throws KeyNotFoundException to the caller; the Cgo properties
        /// check for the key before calling.
        /// </summary>
        public string[] GetStringArray(string Key)
        {
            CLocale original_locale = new CLocale();
            original_locale.SetPreferredCulture();      // Force use of decimal '.' notation

            string s = SettingsDatabase[Key];
            s = UnLaunder(s);
            // Only the LF is removed, so the CR of each "\r\n" written by SetStringArray is the one
            // character left to split on.
            s = s.Replace("\n", "");			// Remove Unix line-feed, leaving only carriage-return to denote new line
            original_locale.RestoreCurrentCulture();
            // Because SetStringArray ends every element with CR LF, the result has one more
            // element than was stored, and that last one is empty: a stored {"a", "b"} comes back
            // as {"a", "b", ""}, and a stored empty array as {""}.
            return s.Split('\r');
        }

        /// <summary>
        /// Rebuilds a map from alternating key and value elements. Trace: stored
        /// {"Type0","0","Type1","1"} reads back as {"Type0","0","Type1","1",""}; i visits 0 and 2
        /// to add both pairs, then 4, where the empty trailing element is skipped, so s[5] is never
        /// read. A later duplicate key overwrites an earlier one.
        /// </summary>
        public Dictionary<string, int> GetIntDictionary(string Key)
        {
            string[] s = GetStringArray(Key);
            Dictionary<string, int> ret = new Dictionary<string, int>();
            for (int i = 0; i < s.Length; i += 2)
            {
                if (s[i].Trim().Length > 0)
                {
                    // For blocks written by SetIntDictionary, every non-empty key has its value
                    // right after it, because the array holds whole pairs followed by the single
                    // empty element.
                    ret[s[i]] = Convert.ToInt32(s[i + 1]);
                }
            }
            return ret;
        }
        /// <summary>
        /// Same pairing as GetIntDictionary with the values kept as text; escaping was undone once
        /// for the whole block in GetStringArray.
        /// </summary>
        public Dictionary<string, string> GetStringDictionary(string Key)
        {
            string[] s = GetStringArray(Key);
            Dictionary<string, string> ret = new Dictionary<string, string>();
            for (int i = 0; i < s.Length; i += 2)
            {
                if (s[i].Trim().Length > 0)
                {
                    ret[s[i]] = s[i + 1];
                }
            }
            return ret;
        }
        /// <summary>
        /// Same pairing, with each value passed to StringToColor; a malformed colour throws out of
        /// this method.
        /// </summary>
        public Dictionary<string, Color> GetColorDictionary(string Key)
        {
            string[] s = GetStringArray(Key);
            Dictionary<string, Color> ret = new Dictionary<string, Color>();
            for (int i = 0; i < s.Length; i += 2)
            {
                if (s[i].Trim().Length > 0)
                {
                    ret[s[i]] = StringToColor(s[i + 1]);
                }
            }
            return ret;
        }

        /// <summary>
        /// Flattens the map into {key0, value0, key1, value1, ...}, an array twice the entry count,
        /// which GetColorDictionary pairs up again. For example Type0 mapped to Color.Red becomes
        /// "Type0", "255,255,0,0". Keys and values come from the same enumeration, so each value
        /// sits right after its key.
        /// </summary>
        public void SetColorDictionary(string Key, Dictionary<string, Color> Value)
        {
            // Create a data array to contain key,data pairs

            string[] s = new string[Value.Keys.Count * 2];
            int i = 0;
            foreach (string k in Value.Keys)
            {
                s[i++] = k;
                s[i++] = ColorToString(Value[k]);
            }

            SetStringArray(Key, s); // Transfer data as an array
        }

        /// <summary>
        /// Same layout with the values stored as given; SetStringArray launders the joined block,
        /// so values may contain '=' or quotes without breaking the file line.
        /// </summary>
        public void SetStringDictionary(string Key, Dictionary<string, string> Value)
        {
            // Create a data array to contain key,data pairs

            string[] s = new string[Value.Keys.Count * 2];
            int i = 0;
            foreach (string k in Value.Keys)
            {
                s[i++] = k;
                s[i++] = Value[k];
            }

            SetStringArray(Key, s); // Transfer data as an array
        }

        /// <summary>
        /// Same layout; each integer is written with ToString and read back by GetIntDictionary
        /// with Convert.ToInt32.
        /// </summary>
        public void SetIntDictionary(string Key, Dictionary<string, int> Value)
        {
            // Create a data array to contain key,data pairs

            string[] s = new string[Value.Keys.Count * 2];
            int i = 0;
            foreach (string k in Value.Keys)
            {
                s[i++] = k;
                int d = Value[k];
                s[i++] = d.ToString();
            }

            SetStringArray(Key, s); // Transfer data as an array
        }

        /// <summary>
        /// Appends CR LF after every element and launders the result into a single value. Trace:
        /// {"a", "b"} becomes "a\r\nb\r\n" and is stored as "a&amp;cr.&amp;lf.b&amp;cr.&amp;lf.",
        /// which fits on one file line. GetStringArray reverses this. A null array throws on
        /// Value.Length.
        /// </summary>
        public void SetStringArray(string Key, string[] Value)
        {
            CLocale original_locale = new CLocale();
            original_locale.SetPreferredCulture();      // Force use of decimal '.' notation

            StringBuilder d = new StringBuilder();
            for (int i = 0; i < Value.Length; i++)
            {
                d.Append(Value[i] + "\r\n");
            }
            string l = Launder(d.ToString());
            SettingsDatabase[Key] = l;
            original_locale.RestoreCurrentCulture();
        }

        public void SetString(string Key, string Value)
        {
            // Escaping here keeps the value from breaking the Key="Value" line format that Save
            // writes and Load parses; a null Value throws inside Launder.
            string l = Launder(Value);
            SettingsDatabase[Key] = l;
        }

        public void SetColor(string Key, Color Value)
        {
            // Written without laundering, since the text holds only digits and commas; for example
            // Color.Green is stored as "255,0,128,0".
            string d = Value.A.ToString() + "," + Value.R.ToString() + "," + Value.G.ToString() + "," + Value.B.ToString();
            SettingsDatabase[Key] = d;
        }

        /// <summary>
        /// Same format as SetColor; StringToColor parses it back.
        /// </summary>
        public string ColorToString(Color Value)
        {
            return Value.A.ToString() + "," + Value.R.ToString() + "," + Value.G.ToString() + "," + Value.B.ToString();
        }

        /// <summary>
        /// Writes "Name|Size|Style|" without laundering or the preferred culture; for example a
        /// 12-point regular Microsoft Sans Serif becomes "Microsoft Sans Serif|12|Regular|".
        /// GetFont reads the three pieces back and ignores the empty fourth.
        /// </summary>
        public void SetFont(string key, Font f)
        {
            StringBuilder s = new StringBuilder();
            s.Append(f.Name + "|");
            s.Append(f.Size.ToString() + "|");
            // FontStyle.ToString gives the flag names joined by ", ", for example "Bold, Italic",
            // which GetFont tests with Contains.
            s.Append(f.Style.ToString() + "|");
            SettingsDatabase[key] = s.ToString();
        }

        /// <summary>
        /// Stores "1" or "0", the two values GetBool distinguishes.
        /// </summary>
        public void SetBool(string Key, bool Value)
        {
            if (Value)
            {
                SettingsDatabase[Key] = "1";
            }
            else
            {
                SettingsDatabase[Key] = "0";
            }
        }

        /// <summary>
        /// Formats the value under the preferred culture so that GetDouble, which parses under the
        /// same culture, reads the same text back.
        /// </summary>
        public void SetDouble(string Key, double Value)
        {
            CLocale original_locale = new CLocale();
            original_locale.SetPreferredCulture();      // Force use of decimal '.' notation
            SettingsDatabase[Key] = Value.ToString();
            original_locale.RestoreCurrentCulture();
        }

        /// <summary>
        /// Stores the value's ToString text, which GetInteger parses back with Convert.ToInt32.
        /// </summary>
        public void SetInteger(string Key, int Value)
        {
            SettingsDatabase[Key] = Value.ToString();
        }

        /// <summary>
        /// Escapes the characters that would break a Key="Value" line: '&amp;' first, so the
        /// '&amp;' in each escape code is not escaped again, then '=', both quote kinds, CR and LF.
        /// Example: a="b" becomes a&amp;eq.&amp;dquot.b&amp;dquot. and a CR LF line break becomes
        /// &amp;cr.&amp;lf.
        /// </summary>
        private string Launder(string sIn)
        {
            return sIn.Replace("&", "&amp.")
                .Replace("=", "&eq.")
                .Replace("\"", "&dquot.")
                .Replace("'", "&squot.")
                .Replace("\r", "&cr.")
                .Replace("\n", "&lf.");
        }

        /// <summary>
        /// Undoes Launder in reverse order, turning "&amp;amp." back into '&amp;' last. That order
        /// matters: text "&amp;eq." typed by a user is laundered to "&amp;amp.eq.", which contains
        /// no "&amp;eq." to match, so it decodes back to "&amp;eq." rather than to '='.
        /// </summary>
        private string UnLaunder(string sIn)
        {
            return sIn.Replace("&lf.", "\n")
                .Replace("&cr.", "\r")
                .Replace("&squot.", "'")
                .Replace("&dquot.", "\"")
                .Replace("&eq.", "=")
                .Replace("&amp.", "&");
        }

        /// <summary>
        /// Maps a channel name, upper-cased so matching ignores case, to its fixed-interval flag.
        /// Names differ from the property names in places: "CARDIO" reads CvBPFixed, "PGRAPH"
        /// CvPGaugeFixed, "TEMP" CvTemperatureFixed. The two pseudo channels always count as fixed
        /// and any unknown name does not. A null Channel throws on ToUpper.
        /// </summary>
        public bool GetFixedIntervalMode(string Channel)
        {
            switch (Channel.ToUpper())
            {
                case "EDA":
                    return CvEDAFixed;
                case "EDA RAW":
                    return CvEDARawFixed;
                case "RESP1":
                    return CvResp1Fixed;
                case "RESP2":
                    return CvResp2Fixed;
                case "CARDIO":
                    return CvBPFixed;
                case "EAR RAW":
                    return CvEarRawFixed;
                case "PGRAPH":
                    return CvPGaugeFixed;
                case "CM":
                    return CvCMFixed;
                case "TEMP":
                    return CvTemperatureFixed;
                case "MMS IN 1":
                    return CvMMS1Fixed;
                case "MMS IN 2":
                    return CvMMS2Fixed;
                case "MMS IN 3":
                    return CvMMS3Fixed;
                case "MMS IN 4":
                    return CvMMS4Fixed;
                case "MMS IN 5":
                    return CvMMS5Fixed;
                case "MMS COMBINED":
                    return CvMMSCombinedFixed;
                case "AUX 1":
                    return CvAux1Fixed;
                case "AUX 2":
                    return CvAux2Fixed;
                case "O2":
                    return CvOxygenFixed;
                case "PSEUDOHRV":
                    return true;
                case "PSEUDOVMR":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Same name matching as GetFixedIntervalMode, returning the interval setting instead; the
        /// pseudo channels and any unknown name give 1. Example: "Resp1" with no stored value gives
        /// the default 17, and "eda" gives CvEDAInterval, which is 15 unless set.
        /// </summary>
        public int GetInterval(string Channel)
        {
            switch (Channel.ToUpper())
            {
                case "EDA":
                    return CvEDAInterval;
                case "EDA RAW":
                    return CvEDARawInterval;
                case "RESP1":
                    return CvResp1Interval;
                case "RESP2":
                    return CvResp2Interval;
                case "CARDIO":
                    return CvBPInterval;
                case "EAR RAW":
                    return CvEarRawInterval;
                case "PGRAPH":
                    return CvPGaugeInterval;
                case "CM":
                    return CvCMInterval;
                case "TEMP":
                    return CvTemperatureInterval;
                case "MMS IN 1":
                    return CvMMS1Interval;
                case "MMS IN 2":
                    return CvMMS2Interval;
                case "MMS IN 3":
                    return CvMMS3Interval;
                case "MMS IN 4":
                    return CvMMS4Interval;
                case "MMS IN 5":
                    return CvMMS5Interval;
                case "MMS COMBINED":
                    return CvMMSCombinedInterval;
                case "AUX 1":
                    return CvAux1Interval;
                case "AUX 2":
                    return CvAux2Interval;
                case "O2":
                    return CvOxygenInterval;
                case "PSEUDOHRV":
                    return 1;
                case "PSEUDOVMR":
                    return 1;
                default:
                    return 1;
            }
        }
    }
}
