/* Stands in for the user32.dll display-mode calls (Utils/ResolutionCtrlCls.cs User_32): one
   display whose mode is kept here; a change is accepted and remembered, nothing is switched. */
#include <string.h>

struct devmode1 {
	char dmDeviceName[32];
	short dmSpecVersion, dmDriverVersion, dmSize, dmDriverExtra;
	int dmFields;
	short dmPrinter[13];
	char dmFormName[32];
	short dmLogPixels, dmBitsPerPel;
	int dmPelsWidth, dmPelsHeight, dmDisplayFlags, dmDisplayFrequency;
};

static int width = 1024, height = 768;

int EnumDisplaySettings(const char *name, int mode, struct devmode1 *dm)
{
	dm->dmBitsPerPel = 32;
	dm->dmPelsWidth = width;
	dm->dmPelsHeight = height;
	dm->dmDisplayFrequency = 60;
	return 1;
}

int ChangeDisplaySettings(struct devmode1 *dm, int flags)
{
	if (dm->dmPelsWidth <= 0 || dm->dmPelsHeight <= 0) return -1;
	if (flags & 2) return 0;
	width = dm->dmPelsWidth;
	height = dm->dmPelsHeight;
	return 0;
}
