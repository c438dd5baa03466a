#!/usr/bin/env bash
# Runs GitRevision as the README starts it, on repositories made here; last line: N passed, N failed.
cd "$(dirname "$0")/.." && dotnet build src -v q >/dev/null || exit 1
t=$(mktemp -d); pass=0; fail=0
check() { if eval "$2"; then ((pass++)); else ((fail++)); echo "FAIL: $1"; fi; }
run() { dotnet run --project src --no-build -- "$@" 2>&1; }
g() { git -C $t/$1 -c user.name=test -c user.email=test@test "${@:2}"; }
mkdir -p $t/two/sub $t/none $t/no; g two init -q; g none init -q
g two commit -q --allow-empty -m 1; g two commit -q --allow-empty -m 2
g two checkout -q -b side; g two commit -q --allow-empty -m 3; g two checkout -q -
echo 'r$WCREV$.$WCREV$' > $t/in
out=$(run $t/two/sub $t/in $t/out)
check "two commits on HEAD, from a subfolder" '[[ $(<$t/out) == r2.2 && $out == "Replaced \$WCREV\$ by 2" ]]'
run $t/none $t/in $t/out >/dev/null
check "no commits gives 0" '[[ $(<$t/out) == r0.0 ]]'
out=$(run $t/no $t/in $t/out.no)
check "no repository fails" '[[ $? != 0 && $out == *RepositoryNotFoundException* && ! -e $t/out.no ]]'
rm -rf $t; echo "$pass passed, $fail failed"; ((fail == 0))
