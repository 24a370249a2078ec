/* Stand-in for the oscilloscope's native driver, libunitydll_ocsiloscope.so. It replays the text
 * file named by the environment variable OSCILLOSCOPE_SIGNAL, looping: one sample time a line,
 * "ch1 ch2" as ADC codes 0..255, at 10,000 samples a second per channel. The device is plugged
 * in after Connect while that file exists; renaming the file unplugs it. */
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

#define RATE 10000

static int connected = 0;
static int channel2 = 0;
static long position = 0;

int Connect(void)
{
    connected = 1;
    return 1;
}

int isConnected(void)
{
    const char *path = getenv("OSCILLOSCOPE_SIGNAL");
    return connected && path != NULL && access(path, R_OK) == 0;
}

int setChannel2Enable(int enable)
{
    channel2 = enable;
    return 1;
}

int getEnabledChanelNumber(void)
{
    return channel2 ? 2 : 1;
}

int getRequiredBytes(double ms)
{
    return (int)(ms * RATE / 1000) * getEnabledChanelNumber();
}

double getIndexToTime(int index)
{
    return index * 1000.0 / RATE;
}

/* Takes the time the samples span; fills length bytes, interleaved ch1, ch2 when both are on. */
int ReadData(unsigned char *data, int length)
{
    int channels = getEnabledChanelNumber();
    int samples = length / channels;
    int count = 0, capacity = 0, ch1, ch2, i, c;
    unsigned char *codes = NULL;
    FILE *file;

    usleep((useconds_t)((long long)samples * 1000000 / RATE));
    if (!isConnected() || (file = fopen(getenv("OSCILLOSCOPE_SIGNAL"), "r")) == NULL)
        return 0;
    while (fscanf(file, "%d %d", &ch1, &ch2) == 2) {
        if (count == capacity) {
            capacity = capacity ? capacity * 2 : 256;
            codes = realloc(codes, capacity * 2);
        }
        codes[count * 2] = (unsigned char)ch1;
        codes[count * 2 + 1] = (unsigned char)ch2;
        count++;
    }
    fclose(file);
    if (count == 0)
        return 0;
    for (i = 0; i < samples; i++)
        for (c = 0; c < channels; c++)
            data[i * channels + c] = codes[((position + i) % count) * 2 + c];
    position = (position + samples) % count;
    free(codes);
    return 1;
}
