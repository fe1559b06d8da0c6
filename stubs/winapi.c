/*
 * Stand-in for the Windows DLLs that Furnace Fun calls (winmm, kernel32, user32),
 * so that it runs under Mono. stubs/App.config maps the DLL names to this library.
 * No sound is played: mciSendString only prints the MCI command it is given.
 */
#include <stdio.h>
#include <string.h>

int mciSendString(const char *command, char *buffer, int bufferSize, void *hwndCallback)
{
	fprintf(stderr, "mciSendString: %s\n", command);
	return 0;
}

/* the ANSI name that Windows exports, which EternalBackgroundThread names */
int mciSendStringA(const char *command, char *buffer, int bufferSize, void *hwndCallback)
{
	return mciSendString(command, buffer, bufferSize, hwndCallback);
}

/* Linux has no short names: the path is copied as it is */
int GetShortPathName(const char *path, char *shortPath, int shortPathLength)
{
	int length = strlen(path);
	if (length >= shortPathLength)
		return length + 1;
	strcpy(shortPath, path);
	return length;
}

void *SendMessage(void *hWnd, int msg, void *wParam, void *lParam)
{
	return 0;
}
