/* Replaces the vendor TTS library acattsandroidlibrary that AcapelaAndroid.cs calls: it hands the text on to espeak-ng. */
/* espeak-ng synthesises at 22050 Hz, the rate of the voice the game ships (hqm-ref-USEnglish-Ella-22khz); samples go out unresampled as 16-bit mono PCM. */
#include <espeak-ng/speak_lib.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef void (*SoundCallback)(void);

static char *mVoicesPath;
static char *mText;
static short *mSamples;
static int mSampleCount, mSampleCapacity, mSamplePos;
static unsigned char *mSoundBuffer;
static int mSoundBufferSize;
static SoundCallback mCallback;
static int mWriteLen, mVoicesLoaded, mSpeaking;

/* The game passes char[] with its length and no terminator. */
static char *CopyText(char *old, const char *text, int length)
{
	char *copy = realloc(old, length + 1);
	if (length > 0)
	{
		memcpy(copy, text, length);
	}
	copy[length] = 0;
	return copy;
}

/* espeak-ng hands the synthesised audio over in chunks while espeak_Synth runs. */
static int OnSynth(short *wav, int count, espeak_EVENT *events)
{
	if (wav == NULL || count <= 0)
	{
		return 0;
	}
	if (mSampleCount + count > mSampleCapacity)
	{
		mSampleCapacity = (mSampleCount + count) * 2;
		mSamples = realloc(mSamples, mSampleCapacity * sizeof(short));
	}
	memcpy(mSamples + mSampleCount, wav, count * sizeof(short));
	mSampleCount += count;
	return 0;
}

void SetVoicesPath(const char *text, int length)
{
	mVoicesPath = CopyText(mVoicesPath, text, length);
}

/* Loads the voice only when the voice folder exists; otherwise iVoicesLoaded stays 0, which the game treats as failure. */
void LoadVoices(void)
{
	struct stat st;
	if (mVoicesLoaded || mVoicesPath == NULL || stat(mVoicesPath, &st) != 0 || !S_ISDIR(st.st_mode))
	{
		return;
	}
	if (espeak_Initialize(AUDIO_OUTPUT_SYNCHRONOUS, 0, NULL, 0) <= 0)
	{
		return;
	}
	espeak_SetSynthCallback(OnSynth);
	mVoicesLoaded = espeak_SetVoiceByName("en") == EE_OK;
}

int iVoicesLoaded(void)
{
	return mVoicesLoaded;
}

void SetTextFromUnity(const char *text, int length)
{
	mText = CopyText(mText, text, length);
}

void SetSoundBuffer(unsigned char *soundBuffer, int soundBufferSize)
{
	mSoundBuffer = soundBuffer;
	mSoundBufferSize = soundBufferSize;
}

void SetSoundCallback(SoundCallback callback)
{
	mCallback = callback;
}

/* Counted in 16-bit samples. */
int GetBufferWriteLen(void)
{
	return mWriteLen;
}

int cStop(void)
{
	mSampleCount = 0;
	mSamplePos = 0;
	mSpeaking = 0;
	return 0;
}

/* Synthesises the whole text at once; cSpeakIterate then hands it out a buffer at a time. */
int cSpeakBegin(void)
{
	cStop();
	if (!mVoicesLoaded || mText == NULL)
	{
		return -1;
	}
	if (mText[0] != 0 && espeak_Synth(mText, strlen(mText) + 1, 0, POS_CHARACTER, 0, espeakCHARS_AUTO, NULL, NULL) != EE_OK)
	{
		return -1;
	}
	mSpeaking = mSampleCount > 0;
	return 0;
}

/* Copies the next samples (little-endian 16-bit, as the game reads them) into the game's buffer and calls the callback, with 0 samples once the speech has run out. */
int cSpeakIterate(void)
{
	int count = mSampleCount - mSamplePos;
	if (mSoundBuffer == NULL)
	{
		count = 0;
	}
	if (count > mSoundBufferSize / 2)
	{
		count = mSoundBufferSize / 2;
	}
	if (count > 0)
	{
		memcpy(mSoundBuffer, mSamples + mSamplePos, count * sizeof(short));
	}
	mSamplePos += count;
	mWriteLen = count;
	if (mSamplePos >= mSampleCount)
	{
		mSpeaking = 0;
	}
	if (mCallback != NULL)
	{
		mCallback();
	}
	return count;
}

int iIsSpeaking(void)
{
	return mSpeaking;
}

int cShutdown(void)
{
	cStop();
	if (mVoicesLoaded)
	{
		espeak_Terminate();
		mVoicesLoaded = 0;
	}
	return 0;
}

/* Prepares a fixed test sentence; cSpeakIterate hands it out. */
void TestRun(void)
{
	SetTextFromUnity("This is a test.", 15);
	cSpeakBegin();
}
