/*
 * Names the kinds of plotted data packet, with None first, so None is the enum's default value.
 */
namespace Common
{
    public enum PlotDataPacketType { None, EDA, EDA_RAW, BP, RESP1, BASE, BASEOFFSET, RESP2, PLE, EAR, PGRAPH, TEMP, CM, B2BCardio, B2BEARCLIP, MMS1, MMS2,
                                    MMS3, MMS4, MMS5, MMSCOMBINED, AUX1, AUX2,O2,KOHMSMETER,BPMETER,BPMMETER,TEMPMETER,O2METER,PUPIL,BLINK,GAZEX,GAZEY }
}
