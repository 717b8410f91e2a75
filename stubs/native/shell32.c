/* Stand-in for Windows' shell32.dll: ShellExecuteA, with which the options and error-report
 * dialogs open their links (src/OptionsForm.cs, src/ErrorReportForm.cs). It opens the file or
 * address with the desktop's opener, xdg-open, as the Windows shell opens it with the program
 * associated with it. The build (stubs/IxreLix.Host.csproj) makes libshell32.so of it, the file
 * Mono loads for "shell32.dll". */
#include <spawn.h>
#include <stdint.h>
#include <strings.h>
#include <sys/types.h>

extern char **environ;

#define ERROR_FILE_NOT_FOUND 2
#define SE_ERR_NOASSOC 31
/* Any result above 32 means the shell started the opening. */
#define STARTED 42

/* Opens the file with its opener for the "open" verb (or none, the default verb); the
 * parameters, directory and window state mean nothing to an opener of a file or address.
 * Returns STARTED, or an error code of 32 or below. */
intptr_t ShellExecuteA(void *window, const char *operation, const char *file,
                       const char *parameters, const char *directory, int show)
{
    char *argv[3];
    pid_t child;

    if (file == NULL || file[0] == '\0')
        return ERROR_FILE_NOT_FOUND;
    if (operation != NULL && operation[0] != '\0' && strcasecmp(operation, "open") != 0)
        return SE_ERR_NOASSOC;
    argv[0] = "xdg-open";
    argv[1] = (char *)file;
    argv[2] = NULL;
    if (posix_spawnp(&child, argv[0], NULL, NULL, argv, environ) != 0)
        return SE_ERR_NOASSOC;
    return STARTED;
}
