#!/usr/bin/env bash
# Builds the launcher, starts it through stubs/start under names made here, and checks what it prints.
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/src" -nologo -v q || exit 1
passed=0 failed=0
start() { out=$("$root/stubs/start" "$1" </dev/null 2>&1); }
ok() { # DESCRIPTION STATUS
  if [ "$2" -eq 0 ]; then passed=$((passed + 1)); echo "ok: $1"
  else failed=$((failed + 1)); echo "FAIL: $1; it printed:"; printf '%s\n' "$out"; fi
}

start EDocCaller-LOCALHOST
grep -qxF "Invalid Argument." <<<"$out"; ok "a name of fewer than three parts is refused" $?
start EDocCaller-NOWHERE-1
grep -qxF "Invalid Organization Code." <<<"$out"; ok "an unknown organization is refused" $?

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
