/* Stand-in for the Windows DownLoadDpubDll.dll, which is not to be had here: Download saves
   an http or ftp URL to a file with libcurl. src/MainFrame.Service.dll.config maps
   _Download@8 to it. */
#include <stdio.h>
#include <glib.h>
#include <curl/curl.h>

int Download(const gunichar2 *url, const gunichar2 *saveFileName)
{
    char *address = g_utf16_to_utf8(url, -1, NULL, NULL, NULL);
    char *path = g_utf16_to_utf8(saveFileName, -1, NULL, NULL, NULL);
    FILE *file = address && path ? fopen(path, "wb") : NULL;
    int result = 0;

    if (file)
    {
        CURL *curl = curl_easy_init();
        curl_easy_setopt(curl, CURLOPT_URL, address);
        curl_easy_setopt(curl, CURLOPT_WRITEDATA, file);
        /* An HTTP status of 400 or more is a failure, not a body to save. */
        curl_easy_setopt(curl, CURLOPT_FAILONERROR, 1L);
        result = curl_easy_perform(curl) == CURLE_OK;
        curl_easy_cleanup(curl);
        result = fclose(file) == 0 && result;
    }

    g_free(address);
    g_free(path);
    return result;
}
