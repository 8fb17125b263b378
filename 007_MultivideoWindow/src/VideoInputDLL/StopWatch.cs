namespace VideoInputDLL
{
    /// <summary>
    /// The elapsed-time counter of VideoInput: Peek gives the time since the last Reset in
    /// 100-nanosecond ticks (ElapsedTime divides it by 10000 for milliseconds).
    /// </summary>
    public class StopWatch
    {
        private System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();

        public void Reset()
        {
            watch.Restart();
        }

        public long Peek()
        {
            return watch.Elapsed.Ticks;
        }
    }
}
