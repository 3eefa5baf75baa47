/* Stand-in for the SerialKeyActivation licence library (native, called through DllImport by
 * src/ActivationManager.cs, ActivationCleaner.cs and UpdateManager.cs). It stands for a licence server
 * that ALWAYS refuses: it stores no key, accepts no serial key and no access key, creates no
 * activation key, and every internet activation or update check ends in "no server" (result 1,
 * NoServerRegistryKey). It holds no key, no checksum and no way to pass. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>

/* Result codes as the callers' ActivationResult enum numbers them. */
#define SK_RESULT_NOTHING 0
#define SK_RESULT_NO_SERVER_REGISTRY_KEY 1
/* Characters between two dashes in a displayed activation key. */
#define SK_DASH_GROUP 5

/* Result of the last activation or update request, handed out once by SK_GetActivationCallbackResult. */
static int s_pendingResult = SK_RESULT_NOTHING;

static int clearBuffer(char *p_buffer, int p_size)
{
	if (p_buffer != NULL && p_size > 0)
		p_buffer[0] = '\0';
	return 0;
}

void SK_Initialize(int nStorageType, const char *pszStorageParam, int64_t qwSerialChecksum,
	int64_t qwSerialChecksumProfessional, const char *pszGraphicCard, int dwGraphicVendorId,
	int dwGraphicDeviceId, int dwGraphicSubSysId, int dwGraphicRevision, const char *pszSoundCard,
	int bUseCPU, int bUseMemorySize, int bUseGraphicCard, int bUseSoundCard)
{
	s_pendingResult = SK_RESULT_NOTHING;
}

/* No key is ever stored. */
int SK_IsEnteredSerialKey(void)
{
	return 0;
}

int SK_ReadSerialKey(char *strKey, int nKeySize)
{
	return clearBuffer(strKey, nKeySize);
}

/* Every key is refused (0: the caller maps a non-positive result to "invalid serial") and none is stored. */
int SK_EnterSerialKey(const char *pszSerialKey, int bWriteToStorage)
{
	return 0;
}

int SK_EnterAccessKey(const char *pszKey)
{
	return 0;
}

/* No serial key was accepted, so there is no activation key to give for phone activation. */
int SK_CreateActivationKey(char *strKey, int nKeySize)
{
	return clearBuffer(strKey, nKeySize);
}

/* Inserts pszDash after every SK_DASH_GROUP characters of strKey, in place, within nKeySize bytes. */
void SK_AddDashToActivationKey(char *strKey, int nKeySize, const char *pszDash)
{
	char l_out[1024];
	size_t l_len = 0, l_dashLen = pszDash != NULL ? strlen(pszDash) : 0;
	const char *l_in;

	if (strKey == NULL || nKeySize <= 0)
		return;
	for (l_in = strKey; *l_in != '\0' && l_len + 1 < sizeof(l_out); l_in++)
	{
		if (l_in != strKey && (l_in - strKey) % SK_DASH_GROUP == 0 && l_len + l_dashLen + 1 < sizeof(l_out))
		{
			memcpy(l_out + l_len, pszDash, l_dashLen);
			l_len += l_dashLen;
		}
		l_out[l_len++] = *l_in;
	}
	if (l_len >= (size_t)nKeySize)
		l_len = (size_t)nKeySize - 1;
	memcpy(strKey, l_out, l_len);
	strKey[l_len] = '\0';
}

/* There is no server to reach: the polled result becomes NoServerRegistryKey. */
void SK_ActivateByInternet(const char *pszLanguageID, int nConnectionType, const char *pszProxyServer,
	const char *pszProxyUsername, const char *pszProxyPassword, const char *pszFirstName,
	const char *pszLastName, const char *pszAddress, const char *pszAddress2, const char *pszZIP,
	const char *pszCity, const char *pszCountryState, const char *pszCountry, const char *pszBirthDate,
	const char *pszGender, const char *pszEmail, const char *pszPhone, const char *pszFax,
	const char *pszCPU, const char *pszRAM, const char *pszGraphicCard, const char *pszSoundCard,
	const char *pszOperatingSystem, const char *pszCompany)
{
	s_pendingResult = SK_RESULT_NO_SERVER_REGISTRY_KEY;
}

void SK_CheckForUpdates(const char *pszLanguageID, int nConnectionType, const char *pszProxyServer,
	const char *pszProxyUsername, const char *pszProxyPassword, const char *pszVersion)
{
	s_pendingResult = SK_RESULT_NO_SERVER_REGISTRY_KEY;
}

/* Returns the pending result once, then Nothing until the next request. */
int SK_GetActivationCallbackResult(void)
{
	int l_result = s_pendingResult;

	s_pendingResult = SK_RESULT_NOTHING;
	return l_result;
}

/* No update server, so no update address. */
int SK_GetReturnUpdateAddress(char *strKey, int nKeySize)
{
	return clearBuffer(strKey, nKeySize);
}

void SK_Uninitialize(void)
{
	s_pendingResult = SK_RESULT_NOTHING;
	printf("SerialKeyActivation: SK_Uninitialize\n");
	fflush(stdout);
}
