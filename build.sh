#!/usr/bin/env bash
# Builds a site folder (default: src/): compiles the stand-ins in stubs/ into its Bin/ and copies
# jQuery, from the npm package, into its scripts/.
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
site="$(cd "${1:-$root/src}" && pwd)"

mkdir -p "$site/Bin" "$site/scripts"
for stub in "$root"/stubs/*/; do
   mcs -nologo -target:library -r:System.Web.dll -out:"$site/Bin/$(basename "$stub").dll" "$stub"*.cs
done

[ -f "$root/node_modules/jquery/dist/jquery.min.js" ] || (cd "$root" && npm ci --no-audit --no-fund)
cp "$root/node_modules/jquery/dist/jquery.min.js" "$site/scripts/"
