/* Stands in for the maker's native Er.Native.Lib.x64.dll, with the exports and signatures that
 * part 014's wrappers declare (strings UTF-16, as Mono passes CharSet.Unicode).
 * - Zip (CompressFile, CompressDirectory, UncompressDirectory): handed on to libzip.
 * - RSA (RSAEncodeString, RSADecodeString): OAEP with the key pair made at build time (rsa_key.h),
 *   handed on to OpenSSL's libcrypto; the encoded string is base64.
 * - Logon (ExchangeRulesLogonUser) is a sign-in service: always refused (ERROR_LOGON_FAILURE).
 * - Licensing is a licence server: a demo licence with no seats; every validation, activation and
 *   registration key is refused.
 * Errors go to the caller's ErrorInfo: the message into its buffer, its length into the length
 * field (the buffer's capacity on entry); 0 means success. */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <errno.h>
#include <dirent.h>
#include <sys/stat.h>
#include <zip.h>
#include <openssl/bio.h>
#include <openssl/err.h>
#include <openssl/evp.h>
#include <openssl/pem.h>
#include <openssl/rsa.h>
#include "rsa_key.h"

typedef uint16_t wchar16;

/* C2Common.ErrorInfo.ErrorInfo */
typedef struct {
    int32_t length;
    wchar16 *message;
} ErrorInfo;

/* ER.Native.Lib.Interop.Licensing.LicenseInfo (its key is an ANSI string) */
typedef struct {
    char *LicenseKey;
    int32_t LicenseKeyLength;
    uint32_t LicenseType;
    uint32_t SeatsCount;
    int32_t DemoRelativePeriod;
} LicenseInfo;

#define LICENSE_TYPE_DEMO 0
#define ERROR_LOGON_FAILURE 1326

static char *to_utf8(const wchar16 *s)
{
    size_t n = 0;
    while (s[n])
        n++;
    char *out = malloc(n * 3 + 1), *o = out;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) {
            *o++ = (char)c;
        } else if (c < 0x800) {
            *o++ = (char)(0xC0 | c >> 6);
            *o++ = (char)(0x80 | (c & 0x3F));
        } else if (c < 0x10000) {
            *o++ = (char)(0xE0 | c >> 12);
            *o++ = (char)(0x80 | (c >> 6 & 0x3F));
            *o++ = (char)(0x80 | (c & 0x3F));
        } else {
            *o++ = (char)(0xF0 | c >> 18);
            *o++ = (char)(0x80 | (c >> 12 & 0x3F));
            *o++ = (char)(0x80 | (c >> 6 & 0x3F));
            *o++ = (char)(0x80 | (c & 0x3F));
        }
    }
    *o = 0;
    return out;
}

/* Writes at most cap-1 units and a NUL; returns the units written. */
static size_t to_utf16(const unsigned char *s, size_t len, wchar16 *out, size_t cap)
{
    size_t n = 0;
    for (size_t i = 0; i < len && n + 2 < cap;) {
        uint32_t c = s[i++];
        int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c &= more ? 0x3F >> more : 0x7F;
        while (more-- && i < len)
            c = c << 6 | (s[i++] & 0x3F);
        if (c >= 0x10000) {
            out[n++] = (wchar16)(0xD800 + ((c - 0x10000) >> 10));
            out[n++] = (wchar16)(0xDC00 + ((c - 0x10000) & 0x3FF));
        } else {
            out[n++] = (wchar16)c;
        }
    }
    out[n] = 0;
    return n;
}

static int fail(ErrorInfo *error, const char *format, ...)
{
    char text[1024];
    va_list args;
    va_start(args, format);
    vsnprintf(text, sizeof text, format, args);
    va_end(args);
    if (error->message != NULL && error->length > 0)
        error->length = (int32_t)to_utf16((unsigned char *)text, strlen(text), error->message, (size_t)error->length);
    else
        error->length = 1;
    return 1;
}

