/* Stand-in for Windows' user32.dll: SendMessageW, as the options dialog sends EM_SETTABSTOPS to
 * its rule tables (src/Utils.cs, src/OptionsForm.cs). Mono's text boxes are not Windows edit
 * controls, so the tab stops are kept here for each window, as an edit control keeps them.
 * The build (stubs/IxreLix.Host.csproj) makes libuser32.so of it, the file Mono loads for
 * "user32.dll". */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define EM_SETTABSTOPS 203
/* An edit control's tab stop, in dialog units, when none is given. */
#define DEFAULT_TAB_STOP 32

struct tab_stops
{
    void *window;
    int count;
    int *stops;
    struct tab_stops *next;
};

static struct tab_stops *windows;

/* Sets the tab stops of the window: none given means the default, one means a stop every that
 * many units, more are the stops themselves. Returns 1 when they are set, 0 otherwise; any
 * other message is not handled and gives 0. */
intptr_t SendMessageW(void *window, int message, int wparam, const int *lparam)
{
    struct tab_stops *entry;
    int *stops;

    if (message != EM_SETTABSTOPS || wparam < 0 || (wparam > 0 && lparam == NULL))
        return 0;
    stops = malloc(sizeof(int) * (wparam == 0 ? 1 : wparam));
    if (stops == NULL)
        return 0;
    if (wparam == 0)
        stops[0] = DEFAULT_TAB_STOP;
    else
        memcpy(stops, lparam, sizeof(int) * wparam);
    for (entry = windows; entry != NULL && entry->window != window; entry = entry->next)
        ;
    if (entry == NULL)
    {
        entry = calloc(1, sizeof(*entry));
        if (entry == NULL)
        {
            free(stops);
            return 0;
        }
        entry->window = window;
        entry->next = windows;
        windows = entry;
    }
    free(entry->stops);
    entry->stops = stops;
    entry->count = wparam == 0 ? 1 : wparam;
    return 1;
}
