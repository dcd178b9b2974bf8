/* Stand-in for the desktop's web browser, preloaded into Mono (LD_PRELOAD) by stubs/arcmap.
   Mono's Process.Start(url) runs the URL as a program: a path holding "http:/" passes as an
   executable file here, and running it prints the URL instead of opening a browser. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

static const char *url(const char *path) { return path ? strstr(path, "http:/") : NULL; }

int access(const char *path, int mode)
{
    if (url(path)) return 0;
    return ((int (*)(const char *, int))dlsym(RTLD_NEXT, "access"))(path, mode);
}

int stat(const char *path, struct stat *st)
{
    if (url(path)) { memset(st, 0, sizeof *st); st->st_mode = S_IFREG | 0755; return 0; }
    return ((int (*)(const char *, struct stat *))dlsym(RTLD_NEXT, "stat"))(path, st);
}

int execve(const char *path, char *const argv[], char *const envp[])
{
    const char *u = url(path);
    if (!u) return ((int (*)(const char *, char *const *, char *const *))dlsym(RTLD_NEXT, "execve"))(path, argv, envp);
    /* Joining the URL to a folder may fold its "//" into "/". */
    printf("http://%s\n", u + (u[6] == '/' ? 7 : 6));
    fflush(stdout);
    _exit(0);
}
