/*
 * Serializable data holders that pair one media file path with a list of timestamped, named text
 * entries; the constructors set every string to empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace MultivideoWindow
{
    [Serializable]
    public class AnnotationWorkspace
    {
        public string MediaFile { get; set; }
        public List<AnnotationEntry> Annotations;
        public AnnotationWorkspace()
        {
            MediaFile = "";
            Annotations = new List<AnnotationEntry>();
        }
    }

    [Serializable]
    public class AnnotationEntry
    {
        public long TimeStamp { get; set; }
        public string Name { get; set; }
        public string Text { get; set; }

        public AnnotationEntry()
        {
            // TimeStamp starts at -1 rather than 0, while both strings start empty.
            TimeStamp = -1;
            Name = "";
            Text = "";
        }
    }
}
