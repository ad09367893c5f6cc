/* Stand-in for the native NMEA module nmea.dll. */
#include <ctype.h>
#include <stdlib.h>

static int _Started;
static void (*_DataCallback)(void *data, int length);
static unsigned char _Sentence[83];
static int _Length = -1; /* -1 outside a sentence */

int Start(void)
{
	return _Started ? 0 : (_Started = 1);
}

void Stop(void)
{
	_Started = 0;
	_Length = -1;
}

void RegisterDataCallback(void (*dataCallback)(void *data, int length))
{
	_DataCallback = dataCallback;
}

void DataIn(const unsigned char *data, int length)
{
	int i, j, sum;

	for (i = 0; _Started && i < length; i++)
	{
		if (data[i] == '$' || data[i] == '!')
			_Length = 0;
		else if (data[i] == '\r' || data[i] == '\n')
		{
			/* hh in $...*hh: the XOR of the characters between $ and * */
			if (_Length >= 4 && _Sentence[_Length - 3] == '*' && isxdigit(_Sentence[_Length - 2]) && isxdigit(_Sentence[_Length - 1]))
			{
				for (sum = 0, j = 1; j < _Length - 3; j++)
					sum ^= _Sentence[j];
				_Sentence[_Length] = 0;
				if (strtol((char *)_Sentence + _Length - 2, NULL, 16) == sum && _DataCallback)
					_DataCallback(_Sentence, _Length);
			}
			_Length = -1;
		}
		if (_Length == 82)
			_Length = -1; /* longer than NMEA's 82 characters */
		else if (_Length >= 0)
			_Sentence[_Length++] = data[i];
	}
}
