/* Stand-in for the acquisition device library Datastream.dll (009 DatastreamDLL). It presents
   one attached Paragon that streams a packet every 12.5 ms in the layout 002 AcquireDataThread
   reads: eight 24-bit big-endian channels (Resp1, Resp2, BP, CM, raw GSR, PGauge, Aux1, Aux2),
   then Ear and O2 bytes, all plain synthetic waveforms. The Datapac (polygraph) and the MMS pad
   answer as not attached; no ADU device is present. Built as libDatastream.so. */
#include <math.h>
#include <stdint.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define PARAGON_SERIAL "PGN-000001"
#define PACKET_SECONDS 0.0125

static int paragon_started, last_read_error, last_open_error;
static double next_packet;
static long packet_number;
static const uint16_t paragon_serial_w[] = u"" PARAGON_SERIAL;

static double now(void)
{
    struct timespec t;
    clock_gettime(CLOCK_MONOTONIC, &t);
    return t.tv_sec + t.tv_nsec / 1e9;
}

static void put24(uint8_t *p, double value)
{
    int32_t v = (int32_t)value & 0xFFFFFF;
    p[0] = v >> 16; p[1] = v >> 8; p[2] = v;
}

int StartParagonDataStream(void)
{
    paragon_started = 1;
    last_open_error = 0;
    next_packet = now();
    return 1;
}
int StartPolygraphDataStream(void) { last_open_error = 2; return 0; }
int StartMMSDataStream(void) { last_open_error = 2; return 0; }

void StopParagonDataStream(void) { paragon_started = 0; }
void StopPolygraphDataStream(void) {}
void StopMMSDataStream(void) {}

/* Waits (up to timeout ms) for the next packet time, then fills the packet. */
int ReadParagonDataStream(uint8_t *buffer, int size, int timeout)
{
    if (!paragon_started) { last_read_error = 1; return 0; }
    double wait = next_packet - now();
    if (wait > timeout / 1000.0) { usleep(timeout * 1000); last_read_error = 997; return 0; }
    if (wait > 0) usleep((useconds_t)(wait * 1e6));
    next_packet += PACKET_SECONDS;
    double t = packet_number++ * PACKET_SECONDS;
    uint8_t packet[27] = {0};
    put24(packet + 0, 0x800000 + 0x200000 * sin(2 * M_PI * 0.25 * t));          /* Resp1, 15/min */
    put24(packet + 3, 0x800000 + 0x180000 * sin(2 * M_PI * 0.25 * t + 0.5));    /* Resp2 */
    double beat = fmod(t * 1.2, 1.0);                                            /* 72 beats/min */
    put24(packet + 6, 0x800000 + 0x100000 * (beat < 0.2 ? beat / 0.2 : (1 - beat) / 0.8));
    put24(packet + 9, 0x800000 + 0x10000 * sin(2 * M_PI * 0.1 * t));           /* CM */
    put24(packet + 12, 0x400000 + 0x40000 * sin(2 * M_PI * 0.02 * t));         /* raw GSR */
    put24(packet + 15, 0x800000 + 0x80000 * sin(2 * M_PI * 0.3 * t));           /* PGauge */
    put24(packet + 18, 0x800000 + 0x40000 * sin(2 * M_PI * 0.5 * t));           /* Aux1 */
    put24(packet + 21, 0x800000);                                                /* Aux2 */
    packet[24] = 128 + 60 * sin(2 * M_PI * 1.2 * t);                             /* Ear */
    packet[25] = 97;                                                             /* O2 */
    memcpy(buffer, packet, size < 27 ? size : 27);
    last_read_error = 0;
    return size < 27 ? size : 27;
}
int ReadPolygraphDataStream(uint8_t *buffer, int size, int timeout) { last_read_error = 1; return 0; }
int ReadMMSDataStream(uint8_t *buffer, int size, int timeout) { last_read_error = 1; return 0; }

int GetLastPolyReadError(void) { return last_read_error; }
int GetLastPolyOpenError(void) { return last_open_error; }

int WriteParagonDevice(const char *value) { return paragon_started; }
int WritePolygraphAduDevice(const char *value) { return 0; }
int WriteMMSAduDevice(const char *value) { return 0; }
void SetPolygraphGSR(int high) {}

int GetParagonSerialNumber(char *serial) { strcpy(serial, PARAGON_SERIAL); return 1; }
int GetPolygraphSerialNumber(char *serial) { serial[0] = 0; return 0; }
int GetMMSSerialNumber(char *serial) { serial[0] = 0; return 0; }
const uint16_t *GetParagonSerial(void) { return paragon_serial_w; }
const uint16_t *GetPolySerial(void) { return NULL; }
const uint16_t *GetMMSSerial(void) { return NULL; }

int IsParagonAttached(void) { return 1; }
int IsPolygraphAttached(void) { return 0; }
int IsMMSAttached(void) { return 0; }
int IsParagonStarted(void) { return paragon_started; }
int IsPolygraphStarted(void) { return 0; }
int IsMMSStarted(void) { return 0; }

/* Direct access: the Paragon is reached only through its stream, so no ADU device opens. */
int EnumerateLTDevices(void) { return 1; }
void *__OpenAduDevice(uint32_t timeout) { return NULL; }
void *__OpenAduDeviceByProductId(int product, uint32_t timeout) { return NULL; }
void *__OpenAduDeviceBySerialNumber(const char *serial, uint32_t timeout) { return NULL; }
int __ReadAduDevice(void *h, uint8_t *b, uint32_t n, uint32_t *read, uint32_t timeout) { *read = 0; return 0; }
int __WriteAduDevice(void *h, const char *b, uint32_t n, uint32_t *written, uint32_t timeout) { *written = 0; return 0; }
void __CloseAduDevice(void *h) {}
void *__OpenAdu232(uint32_t timeout) { return NULL; }
void *__OpenAdu232ByProductId(int product, uint32_t timeout) { return NULL; }
void *__OpenAdu232BySerialNumber(const char *serial, uint32_t timeout) { return NULL; }
int __ReadAdu232(void *h, uint8_t *b, uint32_t n, uint32_t *read, uint32_t timeout) { *read = 0; return 0; }
int __WriteAdu232(void *h, const char *b, uint32_t n, uint32_t *written, uint32_t timeout) { *written = 0; return 0; }
void __CloseAdu232(void *h) {}
void *__OpenAduStream(uint32_t timeout) { return NULL; }
void *__OpenAduStreamByProductId(int product, uint32_t timeout) { return NULL; }
void *__OpenAduStreamBySerialNumber(const char *serial, uint32_t timeout) { return NULL; }
int __ReadAduStream(void *h, uint8_t *b, uint32_t n, uint32_t *read, uint32_t timeout) { *read = 0; return 0; }
void __CloseAduStream(void *h) {}