static int ok(ErrorInfo *error)
{
    error->length = 0;
    return 0;
}

/* ---- zip ---- */

static int make_dirs(char *path)
{
    for (char *p = path + 1; *p; p++) {
        if (*p == '/') {
            *p = 0;
            int r = mkdir(path, 0755);
            *p = '/';
            if (r != 0 && errno != EEXIST)
                return -1;
        }
    }
    return mkdir(path, 0755) != 0 && errno != EEXIST ? -1 : 0;
}

static const char *base_name(const char *path)
{
    const char *slash = strrchr(path, '/');
    return slash ? slash + 1 : path;
}

static int add_file(zip_t *zip, const char *path, const char *name, ErrorInfo *error)
{
    zip_source_t *source = zip_source_file(zip, path, 0, -1);
    if (source == NULL || zip_file_add(zip, name, source, ZIP_FL_ENC_UTF_8 | ZIP_FL_OVERWRITE) < 0) {
        if (source != NULL)
            zip_source_free(source);
        return fail(error, "Failed to add '%s' to the archive: %s", path, zip_strerror(zip));
    }
    return 0;
}

/* Adds the folder's entries below prefix ("" for the archive's root). */
static int add_directory(zip_t *zip, const char *dir, const char *prefix, ErrorInfo *error)
{
    DIR *d = opendir(dir);
    if (d == NULL)
        return fail(error, "Failed to open the folder '%s': %s", dir, strerror(errno));
    int result = 0;
    struct dirent *entry;
    while (result == 0 && (entry = readdir(d)) != NULL) {
        if (strcmp(entry->d_name, ".") == 0 || strcmp(entry->d_name, "..") == 0)
            continue;
        char path[4096], name[4096];
        struct stat st;
        snprintf(path, sizeof path, "%s/%s", dir, entry->d_name);
        snprintf(name, sizeof name, "%s%s", prefix, entry->d_name);
        if (stat(path, &st) != 0) {
            result = fail(error, "Failed to read '%s': %s", path, strerror(errno));
        } else if (S_ISDIR(st.st_mode)) {
            strcat(name, "/");
            if (zip_dir_add(zip, name, ZIP_FL_ENC_UTF_8) < 0)
                result = fail(error, "Failed to add '%s' to the archive: %s", path, zip_strerror(zip));
            else
                result = add_directory(zip, path, name, error);
        } else {
            result = add_file(zip, path, name, error);
        }
    }
    closedir(d);
    return result;
}

static int compress(const wchar16 *source, const wchar16 *target, int directory, ErrorInfo *error)
{
    char *src = to_utf8(source), *dst = to_utf8(target);
    int code = 0;
    struct stat st;
    zip_t *zip = NULL;
    if (stat(src, &st) != 0 || (directory ? !S_ISDIR(st.st_mode) : S_ISDIR(st.st_mode))) {
        fail(error, "The %s '%s' does not exist.", directory ? "folder" : "file", src);
    } else if ((zip = zip_open(dst, ZIP_CREATE | ZIP_TRUNCATE, &code)) == NULL) {
        zip_error_t ze;
        zip_error_init_with_code(&ze, code);
        fail(error, "Failed to create the archive '%s': %s", dst, zip_error_strerror(&ze));
        zip_error_fini(&ze);
    } else if ((directory ? add_directory(zip, src, "", error) : add_file(zip, src, base_name(src), error)) != 0) {
        zip_discard(zip);
    } else if (zip_close(zip) != 0) {
        fail(error, "Failed to write the archive '%s': %s", dst, zip_strerror(zip));
        zip_discard(zip);
    } else {
        ok(error);
    }
    free(src);
    free(dst);
    return error->length != 0;
}

int32_t CompressFile(const wchar16 *source, const wchar16 *target, ErrorInfo *error)
{
    return compress(source, target, 0, error);
}

int32_t CompressDirectory(const wchar16 *source, const wchar16 *target, ErrorInfo *error)
{
    return compress(source, target, 1, error);
}

