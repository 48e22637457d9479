/* Stands in for Windows' shlwapi.dll: only PathCreateFromUrl, as 012's parsers declare it (ANSI
 * strings, which Mono passes as UTF-8). A file: URL becomes a local path ("file:///tmp/a%20b.png" ->
 * "/tmp/a b.png", "file:///C:/x.png" -> "C:/x.png", "file://host/share/x" -> "//host/share/x");
 * anything else fails with E_INVALIDARG, and a buffer too small with E_POINTER, as the real one. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

#define S_OK 0
#define E_POINTER ((int32_t)0x80004003)
#define E_INVALIDARG ((int32_t)0x80070057)

int32_t PathCreateFromUrl(const char *url, char *path, uint32_t *pcchPath, uint32_t reserved)
{
    if (url == NULL || path == NULL || pcchPath == NULL || strncasecmp(url, "file:", 5) != 0)
        return E_INVALIDARG;
    const char *p = url + 5;
    if (strncmp(p, "//", 2) == 0) {
        p += 2;
        if (strncasecmp(p, "localhost/", 10) == 0)
            p += 9;
        else if (*p != '/')
            p -= 2; /* a host: keep "//host/share" */
    }
    if (p[0] == '/' && isalpha((unsigned char)p[1]) && p[2] == ':')
        p++; /* "/C:/dir" is a drive path */
    char *out = malloc(strlen(p) + 1);
    size_t n = 0;
    for (; *p && *p != '?' && *p != '#'; p++) {
        if (*p == '%' && isxdigit((unsigned char)p[1]) && isxdigit((unsigned char)p[2])) {
            char hex[3] = { p[1], p[2], 0 };
            out[n++] = (char)strtol(hex, NULL, 16);
            p += 2;
        } else {
            out[n++] = *p;
        }
    }
    out[n] = 0;
    if (n + 1 > *pcchPath) {
        *pcchPath = (uint32_t)(n + 1);
        free(out);
        return E_POINTER;
    }
    memcpy(path, out, n + 1);
    *pcchPath = (uint32_t)n;
    free(out);
    return S_OK;
}
