#!/bin/bash
# usage: converge.sh ROOT - rebuilds the library, adding failing files to their part's Excluded.props until it builds
here=$(cd "$(dirname "$0")" && pwd); root=${1:-.}; cd $root
cd Library
for i in $(seq 1 60); do dotnet build --no-restore -v q -clp:NoSummary > /tmp/conv.$$.log 2>&1; e=$(grep -c ': error ' /tmp/conv.$$.log); echo -n "$i:$e "; [ "$e" = 0 ] && break; python3 "$here/exclude.py" "$(cd ..; pwd)" /tmp/conv.$$.log >/dev/null; done; echo
grep -h 'Compile Remove' ../0*/Excluded.props | wc -l
