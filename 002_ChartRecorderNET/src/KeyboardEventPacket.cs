/*
 * Bundles a keyboard hook event with the key it concerns, so both can be passed around as one
 * object, and the constructor only stores the two values.
 */
using System.Windows.Forms;
using Kennedy.ManagedHooks;

namespace ChartRecorderNET
{
    public class KeyboardEventPacket
    {
        public KeyboardEvents kEvent;
        public System.Windows.Forms.Keys key;
        public KeyboardEventPacket (Kennedy.ManagedHooks.KeyboardEvents Event, System.Windows.Forms.Keys Key)
        {
            this.kEvent = Event;
            this.key = Key;
        }
    }
}
