namespace Video_Annotation_Tool
{
    public partial class Form1
    {
        /// <summary>
        /// Carries out the command the controlling program left in the shared memory (REMOTE):
        /// 1 play, 2 pause, 4 seek to parameter seconds (the numbers this side sends as rcommand),
        /// 5 open FilePath and show, 6 close. status is 1 while it runs; command and status are
        /// cleared when done.
        /// </summary>
        unsafe void DoSubliminalCommands()
        {
            if (SharedMemory == null || bSubliminalBusy || SharedMemory->command == 0)
            {
                return;
            }
            bSubliminalBusy = true;
            SharedMemory->status = 1;
            switch (SharedMemory->command)
            {
                case 1:
                    VideoInput.RunMedia();
                    break;
                case 2:
                    VideoInput.PauseMedia();
                    break;
                case 4:
                    VideoInput.SeekMedia(SharedMemory->parameter);
                    break;
                case 5:
                    Show();
                    int n = 0;
                    while (n < 512 && SharedMemory->FilePath[n] != '\0') n++;
                    OpenMediaFile(new string(SharedMemory->FilePath, 0, n));
                    break;
                case 6:
                    SubliminalCloseCommand = true;
                    Close();
                    break;
            }
            SharedMemory->command = 0;
            SharedMemory->status = 0;
            bSubliminalBusy = false;
        }
    }
}