static int extract(zip_t *zip, zip_int64_t index, const char *name, const char *path, ErrorInfo *error)
{
    zip_file_t *in = zip_fopen_index(zip, (zip_uint64_t)index, 0);
    if (in == NULL)
        return fail(error, "Failed to read '%s' from the archive: %s", name, zip_strerror(zip));
    FILE *out = fopen(path, "wb");
    int result = out == NULL ? fail(error, "Failed to create '%s': %s", path, strerror(errno)) : 0;
    char buffer[65536];
    zip_int64_t n;
    while (result == 0 && (n = zip_fread(in, buffer, sizeof buffer)) != 0) {
        if (n < 0)
            result = fail(error, "Failed to read '%s' from the archive: %s", name, zip_file_strerror(in));
        else if (fwrite(buffer, 1, (size_t)n, out) != (size_t)n)
            result = fail(error, "Failed to write '%s': %s", path, strerror(errno));
    }
    if (out != NULL && fclose(out) != 0 && result == 0)
        result = fail(error, "Failed to write '%s': %s", path, strerror(errno));
    zip_fclose(in);
    return result;
}

int32_t UncompressDirectory(const wchar16 *targetDirectory, const wchar16 *sourceFile, ErrorInfo *error)
{
    char *dir = to_utf8(targetDirectory), *src = to_utf8(sourceFile);
    int code = 0, result = 0;
    zip_t *zip = zip_open(src, ZIP_RDONLY, &code);
    if (zip == NULL) {
        zip_error_t ze;
        zip_error_init_with_code(&ze, code);
        result = fail(error, "Failed to open the archive '%s': %s", src, zip_error_strerror(&ze));
        zip_error_fini(&ze);
    } else if (make_dirs(dir) != 0) {
        result = fail(error, "Failed to create the folder '%s': %s", dir, strerror(errno));
    }
    for (zip_int64_t i = 0, count = zip ? zip_get_num_entries(zip, 0) : 0; result == 0 && i < count; i++) {
        const char *name = zip_get_name(zip, (zip_uint64_t)i, ZIP_FL_ENC_GUESS);
        char path[4096];
        snprintf(path, sizeof path, "%s/%s", dir, name);
        for (char *p = path; *p; p++)
            if (*p == '\\')
                *p = '/';
        size_t len = strlen(path);
        if (path[len - 1] == '/') {
            path[len - 1] = 0;
            if (make_dirs(path) != 0)
                result = fail(error, "Failed to create the folder '%s': %s", path, strerror(errno));
            continue;
        }
        char *slash = strrchr(path, '/');
        *slash = 0;
        int made = make_dirs(path);
        *slash = '/';
        result = made != 0 ? fail(error, "Failed to create the folder of '%s': %s", path, strerror(errno))
                           : extract(zip, i, name, path, error);
    }
    if (zip != NULL)
        zip_close(zip);
    free(dir);
    free(src);
    return result == 0 ? ok(error) : 1;
}

/* ---- RSA ---- */

static EVP_PKEY *rsa_key(void)
{
    static EVP_PKEY *key;
    if (key == NULL) {
        BIO *bio = BIO_new_mem_buf(RSA_KEY_PEM, -1);
        key = PEM_read_bio_PrivateKey(bio, NULL, NULL, NULL);
        BIO_free(bio);
    }
    return key;
}

