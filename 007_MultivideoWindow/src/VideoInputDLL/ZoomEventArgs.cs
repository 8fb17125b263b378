/*
 * Carries the toggled zoom state that VideoControl passes to ZoomEvent handlers.
 */
using System;




namespace VideoInputDLL
{
    public class ZoomEventArgs : EventArgs
    {
        /// <summary>
        /// VideoControl reuses one instance and overwrites this before each raise.
        /// </summary>
        public bool ZoomMode;

        public ZoomEventArgs()
        {
            
        }
    }
}
