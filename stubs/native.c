/*
 * Stand-in for the Windows DLLs that TeltaFen calls through [DllImport], mapped in each
 * program's .exe.config (dllmap):
 *  - Kernel32.dll AllocConsole / FreeConsole: a Linux process already writes to its terminal,
 *    so there is no console to make or free; both answer FALSE (nothing done).
 *  - uxtheme.dll SetWindowTheme: there are no visual themes here; answers S_OK.
 *  - optipng.dll (sdk_opng_init / sdk_opng_parse_args / sdk_opng_process_files_s /
 *    sdk_opng_finish): hands the comma-separated files on to Debian's optipng program with
 *    the options that were given to sdk_opng_parse_args.
 */
#include <stdlib.h>
#include <string.h>
#include <spawn.h>
#include <sys/wait.h>

extern char **environ;

int AllocConsole(void) { return 0; }
int FreeConsole(void) { return 0; }
int SetWindowTheme(void *hwnd, const void *subAppName, const void *subIdList) { return 0; }

#define MAX_OPTIONS 32
static char *options[MAX_OPTIONS];
static int option_count = 0;

void sdk_opng_init(void) { }

void sdk_opng_finish(void)
{
    while (option_count > 0)
        free(options[--option_count]);
}

/* argv[0] is the program name; the rest are optipng options such as -o1 -quiet. */
void sdk_opng_parse_args(int argc, char **argv)
{
    sdk_opng_finish();
    for (int i = 1; i < argc && option_count < MAX_OPTIONS; i++)
        options[option_count++] = strdup(argv[i]);
}

/* Returns optipng's exit status, or -1 when it could not be run. */
int sdk_opng_process_files_s(const char *files)
{
    if (files == NULL || *files == '\0')
        return 0;
    char *list = strdup(files);
    int count = 1;
    for (const char *p = files; *p; p++)
        if (*p == ',') count++;
    char **argv = calloc(option_count + count + 2, sizeof(char *));
    int n = 0;
    argv[n++] = "optipng";
    for (int i = 0; i < option_count; i++)
        argv[n++] = options[i];
    for (char *file = strtok(list, ","); file != NULL; file = strtok(NULL, ","))
        argv[n++] = file;
    argv[n] = NULL;

    int status = -1;
    pid_t pid;
    if (posix_spawnp(&pid, "optipng", NULL, NULL, argv, environ) == 0 && waitpid(pid, &status, 0) == pid)
        status = WIFEXITED(status) ? WEXITSTATUS(status) : -1;
    else
        status = -1;
    free(argv);
    free(list);
    return status;
}
