/* Stand-in for the SteamWrapperPlugin Steam launcher plug-in (native, called through DllImport by
 * src/MySteamPlugin.cs). Steam is on unless the environment variable STEAM_STUB is "off"; the
 * store language comes from STEAM_STUB_LANGUAGE (default "english"). Strings are returned in
 * malloc'd memory, which .NET frees after marshalling. */
#include <stdlib.h>
#include <string.h>
#include <strings.h>

/* MySteamPlugin counts any result above 4 as success. */
#define STEAM_INIT_OK 5
#define STEAM_INIT_FAILED 0

int InitSteam(void)
{
	const char *l_state = getenv("STEAM_STUB");

	return l_state != NULL && strcasecmp(l_state, "off") == 0 ? STEAM_INIT_FAILED : STEAM_INIT_OK;
}

char *CurrentLanguage(void)
{
	const char *l_lang = getenv("STEAM_STUB_LANGUAGE");

	return strdup(l_lang != NULL && l_lang[0] != '\0' ? l_lang : "english");
}

char *AvailableGameLanguages(void)
{
	return strdup("english,french,german,spanish,italian,czech,polish,russian");
}
