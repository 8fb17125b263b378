using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Common;

namespace UtilitiesLibrary
{
    /// <summary>
    /// The data folders of the suite and the question-type rules shared by its programs.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// The data root in the user's documents folder, holding Sessions\ and Configuration\.
        /// Both are created when missing; null when the root cannot be made. Paths are joined with
        /// backslashes, as every caller joins its own.
        /// </summary>
        public static string GetMyPolygraphProFolder()
        {
            try
            {
                string root = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\My PolygraphPro";
                Directory.CreateDirectory(root + "\\Sessions");
                Directory.CreateDirectory(root + "\\Configuration");
                return root;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static string GetMyPolygraphProConfigurationFolder()
        {
            string root = GetMyPolygraphProFolder();
            return root == null ? null : root + "\\Configuration";
        }

        /// <summary>
        /// The global settings file that SettingsData loads and saves.
        /// </summary>
        public static string GetMyPolygraphProConfigurationFile()
        {
            string folder = GetMyPolygraphProConfigurationFolder();
            return folder == null ? null : folder + "\\GlobalConfiguration.ini";
        }

        /// <summary>
        /// Maps a question label to SR, I, R, C, KEY, X, XX or O, by the event log's rules.
        /// </summary>
        public static string ClassifyQuestionType(string label)
        {
            return new CEventLog().ClassifyQuestionType(label);
        }

        /// <summary>
        /// Converts one word of a label to its short question type ("RELEVANT" gives "R"); a word
        /// that names no question type comes back unchanged.
        /// </summary>
        public static string ConvertQuestionType(string word)
        {
            string type = ClassifyQuestionType(word);
            return type == "O" ? word : type;
        }

        /// <summary>
        /// The colour-band position ("Type0".."Type11") of a classified question type: R is 0, C is
        /// 1, X is 7 and XX is 8; the other positions take the type the user named for them in
        /// CgoQTypeNameSelections. -1 stands for the default position.
        /// </summary>
        public static int MapQuestionTypeToPositionIndex(string questionType, SettingsData settings)
        {
            switch (questionType)
            {
                case "R": return 0;
                case "C": return 1;
                case "X": return 7;
                case "XX": return 8;
            }
            string[] names = settings.CgoQuestionTypes;
            foreach (KeyValuePair<string, int> selection in settings.CgoQTypeNameSelections)
            {
                if (selection.Value >= 0 && selection.Value < names.Length && names[selection.Value].Length > 0
                    && ClassifyQuestionType(names[selection.Value]) == questionType)
                    return int.Parse(selection.Key.Substring(4));
            }
            return -1;
        }

        /// <summary>
        /// The icon chosen for a position in CgoQTypeIconSelections; -1 takes TypeDefault's.
        /// </summary>
        public static int MapPositionIndexToIcon(int positionIndex, SettingsData settings)
        {
            return settings.CgoQTypeIconSelections[PositionKey(positionIndex)];
        }

        /// <summary>
        /// The colour band of a question label, from CgoQTypeColorSelections.
        /// </summary>
        public static Color GetQuestionColorBandColor(string label, SettingsData settings)
        {
            int position = MapQuestionTypeToPositionIndex(ClassifyQuestionType(label), settings);
            return settings.CgoQTypeColorSelections[PositionKey(position)];
        }

        private static string PositionKey(int positionIndex)
        {
            return positionIndex >= 0 && positionIndex <= 11 ? "Type" + positionIndex : "TypeDefault";
        }
    }
}
