/* Stand-in for the host's connection-string library cs.dll, which these machines lack.
 * GetData2(name, buffer) writes into buffer the connection string that the settings file
 * /etc/drarerex/connection-strings.conf gives for name, one "name=connection string" a line
 * ('#' starts a comment); an empty string when the file or the name is absent. GetUnicodeData does
 * the same for a caller that declares its buffer with CharSet.Auto, which Mono marshals as bytes on
 * this platform.
 * The caller's buffer holds CS_BUFFER_SIZE characters (DrarerexConnectionString, IntellectDatabases). */
#include <stdio.h>
#include <string.h>

#define CS_BUFFER_SIZE 10240
#define CS_SETTINGS_FILE "/etc/drarerex/connection-strings.conf"

void GetData2(const char *name, char *buffer)
{
    char line[CS_BUFFER_SIZE + 256];
    size_t name_length = name ? strlen(name) : 0;
    FILE *file = fopen(CS_SETTINGS_FILE, "r");

    buffer[0] = '\0';
    if (!file)
        return;
    while (fgets(line, sizeof line, file)) {
        line[strcspn(line, "\r\n")] = '\0';
        if (line[0] == '#' || strncmp(line, name, name_length) != 0 || line[name_length] != '=')
            continue;
        strncpy(buffer, line + name_length + 1, CS_BUFFER_SIZE - 1);
        buffer[CS_BUFFER_SIZE - 1] = '\0';
        break;
    }
    fclose(file);
}

void GetUnicodeData(const char *name, char *buffer)
{
    GetData2(name, buffer);
}
