/* Заглушка ODBC-драйвера Firebird: все вызовы идут в драйвер SQLite (libsqlite3odbc.so),
   база из DbName - файл SQLite. Переписаны только SQLDriverConnect и SQLColAttribute. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

typedef short (*connect_t)(void *, void *, char *, short, char *, short, short *, unsigned short);
typedef short (*attr_t)(void *, unsigned short, unsigned short, void *, short, short *, long *);

/* драйвер SQLite берёт базу только из Database */
short SQLDriverConnect(void *dbc, void *wnd, char *in, short inLen, char *out, short outMax, short *outLen, unsigned short completion)
{
    char src[2048], conn[4096];
    snprintf(src, sizeof src, "%.*s", inLen < 0 ? (int)strlen(in) : inLen, in);
    const char *db = strstr(src, "DbName=");
    db = db ? db + 7 : "";
    snprintf(conn, sizeof conn, "Database=%.*s;%s", (int)strcspn(db, ";"), db, src);
    connect_t next = (connect_t)dlsym(RTLD_NEXT, "SQLDriverConnect");
    return next(dbc, wnd, conn, -3, out, outMax, outLen, completion);
}

/* SQL_DESC_CONCISE_TYPE (2) драйвер SQLite даёт неверно, берём SQL_DESC_TYPE (1002) */
short SQLColAttribute(void *stmt, unsigned short col, unsigned short field, void *chr, short len, short *outLen, long *num)
{
    attr_t next = (attr_t)dlsym(RTLD_NEXT, "SQLColAttribute");
    return next(stmt, col, field == 2 ? 1002 : field, chr, len, outLen, num);
}
