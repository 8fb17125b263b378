// Stand-in for the Polar spell checker library: the static PolarSpellChecker class with the members
// 012's TextBoxEditingControl calls. Dictionaries are plain word lists, one word a line; the custom
// dictionary takes the words the user adds. A linked RichTextBox gets its misspelt words underlined
// in red as its text changes, and (with the change popup on) a right click on one puts the
// suggestions (one edit away) and "Add to Dictionary" at the top of the control's context menu.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

public static class PolarSpellChecker
{
    class Speller
    {
        public HashSet<string> Words = new HashSet<string>(), Custom = new HashSet<string>();
        public string ActiveCustom;
        public bool IgnoreUpper, IgnoreNumbers, UnderlineTyped, AutoCorrect, ChangePopup, Marking;
        public RichTextBox Box;
    }

    static readonly List<Speller> spellers = new List<Speller>();
    static readonly Regex word = new Regex(@"[\p{L}\d]+('[\p{L}]+)*");
    const string menuTag = "PolarSpellChecker";

    static Speller Get(uint h) { return h > 0 && h <= spellers.Count ? spellers[(int)h - 1] : null; }

    static IEnumerable<string> ReadWords(string path)
    {
        return File.Exists(path) ? File.ReadAllLines(path).Select(w => w.Trim()).Where(w => w.Length > 0) : new string[0];
    }

    public static uint PSCreateSpellChecker() { spellers.Add(new Speller()); return (uint)spellers.Count; }
    public static void PSCreateCustomDictionary(uint h, string path) { if (Get(h) != null) File.WriteAllText(path, ""); }
    public static void PSOpenCustomDictionary(uint h, string path) { Get(h)?.Custom.UnionWith(ReadWords(path)); }
    public static void PSSetActiveCustomDictionaryPath(uint h, string path) { Speller s = Get(h); if (s != null) s.ActiveCustom = path; }
    public static void PSOpenDictionary(uint h, string path) { Get(h)?.Words.UnionWith(ReadWords(path)); }
    public static void PSSetIgnoreWordsInUppercase(uint h, bool b) { Speller s = Get(h); if (s != null) s.IgnoreUpper = b; }
    public static void PSSetIgnoreWordsWithNumbers(uint h, bool b) { Speller s = Get(h); if (s != null) s.IgnoreNumbers = b; }
    public static void PSSetUnderlineCurrentlyTypedWord(uint h, bool b) { Speller s = Get(h); if (s != null) s.UnderlineTyped = b; }
    public static void PSSetAutoCorrectTextAsYouType(uint h, bool b) { Speller s = Get(h); if (s != null) s.AutoCorrect = b; }
    public static void PSSetChangePopup(uint h, bool b) { Speller s = Get(h); if (s != null) s.ChangePopup = b; }

    /// <summary>Checks the RichTextBox behind the handle from now on (an unknown handle does nothing).</summary>
    public static void PSSetLinkedTextControlHandle(uint h, IntPtr hwnd)
    {
        Speller s = Get(h);
        RichTextBox box = Control.FromHandle(hwnd) as RichTextBox;
        if (s == null || box == null || s.Box == box) return;
        s.Box = box;
        box.TextChanged += (o, e) => { if (s.Box == box) Mark(s); };
        box.MouseDown += (o, e) => { if (s.Box == box && e.Button == MouseButtons.Right && s.ChangePopup) Popup(s, box.GetCharIndexFromPosition(e.Location)); };
        Mark(s);
    }

    static bool Known(Speller s, string w)
    {
        return s.Words.Contains(w) || s.Words.Contains(w.ToLowerInvariant()) || s.Custom.Contains(w);
    }

    static IEnumerable<Match> Misspelt(Speller s)
    {
        if (s.Words.Count == 0) yield break;
        foreach (Match m in word.Matches(s.Box.Text))
        {
            if (s.IgnoreNumbers && m.Value.Any(char.IsDigit)) continue;
            if (s.IgnoreUpper && m.Value.Length > 1 && m.Value == m.Value.ToUpperInvariant()) continue;
            if (!s.UnderlineTyped && s.Box.Focused && m.Index + m.Length == s.Box.SelectionStart) continue;
            if (!Known(s, m.Value)) yield return m;
        }
    }

    static void Mark(Speller s)
    {
        if (s.Marking) return;
        RichTextBox box = s.Box;
        s.Marking = true;
        int start = box.SelectionStart, length = box.SelectionLength;
        box.SelectAll();
        box.SelectionFont = box.Font;
        box.SelectionColor = box.ForeColor;
        foreach (Match m in Misspelt(s).ToList())
        {
            box.Select(m.Index, m.Length);
            box.SelectionFont = new Font(box.Font, box.Font.Style | FontStyle.Underline);
            box.SelectionColor = Color.Red;
        }
        box.Select(start, length);
        s.Marking = false;
    }

    static void Popup(Speller s, int at)
    {
        Match m = Misspelt(s).FirstOrDefault(x => x.Index <= at && at <= x.Index + x.Length);
        if (m == null) return;
        if (s.Box.ContextMenu == null) s.Box.ContextMenu = new ContextMenu();
        Menu.MenuItemCollection items = s.Box.ContextMenu.MenuItems;
        foreach (MenuItem old in items.Cast<MenuItem>().Where(i => (string)i.Tag == menuTag).ToList()) items.Remove(old);
        var added = Suggest(s, m.Value).Select(w => new MenuItem(w, (o, e) => { s.Box.Select(m.Index, m.Length); s.Box.SelectedText = w; })).ToList();
        added.Add(new MenuItem("Add to Dictionary", (o, e) =>
        {
            s.Custom.Add(m.Value);
            if (s.ActiveCustom != null) File.AppendAllText(s.ActiveCustom, m.Value + Environment.NewLine);
            Mark(s);
        }));
        added.Add(new MenuItem("-"));
        for (int i = 0; i < added.Count; i++) { added[i].Tag = menuTag; items.Add(i, added[i]); }
    }

    /// <summary>Known words one deletion, transposition, change or insertion away, in the word's case.</summary>
    static IEnumerable<string> Suggest(Speller s, string w)
    {
        string l = w.ToLowerInvariant(), abc = "abcdefghijklmnopqrstuvwxyz'";
        var edits = new List<string>();
        for (int i = 0; i <= l.Length; i++)
        {
            if (i < l.Length) edits.Add(l.Remove(i, 1));
            if (i < l.Length - 1) edits.Add(l.Substring(0, i) + l[i + 1] + l[i] + l.Substring(i + 2));
            foreach (char c in abc)
            {
                if (i < l.Length) edits.Add(l.Substring(0, i) + c + l.Substring(i + 1));
                edits.Add(l.Insert(i, c.ToString()));
            }
        }
        return edits.Distinct().Where(e => e != l && Known(s, e)).Take(8)
            .Select(e => char.IsUpper(w[0]) ? char.ToUpperInvariant(e[0]) + e.Substring(1) : e);
    }
}