static wchar16 *crypt_string(const wchar16 *text, int encode, ErrorInfo *error)
{
    char *in = to_utf8(text);
    size_t in_len = strlen(in), out_len = 0;
    unsigned char *data = (unsigned char *)in, *out = NULL;
    wchar16 *result = NULL;
    if (!encode) {
        /* base64 -> bytes; EVP_DecodeBlock counts the padding as bytes */
        data = malloc(in_len + 1);
        int n = EVP_DecodeBlock(data, (unsigned char *)in, (int)in_len);
        in_len = n <= 0 ? 0 : (size_t)n - (in[in_len - 1] == '=') - (in_len > 1 && in[in_len - 2] == '=');
    }
    EVP_PKEY_CTX *ctx = EVP_PKEY_CTX_new(rsa_key(), NULL);
    if (in_len == 0) {
        fail(error, "Failed to decode the string: it is not an encoded string.");
    } else if (!((encode ? EVP_PKEY_encrypt_init(ctx) : EVP_PKEY_decrypt_init(ctx)) > 0
                 && EVP_PKEY_CTX_set_rsa_padding(ctx, RSA_PKCS1_OAEP_PADDING) > 0
                 && (encode ? EVP_PKEY_encrypt(ctx, NULL, &out_len, data, in_len) : EVP_PKEY_decrypt(ctx, NULL, &out_len, data, in_len)) > 0
                 && (out = malloc(out_len * 2 + 4)) != NULL
                 && (encode ? EVP_PKEY_encrypt(ctx, out, &out_len, data, in_len) : EVP_PKEY_decrypt(ctx, out, &out_len, data, in_len)) > 0)) {
        char reason[256];
        ERR_error_string_n(ERR_get_error(), reason, sizeof reason);
        fail(error, "Failed to %s the string: %s", encode ? "encode" : "decode", reason);
    } else {
        unsigned char *text_out = out;
        if (encode) {
            text_out = malloc(out_len * 2 + 4);
            out_len = (size_t)EVP_EncodeBlock(text_out, out, (int)out_len);
        }
        result = malloc((out_len + 1) * sizeof(wchar16)); /* freed by the marshaller */
        to_utf16(text_out, out_len, result, out_len + 2);
        if (text_out != out)
            free(text_out);
        ok(error);
    }
    ERR_clear_error();
    EVP_PKEY_CTX_free(ctx);
    free(out);
    if (data != (unsigned char *)in)
        free(data);
    free(in);
    return result;
}

wchar16 *RSAEncodeString(const wchar16 *text, ErrorInfo *error)
{
    return crypt_string(text, 1, error);
}

wchar16 *RSADecodeString(const wchar16 *text, ErrorInfo *error)
{
    return crypt_string(text, 0, error);
}

/* ---- logon: a sign-in service ---- */

int32_t ExchangeRulesLogonUser(const wchar16 *user, const wchar16 *password, const wchar16 *domain,
                               wchar16 *resultHex, int64_t resultSize)
{
    return ERROR_LOGON_FAILURE;
}

/* ---- licensing: a licence server ---- */

static void demo_licence(LicenseInfo *license)
{
    if (license->LicenseKey != NULL)
        license->LicenseKey[0] = 0;
    license->LicenseKeyLength = 0;
    license->LicenseType = LICENSE_TYPE_DEMO;
    license->SeatsCount = 0;
    license->DemoRelativePeriod = 0;
}

void QueryLicenseInfo(const wchar16 *settingsFilePath, LicenseInfo *license, ErrorInfo *error)
{
    demo_licence(license);
    ok(error);
}

void ValidateLicenseInfo(const wchar16 *settingsFilePath, LicenseInfo *license, ErrorInfo *error)
{
    demo_licence(license);
    fail(error, "The licence could not be validated: no retail licence is installed.");
}

void ActivateLicenseOnline(const wchar16 *licenseKey, ErrorInfo *error)
{
    fail(error, "Activation refused: the licence server accepts no licence key.");
}

void ActivateLicenseManually(const wchar16 *licenseKey, const wchar16 *activationCode, int32_t seats, ErrorInfo *error)
{
    fail(error, "Activation refused: the licence server accepts no licence key or activation code.");
}

void AcquireRegistrationKey(wchar16 *buffer, int32_t *bufferLength, ErrorInfo *error)
{
    *bufferLength = 0;
    fail(error, "No registration key is issued: the licence server is not available.");
}
