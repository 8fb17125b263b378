// Stand-in for System.Speech.Synthesis (SpeechSynthesizer, InstalledVoice, VoiceInfo), which Mono
// does not have: the members 009 and 002 call. The voices and the speech are espeak-ng's when it is
// installed (`espeak-ng --voices`, `espeak-ng -v <voice>`); without it there are no voices and
// Speak says nothing.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;

namespace System.Speech.Synthesis
{
    public class VoiceInfo
    {
        internal string Language;
        public string Name { get; internal set; }
        public string Description { get { return Name + " - " + Language; } }
    }

    public class InstalledVoice
    {
        public VoiceInfo VoiceInfo { get; internal set; }
        public bool Enabled { get; set; } = true;
    }

    public sealed class SpeechSynthesizer : IDisposable
    {
        VoiceInfo voice;

        /// <summary>-10 (slowest) to 10 (fastest); 0 is espeak-ng's normal 175 words a minute.</summary>
        public int Rate { get; set; }

        /// <summary>espeak-ng speaks on the default audio device.</summary>
        public void SetOutputToDefaultAudioDevice() { }

        /// <summary>espeak-ng's voices: its VoiceName column (underscores as spaces) and language code.</summary>
        public ReadOnlyCollection<InstalledVoice> GetInstalledVoices()
        {
            var voices = new List<InstalledVoice>();
            string list = Run("--voices", null);
            foreach (string line in (list ?? "").Split('\n').Skip(1))
            {
                string[] f = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length >= 4)
                    voices.Add(new InstalledVoice { VoiceInfo = new VoiceInfo { Name = f[3].Replace('_', ' '), Language = f[1] } });
            }
            return voices.AsReadOnly();
        }

        public void SelectVoice(string name)
        {
            InstalledVoice v = GetInstalledVoices().FirstOrDefault(iv => iv.VoiceInfo.Name == name);
            if (v == null)
                throw new ArgumentException("Cannot set voice. No matching voice is installed or the voice was disabled.");
            voice = v.VoiceInfo;
        }

        /// <summary>Speaks the text and returns when it has been said.</summary>
        public void Speak(string textToSpeak)
        {
            int wordsPerMinute = (int)(175 * Math.Pow(3, Math.Max(-10, Math.Min(10, Rate)) / 10.0));
            Run((voice != null ? "-v " + voice.Language + " " : "") + "-s " + wordsPerMinute, textToSpeak);
        }

        public void Dispose() { }

        /// <summary>Runs espeak-ng with the text on its input; its output, or null when it is not installed.</summary>
        static string Run(string args, string input)
        {
            var psi = new ProcessStartInfo("espeak-ng", args)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            try
            {
                using (Process p = Process.Start(psi))
                {
                    p.ErrorDataReceived += delegate { };
                    p.BeginErrorReadLine();
                    p.StandardInput.Write(input ?? "");
                    p.StandardInput.Close();
                    string output = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    return output;
                }
            }
            catch (ComponentModel.Win32Exception)
            {
                return null;
            }
        }
    }
}
