/* The native parser that CodeScopeMap calls: finds the first lines of the top-level
   blocks of C, C++ or C# code and replaces text. Strings are UTF-16, as .NET passes them. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t wchar16;

/* The buffer parse_c returned last; parser_clear frees it. */
static int *lines = NULL;

static size_t length(const wchar16 *s)
{
    size_t n = 0;
    while (s[n])
        n++;
    return n;
}

static int at(const wchar16 *s, size_t n, size_t i, const wchar16 *part, size_t np)
{
    return i + np <= n && memcmp(s + i, part, np * sizeof(wchar16)) == 0;
}

/* Returns a new string: str with every occurrence of from replaced by to. free_string frees it. */
wchar16 *replace(const wchar16 *str, const wchar16 *from, const wchar16 *to)
{
    size_t n = length(str), nf = length(from), nt = length(to), count = 0, i, o = 0;
    wchar16 *out;
    for (i = 0; nf > 0 && i < n; )
        if (at(str, n, i, from, nf)) { count++; i += nf; } else i++;
    out = malloc((n - count * nf + count * nt + 1) * sizeof(wchar16));
    for (i = 0; i < n; )
        if (nf > 0 && at(str, n, i, from, nf)) { memcpy(out + o, to, nt * sizeof(wchar16)); o += nt; i += nf; }
        else out[o++] = str[i++];
    out[o] = 0;
    return out;
}

void *free_string(wchar16 *str)
{
    free(str);
    return NULL;
}

/* Frees the buffer parse_c returned last. */
void parser_clear(void)
{
    free(lines);
    lines = NULL;
}

static int is_word(wchar16 c)
{
    return c == '_' || (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
}

/* Returns a buffer of ints: the number of top-level blocks, then the first line (1-based) of each,
   the line where the declaration in front of its opening brace starts. Comments, strings,
   character literals and preprocessor lines are skipped. A namespace's braces do not count, so
   the classes and functions inside it are top-level. parser_clear frees the buffer. */
int *parse_c(const wchar16 *code)
{
    static const wchar16 namespace_word[] = { 'n', 'a', 'm', 'e', 's', 'p', 'a', 'c', 'e' };
    size_t n = length(code), i, braces = 0, header = 0;
    int line = 1, depth = 0, top = 0, pending = 0, count = 0, line_start = 1;
    for (i = 0; i < n; i++)
        braces += code[i] == '{';
    parser_clear();
    lines = malloc((braces + 1) * sizeof(int));
    for (i = 0; i < n; i++)
    {
        wchar16 c = code[i];
        if (c == '\n') { line++; line_start = 1; continue; }
        if (c == ' ' || c == '\t' || c == '\r' || c == '\f' || c == '\v')
            continue;
        if (c == '#' && line_start)
        {
            /* a preprocessor line, with its continuations */
            for (; i < n && (code[i] != '\n' || code[i - 1] == '\\'); i++)
                line += code[i] == '\n';
            i--;
            continue;
        }
        line_start = 0;
        if (c == '/' && i + 1 < n && code[i + 1] == '/')
        {
            for (; i + 1 < n && code[i + 1] != '\n'; i++) ;
            continue;
        }
        if (c == '/' && i + 1 < n && code[i + 1] == '*')
        {
            for (i += 2; i < n && !(code[i] == '*' && i + 1 < n && code[i + 1] == '/'); i++)
                line += code[i] == '\n';
            i++;
            continue;
        }
        if (depth == top && pending == 0)
        {
            pending = line;
            header = i;
        }
        if (c == '"' || c == '\'')
        {
            /* a C# verbatim string doubles its quotes instead of escaping them */
            int verbatim = c == '"' && i > 0 && code[i - 1] == '@';
            for (i++; i < n; i++)
            {
                if (code[i] == '\n')
                    line++;
                if (code[i] == '\\' && !verbatim)
                    line += code[++i] == '\n';
                else if (code[i] == c)
                {
                    if (!verbatim || code[i + 1] != c)
                        break;
                    i++;
                }
            }
        }
        else if (c == '{')
        {
            if (depth == top && at(code, n, header, namespace_word, 9) && !is_word(code[header + 9]))
                top++;
            else if (depth == top)
                lines[1 + count++] = pending;
            depth++;
            if (depth == top)
                pending = 0;
        }
        else if (c == '}' && depth > 0)
        {
            depth--;
            if (depth < top)
                top = depth;
            if (depth == top)
                pending = 0;
        }
        else if (c == ';' && depth == top)
            pending = 0;
    }
    lines[0] = count;
    return lines;
}
