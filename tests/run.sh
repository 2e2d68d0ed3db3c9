#!/usr/bin/env bash
# Builds the program, starts the Satin stand-in and runs the program as a user would.
cd "$(dirname "$0")/.."
t=$(mktemp -d)
python3 stubs/satin_server.py 8765 $t/store.json 2>/dev/null &
trap "kill $!; rm -rf $t" EXIT
dotnet build -c Release -o out src >/dev/null || exit 1
export SATIN_URL=http://127.0.0.1:8765/
pass=0 fail=0
ok() { if [ $? = 0 ]; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; fi; }
run() { # the exit code wanted, then the arguments
    ./out/satin-ticket-set path=$t "${@:2}" >$t/out
    [ $? = $1 ]; ok "exit $1: ${*:2}"
}
has() { grep -qF -- "$2" $1; ok "$1 lacks $2"; }

run 247 help; has $t/out "mode (mandatory) update/delete"
run 244 site#=1; has $t/ticket-set.txt "Error: missing mode="
run 1 mode=update site#=1234567889 update=2026/12/13 "name=Demonstration Motor Inn"
has $t/store.json '"1234567889": {"update": "2026/12/13", "name": "Demonstration Motor Inn"}'
has $t/ticket-set.txt "name=Demonstration Motor Inn"
echo "site#=22|update=2026/12/14|name=A=B|" >$t/c.txt
run 1 mode=update site#=5 command=$t/c.txt; has $t/store.json '"22": {"update": "2026/12/14", "name": "A"}'
run 245 mode=update command=$t/none.txt
run 1 mode=delete site#=22; has $t/store.json 'Inn"}}'
SATIN_URL=http://127.0.0.1:1/ run 209 mode=update

echo "$pass passed, $fail failed"
[ $fail = 0 ]
