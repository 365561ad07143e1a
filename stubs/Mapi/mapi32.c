/* Stand-in for the mail client's Simple MAPI library (MAPI32.DLL). MAPISendMail does the mail client's part: it makes
   the new message and, where a mail client would show it in its new-message window, saves it as a MIME .eml draft in
   ~/Outbox and prints the saved file's path. Built with gcc into a library named MAPI32.DLL (stubs/Mapi/Mapi.targets). */
#include <errno.h>
#include <fcntl.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2
#define MAPI_E_ATTACHMENT_NOT_FOUND 11
#define BOUNDARY "=_MAPI32_part" /* "=_" never stands in base64 */

typedef struct { unsigned int reserved, flags, position; char *pathName, *fileName; void *fileType; } MapiFileDesc;

typedef struct {
    unsigned int reserved;
    char *subject, *noteText, *messageType, *dateReceived, *conversationId;
    unsigned int flags;
    void *originator;
    unsigned int recipCount;
    void *recips;
    unsigned int fileCount;
    MapiFileDesc *files;
} MapiMessage;

static void base64(FILE *out, const unsigned char *data, size_t size)
{
    static const char digits[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    for (size_t i = 0; i < size; i += 3) {
        unsigned long n = (unsigned long)data[i] << 16 | (i + 1 < size ? data[i + 1] << 8 : 0) | (i + 2 < size ? data[i + 2] : 0);
        fputc(digits[n >> 18 & 63], out);
        fputc(digits[n >> 12 & 63], out);
        fputc(i + 1 < size ? digits[n >> 6 & 63] : '=', out);
        fputc(i + 2 < size ? digits[n & 63] : '=', out);
    }
}

/* A MIME body part: its headers, then the data in base64 lines of 76 characters. */
static void part(FILE *out, const char *headers, const unsigned char *data, size_t size)
{
    fprintf(out, "--" BOUNDARY "\r\n%sContent-Transfer-Encoding: base64\r\n\r\n", headers);
    for (size_t i = 0; i < size; i += 57) {
        base64(out, data + i, size - i < 57 ? size - i : 57);
        fputs("\r\n", out);
    }
}

static unsigned char *readFile(const char *path, size_t *size)
{
    FILE *file = fopen(path, "rb");
    unsigned char *data = NULL;
    long length = -1;
    if (file && fseek(file, 0, SEEK_END) == 0 && (length = ftell(file)) >= 0 && fseek(file, 0, SEEK_SET) == 0
        && (data = malloc(length + 1)) && fread(data, 1, length, file) != (size_t)length) {
        free(data);
        data = NULL;
    }
    if (file)
        fclose(file);
    *size = length;
    return data;
}

/* Creates a new .eml file in ~/Outbox; its path goes to path. */
static FILE *newDraft(char *path, size_t size)
{
    const char *home = getenv("HOME");
    char outbox[4000], stamp[32];
    time_t now = time(NULL);
    strftime(stamp, sizeof stamp, "%Y%m%d-%H%M%S", localtime(&now));
    snprintf(outbox, sizeof outbox, "%s/Outbox", home ? home : ".");
    if (mkdir(outbox, 0755) != 0 && errno != EEXIST)
        return NULL;
    for (int i = 1; i < 1000; i++) {
        snprintf(path, size, "%s/%s-%d.eml", outbox, stamp, i);
        int fd = open(path, O_WRONLY | O_CREAT | O_EXCL, 0644);
        if (fd >= 0)
            return fdopen(fd, "wb");
        if (errno != EEXIST)
            return NULL;
    }
    return NULL;
}

int MAPISendMail(void *session, void *uiParam, MapiMessage *message, int flags, int reserved)
{
    unsigned int count = message->files ? message->fileCount : 0;
    unsigned char **data = calloc(count + 1, sizeof *data);
    size_t *sizes = calloc(count + 1, sizeof *sizes);
    int result = MAPI_E_ATTACHMENT_NOT_FOUND;
    char path[4096];
    FILE *out = NULL;

    for (unsigned int i = 0; i < count; i++)
        if (!(data[i] = readFile(message->files[i].pathName, &sizes[i])))
            goto done;
    result = MAPI_E_FAILURE;
    if (!(out = newDraft(path, sizeof path)))
        goto done;

    /* The subject as RFC 2047 encoded words of whole UTF-8 characters, a folded line each */
    const char *subject = message->subject ? message->subject : "";
    fputs("MIME-Version: 1.0\r\nX-Unsent: 1\r\nSubject:", out);
    for (size_t i = 0, n, size = strlen(subject); i < size; i += n) {
        for (n = size - i < 45 ? size - i : 45; i + n < size && (subject[i + n] & 0xC0) == 0x80; n--)
            ;
        fputs(i ? "\r\n =?UTF-8?B?" : " =?UTF-8?B?", out);
        base64(out, (const unsigned char *)subject + i, n);
        fputs("?=", out);
    }
    fputs("\r\nContent-Type: multipart/mixed; boundary=\"" BOUNDARY "\"\r\n\r\n", out);

    const char *text = message->noteText ? message->noteText : "";
    part(out, "Content-Type: text/plain; charset=UTF-8\r\n", (const unsigned char *)text, strlen(text));
    for (unsigned int i = 0; i < count; i++) {
        char headers[4200];
        snprintf(headers, sizeof headers, "Content-Type: application/octet-stream\r\n"
                 "Content-Disposition: attachment; filename=\"%s\"\r\n", message->files[i].fileName);
        part(out, headers, data[i], sizes[i]);
    }
    fputs("--" BOUNDARY "--\r\n", out);
    if (fclose(out) == 0) {
        printf("%s\n", path);
        fflush(stdout);
        result = SUCCESS_SUCCESS;
    }
    else
        remove(path);

done:
    for (unsigned int i = 0; i < count; i++)
        free(data[i]);
    free(data);
    free(sizes);
    return result;
}
