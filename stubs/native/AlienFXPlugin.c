/* Stand-in for the AlienFXPlugin keyboard-lighting library (native, called through DllImport by
 * src/AlienFXManager.cs). There is no device: it keeps the zone masks staged and prints every
 * call on standard output. */
#include <stdio.h>

#define MAX_ZONES 16

static int s_zones[MAX_ZONES];
static int s_zoneCount;

int InitLightFX(void)
{
	s_zoneCount = 0;
	return 1;
}

/* Stages a colour for a zone mask (printed, as the real library would show it at the next UpdateLightFX). Returns 0
 * when the table of masks is full. */
int SetLightFX(int mask, int r, int g, int b, int a, int isPulsing)
{
	int i = 0;

	while (i < s_zoneCount && s_zones[i] != mask)
		i++;
	if (i == MAX_ZONES)
		return 0;
	if (i == s_zoneCount)
		s_zoneCount++;
	s_zones[i] = mask;
	printf("AlienFX: SetLightFX mask=%d rgba=%d,%d,%d,%d pulse=%d\n", mask, r, g, b, a, isPulsing != 0);
	fflush(stdout);
	return 1;
}

int UpdateLightFX(void)
{
	printf("AlienFX: UpdateLightFX\n");
	fflush(stdout);
	return 1;
}

int StopLightFX(void)
{
	s_zoneCount = 0;
	printf("AlienFX: StopLightFX\n");
	fflush(stdout);
	return 1;
}
