using System;
using System.Drawing;

namespace MultivideoWindow
{
   public partial class Form1
   {
      /// <summary>
      /// Polls the shared memory ChartRecorder writes into: an annotation waiting there (text and
      /// band colour, annotationReady set) is taken for the video and the slot freed; while
      /// recording, the recording time goes back as video1Seconds.
      /// </summary>
      private unsafe void timerSubliminal_Tick(object sender, EventArgs e)
      {
         if (SharedVariable->annotationReady)
         {
            char* text = SharedVariable->currentAnnotation;
            int n = 0;
            while (n < 512 && text[n] != '\0') n++;
            Annotation = new string(text, 0, n);
            AnnotationBackColor = Color.FromArgb(SharedVariable->Red[0] & 0xFF, SharedVariable->Green[0] & 0xFF, SharedVariable->Blue[0] & 0xFF);
            AnnotationColor = InvertGrayColor(AnnotationBackColor);
            SharedVariable->annotationReady = false;
         }
         if (_operationMode == OperationMode.Capture || _operationMode == OperationMode.AudioCapture)
         {
            SharedVariable->video1Seconds = videoInput.ElapsedTime / 1000.0;
         }
      }

      /// <summary>
      /// Publishes the file being recorded ("" when none) as video1FilePath, zero-terminated.
      /// </summary>
      unsafe void SetSharedMemoryFilePath(string path)
      {
         char* p = SharedVariable->video1FilePath;
         int n = Math.Min(path.Length, 511);
         for (int i = 0; i < n; i++) p[i] = path[i];
         p[n] = '\0';
      }
   }
}
