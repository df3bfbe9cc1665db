#!/usr/bin/env bash
# Builds the launcher, starts it through stubs/start under names made here, and checks what it prints.
# Starts the stand-in deployment server (stubs/serve) when nothing answers on port 80, and stops it again.
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/src" -nologo -v q || exit 1
passed=0 failed=0
start() { out=$("$root/stubs/start" "$1" </dev/null 2>&1); }
ok() { # DESCRIPTION STATUS
  if [ "$2" -eq 0 ]; then passed=$((passed + 1)); echo "ok: $1"
  else failed=$((failed + 1)); echo "FAIL: $1; it printed:"; printf '%s\n' "$out"; fi
}
answers() { (exec 3<>/dev/tcp/127.0.0.1/80) 2>/dev/null; }

start EDocCaller-LOCALHOST
grep -qxF "Invalid Argument." <<<"$out"; ok "a name of fewer than three parts is refused" $?
start EDocCaller-NOWHERE-1
grep -qxF "Invalid Organization Code." <<<"$out"; ok "an unknown organization is refused" $?

if ! answers; then
  "$root/stubs/serve" >/dev/null 2>&1 &
  trap "kill $!" EXIT
  for _ in $(seq 50); do answers && break; sleep 0.2; done
fi
cache=/VNAPPS/EDOC/LOCALHOST/cache.Caller
rm -rf "$cache"
start EDocCaller-LOCALHOST-1
[ -f "$cache/Caller.exe" ] && [ -f "$cache/Caller.exe.config" ] &&
  grep -qxF "Caller started with: http://localhost/DocClient/caller/Caller.application?code=DocClient" <<<"$out"
ok "version 1 is downloaded and Caller.exe started with the server's Caller.application" $?
start EDocCaller-LOCALHOST-9
grep -qxF "Unable to connect to server or this version does not match on the server." <<<"$out"
ok "a version the server lacks is refused" $?

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
