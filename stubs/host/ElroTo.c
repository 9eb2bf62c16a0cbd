/*
 * Stand-in for the Windows loader of ElroTo.exe: a native program named ElroTo that runs
 * ElroTo.exe from its own folder through Mono's own entry point. Mono names another process after
 * its executable, so under "mono ElroTo.exe" every copy is named mono-sgen and the single-copy
 * check in Program.Main finds none; started through this host, each copy is named ElroTo as on
 * Windows. Built as ElroTo beside ElroTo.exe.
 */
#include <limits.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>

int mono_main(int argc, char *argv[]);

int main(int argc, char *argv[])
{
    char dir[PATH_MAX], exe[PATH_MAX + 16];
    char *args[] = { argv[0], exe, NULL };
    ssize_t n = readlink("/proc/self/exe", dir, sizeof dir - 1);
    if (n <= 0)
        return 1;
    dir[n] = 0;
    *strrchr(dir, '/') = 0;
    snprintf(exe, sizeof exe, "%s/ElroTo.exe", dir);
    return mono_main(2, args);
}
