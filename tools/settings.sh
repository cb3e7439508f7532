#!/bin/bash
# Writes the suite's registry settings (HKLM\SOFTWARE\ZenbeFen\Zyntron) for Mono, which keeps the
# registry below $MONO_REGISTRY_PATH. Usage: tools/settings.sh Name=value ... (integers as Name=#5).
set -e
: "${MONO_REGISTRY_PATH:?set MONO_REGISTRY_PATH first}"
dir="$MONO_REGISTRY_PATH/LocalMachine/software/zenbefen/zyntron"
mkdir -p "$dir"
file="$dir/values.xml"
declare -A values
if [ -f "$file" ]; then
    while IFS=$'\t' read -r name type value; do
        [ -n "$name" ] && values[$name]="$type	$value"
    done < <(sed -n 's/.*<value name="\([^"]*\)"/\1/p;s/^type="\([^"]*\)">\(.*\)<\/value>/\t\1\t\2/p' "$file" | paste -d '' - -)
fi
for arg in "$@"; do
    name="${arg%%=*}"; value="${arg#*=}"
    if [[ "$value" == \#* ]]; then values[$name]="int	${value#\#}"; else values[$name]="string	$value"; fi
done
{
    echo "<values>"
    for name in "${!values[@]}"; do
        IFS=$'\t' read -r type value <<< "${values[$name]}"
        printf '<value name="%s"\ntype="%s">%s</value>\n' "$name" "$type" "$value"
    done
    echo "</values>"
} > "$file"
