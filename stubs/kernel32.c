/*
 * Stand-in for the Windows kernel32 INI profile functions that IniFileOperate calls through
 * [DllImport("kernel32")]: GetPrivateProfileString, GetPrivateProfileStringA and
 * WritePrivateProfileString. Built with gcc into libkernel32.so next to CaldaRen.dll.
 * Strings arrive as UTF-8. Windows behaviour kept: section and key names match without regard
 * to case, spaces around names and values are trimmed, a value in matching quotes loses them,
 * a missing file, section or key gives the default, the copy is cut to the buffer size less one,
 * a NULL key lists the section's key names (each ended by NUL, plus a final NUL), a NULL value
 * deletes the key and a NULL key deletes the section.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

typedef struct
{
    char **lines;
    int count;
    int crlf;
} IniFile;

static void ini_read(const char *path, IniFile *ini)
{
    ini->lines = NULL;
    ini->count = 0;
    ini->crlf = 0;
    FILE *f = fopen(path, "rb");
    if (f == NULL)
        return;
    char *line = NULL;
    size_t cap = 0;
    ssize_t len;
    while ((len = getline(&line, &cap, f)) != -1)
    {
        while (len > 0 && (line[len - 1] == '\n' || line[len - 1] == '\r'))
        {
            if (line[len - 1] == '\r')
                ini->crlf = 1;
            line[--len] = '\0';
        }
        ini->lines = realloc(ini->lines, sizeof(char *) * (ini->count + 1));
        ini->lines[ini->count++] = strdup(line);
    }
    free(line);
    fclose(f);
}

static void ini_free(IniFile *ini)
{
    for (int i = 0; i < ini->count; i++)
        free(ini->lines[i]);
    free(ini->lines);
}

/* Trims spaces in place: returns the first non-space character and ends the text after the last. */
static char *trim(char *s)
{
    while (isspace((unsigned char)*s))
        s++;
    char *end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        end--;
    *end = '\0';
    return s;
}

/* If the line is a section header, copies its trimmed name to name and returns 1. */
static int section_name(const char *line, char *name, size_t size)
{
    char buf[4096];
    snprintf(buf, sizeof(buf), "%s", line);
    char *s = trim(buf);
    if (*s != '[')
        return 0;
    char *close = strchr(s, ']');
    if (close != NULL)
        *close = '\0';
    snprintf(name, size, "%s", trim(s + 1));
    return 1;
}

/* If the line is "key=value", copies the trimmed key (and value, unquoted) and returns 1. */
static int key_value(const char *line, char *key, size_t keySize, char *value, size_t valueSize)
{
    char *buf = strdup(line);
    char *s = trim(buf);
    char *eq = strchr(s, '=');
    if (*s == ';' || eq == NULL)
    {
        free(buf);
        return 0;
    }
    *eq = '\0';
    snprintf(key, keySize, "%s", trim(s));
    if (value != NULL)
    {
        char *v = trim(eq + 1);
        size_t n = strlen(v);
        if (n >= 2 && (v[0] == '"' || v[0] == '\'') && v[n - 1] == v[0])
        {
            v[n - 1] = '\0';
            v++;
        }
        snprintf(value, valueSize, "%s", v);
    }
    free(buf);
    return 1;
}

/* Index of the first line of the named section's header, or -1; *end is the line after its body. */
static int find_section(IniFile *ini, const char *section, int *end)
{
    char name[4096];
    int start = -1;
    for (int i = 0; i < ini->count; i++)
    {
        if (section_name(ini->lines[i], name, sizeof(name)))
        {
            if (start >= 0)
            {
                *end = i;
                return start;
            }
            if (strcasecmp(name, section) == 0)
                start = i;
        }
    }
    *end = ini->count;
    return start;
}

/* Index of the key's line inside the section, or -1. */
static int find_key(IniFile *ini, int start, int end, const char *key)
{
    char name[4096];
    for (int i = start + 1; i < end; i++)
    {
        if (key_value(ini->lines[i], name, sizeof(name), NULL, 0) && strcasecmp(name, key) == 0)
            return i;
    }
    return -1;
}

