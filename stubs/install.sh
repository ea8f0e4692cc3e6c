#!/bin/bash
# Собирает заглушку ODBC-драйвера Firebird (fbodbc.c) и регистрирует её в unixODBC.
set -e
cd "$(dirname "$0")"
dir=$(dirname "$(dpkg -L libsqliteodbc | grep '/libsqlite3odbc\.so$')")
gcc -shared -fPIC -o libfbodbc.so fbodbc.c -Wl,--no-as-needed "$dir/libsqlite3odbc.so" -Wl,-rpath,"$dir" -ldl
printf '[Firebird/InterBase(r) driver]\nDriver=%s/libfbodbc.so\n' "$PWD" | odbcinst -i -d -r
