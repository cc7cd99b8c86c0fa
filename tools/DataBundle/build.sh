#!/usr/bin/env bash
# Builds the `data` asset bundle (a zip whose entries follow the Resources naming) from the word list beside this script.
set -euo pipefail
cd "$(dirname "$0")"
out=../../Assets/StreamingAssets/Android/data
rm -f "$out"
zip -X -q - keyWords.txt > "$out"
