namespace Common
{
    /// <summary>
    /// One sample handed from the acquisition or simulation thread to the plot timer.
    /// </summary>
    public class PlotDataPacket
    {
        public PlotDataPacketType PacketType;
        public double Time;
        public double Value;
    }
}
