namespace Session_Details_Designer
{
    /// <summary>
    /// One question of an exam file, as ExamFileData reads it.
    /// </summary>
    public class Question
    {
        public string Type;
        public string Text;
        public string MediaPath;
        public string MediaName;
        public string Response;
        public bool SpaceBar;
        public int Length;
        public bool ShowQText;
        public bool ShowMedia;
        public string ID;
    }
}
