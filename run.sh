#!/usr/bin/env bash
# ./run.sh test   install what is missing, start MariaDB, load the schema and sample rows, build and run the tests
# ./run.sh start  the same set-up, then the insurance platform stand-in and the host example
set -euo pipefail
cd "$(dirname "$0")"
missing=""
for p in mono-devel libmono-system-windows-forms4.0-cil libgdiplus xvfb xauth mariadb-server; do
  dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
mysqladmin ping >/dev/null 2>&1 || service mariadb start >/dev/null
mysql < src/db/aldazo.sql
case "${1:-}" in
  test)
    xvfb-run -a dotnet test tests ;;
  start)
    dotnet build -v q stubs/Platform && dotnet build -v q example/Host
    port=$(sed -n 's|^url=.*:\([0-9]*\)/.*|\1|p' src/ZnIgdjm.ini)
    mono stubs/Platform/bin/Debug/net48/Platform.exe "$port" &
    trap 'kill $!' EXIT
    if [ -n "${DISPLAY:-}" ]; then mono example/Host/bin/Debug/net48/Host.exe; else xvfb-run -a mono example/Host/bin/Debug/net48/Host.exe; fi ;;
  *)
    echo "usage: ./run.sh test|start" >&2; exit 2 ;;
esac
