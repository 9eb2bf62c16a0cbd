/*
 * Stand-in for the two kernel32 calls ElroTo makes, GetPrivateProfileString and
 * WritePrivateProfileString: it reads and writes "key=value" lines under "[section]" headers of a
 * plain ini file. The path comes with Windows backslashes, which are turned into '/'.
 * Built as libkernel32.so beside ElroTo.exe; ElroTo.exe.config maps "kernel32" to it.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define LINE 1024

static void unix_path(const char *in, char *out, size_t n)
{
    size_t i;
    for (i = 0; in[i] && i + 1 < n; i++)
        out[i] = in[i] == '\\' ? '/' : in[i];
    out[i] = 0;
}

static void trim(char *s)
{
    size_t n = strlen(s);
    while (n && (s[n - 1] == '\n' || s[n - 1] == '\r' || s[n - 1] == ' '))
        s[--n] = 0;
}

/* Returns 1 when line is the header of section, 0 for another header, -1 for no header. */
static int header(const char *line, const char *section)
{
    size_t n = strlen(section);
    if (line[0] != '[')
        return -1;
    return strncasecmp(line + 1, section, n) == 0 && line[n + 1] == ']';
}

/* Returns the value part of line when it holds key, or NULL. */
static char *value_of(char *line, const char *key)
{
    size_t n = strlen(key);
    return strncasecmp(line, key, n) == 0 && line[n] == '=' ? line + n + 1 : NULL;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *file)
{
    char path[LINE], line[LINE], *v;
    const char *found = def ? def : "";
    int in = 0;
    FILE *f;
    unix_path(file, path, sizeof path);
    f = fopen(path, "r");
    while (f && fgets(line, sizeof line, f)) {
        trim(line);
        int h = header(line, section);
        if (h >= 0)
            in = h;
        else if (in && (v = value_of(line, key))) {
            found = v;
            break;
        }
    }
    if (size > 0) {
        strncpy(ret, found, size - 1);
        ret[size - 1] = 0;
    }
    if (f)
        fclose(f);
    return size > 0 ? (int)strlen(ret) : 0;
}

int WritePrivateProfileString(const char *section, const char *key, const char *value,
                              const char *file)
{
    char path[LINE], line[LINE];
    char *out = NULL;
    size_t len = 0;
    int in = 0, done = 0;
    FILE *f, *o;
    unix_path(file, path, sizeof path);
    o = open_memstream(&out, &len);
    f = fopen(path, "r");
    while (f && fgets(line, sizeof line, f)) {
        trim(line);
        int h = header(line, section);
        if (h >= 0) {
            if (in && !done) {
                fprintf(o, "%s=%s\n", key, value);
                done = 1;
            }
            in = h;
        } else if (in && !done && value_of(line, key)) {
            fprintf(o, "%s=%s\n", key, value);
            done = 1;
            continue;
        }
        fprintf(o, "%s\n", line);
    }
    if (f)
        fclose(f);
    if (!done && !in)
        fprintf(o, "[%s]\n", section);
    if (!done)
        fprintf(o, "%s=%s\n", key, value);
    fclose(o);
    f = fopen(path, "w");
    if (f) {
        fwrite(out, 1, len, f);
        fclose(f);
    }
    free(out);
    return f != NULL;
}