static int copy_value(char *ret, int size, const char *value)
{
    if (ret == NULL || size <= 0)
        return 0;
    int n = (int)strlen(value);
    if (n > size - 1)
        n = size - 1;
    memcpy(ret, value, n);
    ret[n] = '\0';
    return n;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *path)
{
    IniFile ini;
    int end;
    int result = 0;
    ini_read(path, &ini);
    int start = section == NULL ? -1 : find_section(&ini, section, &end);
    if (key == NULL)
    {
        /* The key names of the section, each ended by NUL, then one more NUL. */
        int pos = 0;
        if (ret != NULL && size >= 2)
        {
            char name[4096];
            for (int i = start + 1; start >= 0 && i < end; i++)
            {
                if (!key_value(ini.lines[i], name, sizeof(name), NULL, 0))
                    continue;
                int n = (int)strlen(name);
                if (pos + n + 2 > size)
                {
                    n = size - 2 - pos;
                    memcpy(ret + pos, name, n);
                    pos += n;
                    ret[pos++] = '\0';
                    break;
                }
                memcpy(ret + pos, name, n);
                pos += n;
                ret[pos++] = '\0';
            }
            ret[pos] = '\0';
            if (pos == size - 1)
                pos = size - 2;
        }
        result = pos;
    }
    else
    {
        int line = start >= 0 ? find_key(&ini, start, end, key) : -1;
        if (line >= 0)
        {
            char name[4096];
            char *value = malloc(strlen(ini.lines[line]) + 1);
            key_value(ini.lines[line], name, sizeof(name), value, strlen(ini.lines[line]) + 1);
            result = copy_value(ret, size, value);
            free(value);
        }
        else
        {
            result = copy_value(ret, size, def == NULL ? "" : def);
        }
    }
    ini_free(&ini);
    return result;
}

unsigned int GetPrivateProfileStringA(const char *section, const char *key, const char *def, char *ret, int size, const char *path)
{
    return (unsigned int)GetPrivateProfileString(section, key, def, ret, size, path);
}

static void remove_lines(IniFile *ini, int from, int to)
{
    for (int i = from; i < to; i++)
        free(ini->lines[i]);
    memmove(ini->lines + from, ini->lines + to, sizeof(char *) * (ini->count - to));
    ini->count -= to - from;
}

static void insert_line(IniFile *ini, int at, char *line)
{
    ini->lines = realloc(ini->lines, sizeof(char *) * (ini->count + 1));
    memmove(ini->lines + at + 1, ini->lines + at, sizeof(char *) * (ini->count - at));
    ini->lines[at] = line;
    ini->count++;
}

static char *join(const char *a, const char *sep, const char *b, const char *tail)
{
    char *s = malloc(strlen(a) + strlen(sep) + strlen(b) + strlen(tail) + 1);
    sprintf(s, "%s%s%s%s", a, sep, b, tail);
    return s;
}

long WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    if (section == NULL || path == NULL)
        return 0;
    IniFile ini;
    int end;
    ini_read(path, &ini);
    int start = find_section(&ini, section, &end);
    if (key == NULL)
    {
        if (start >= 0)
            remove_lines(&ini, start, end);
    }
    else
    {
        int line = start >= 0 ? find_key(&ini, start, end, key) : -1;
        if (val == NULL)
        {
            if (line >= 0)
                remove_lines(&ini, line, line + 1);
        }
        else if (line >= 0)
        {
            free(ini.lines[line]);
            ini.lines[line] = join(key, "=", val, "");
        }
        else if (start >= 0)
        {
            /* After the section's last non-empty line. */
            int at = end;
            while (at > start + 1 && strspn(ini.lines[at - 1], " \t") == strlen(ini.lines[at - 1]))
                at--;
            insert_line(&ini, at, join(key, "=", val, ""));
        }
        else
        {
            insert_line(&ini, ini.count, join("[", section, "]", ""));
            insert_line(&ini, ini.count, join(key, "=", val, ""));
        }
    }
    FILE *f = fopen(path, "wb");
    if (f == NULL)
    {
        ini_free(&ini);
        return 0;
    }
    for (int i = 0; i < ini.count; i++)
        fprintf(f, "%s%s", ini.lines[i], ini.crlf ? "\r\n" : "\n");
    fclose(f);
    ini_free(&ini);
    return 1;
}
