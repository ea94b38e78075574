/* Stand-in for Windows' rpcrt4.dll: UuidCreateSequential only, for GuidHelper.CreateSequentialGUID.
 * It makes time-based (version 1) UUIDs from the clock in 100 ns steps since 1582-10-15, a clock
 * sequence that goes up whenever the clock has not moved, and a random node with the multicast
 * bit set, since no network card address is read: RPC_S_UUID_LOCAL_ONLY, as Windows answers then. */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/time.h>
#include <time.h>

#define RPC_S_UUID_LOCAL_ONLY 1824
#define GREGORIAN_TO_UNIX_100NS 0x01B21DD213814000ULL

typedef struct {
    uint32_t data1;
    uint16_t data2;
    uint16_t data3;
    uint8_t data4[8];
} guid_t;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static uint64_t last_time;
static uint16_t clock_seq;
static uint8_t node[6];
static int started;

int UuidCreateSequential(guid_t *guid)
{
    struct timeval now;
    uint64_t time_100ns;

    gettimeofday(&now, NULL);
    time_100ns = (uint64_t)now.tv_sec * 10000000ULL + (uint64_t)now.tv_usec * 10ULL + GREGORIAN_TO_UNIX_100NS;

    pthread_mutex_lock(&lock);
    if (!started) {
        srand((unsigned)(now.tv_sec ^ now.tv_usec));
        for (int i = 0; i < 6; i++)
            node[i] = (uint8_t)rand();
        node[0] |= 0x01;
        clock_seq = (uint16_t)rand();
        started = 1;
    }
    if (time_100ns <= last_time)
        clock_seq++;
    last_time = time_100ns;

    guid->data1 = (uint32_t)(time_100ns & 0xFFFFFFFF);
    guid->data2 = (uint16_t)((time_100ns >> 32) & 0xFFFF);
    guid->data3 = (uint16_t)(((time_100ns >> 48) & 0x0FFF) | 0x1000);
    guid->data4[0] = (uint8_t)(((clock_seq >> 8) & 0x3F) | 0x80);
    guid->data4[1] = (uint8_t)(clock_seq & 0xFF);
    memcpy(guid->data4 + 2, node, 6);
    pthread_mutex_unlock(&lock);
    return RPC_S_UUID_LOCAL_ONLY;
}
