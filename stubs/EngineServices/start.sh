#!/usr/bin/env bash
# Stands in for the engine's SettingsStorage and Sent Items Updater WCF services: builds
# EngineServices.exe and starts it in the background on 127.0.0.1, keeping what is uploaded as XML
# files in a folder. Calling it again while it runs does nothing.
#   bash stubs/EngineServices/start.sh
#   services: http://127.0.0.1:18731/ER.Engine/SettingsStorage/NoAuth and
#             http://127.0.0.1:18731/ER.SentItemsUpdater (the loader's stand-alone addresses)
#   uploads:  /tmp/er-engine-services (ExchangeRules.3.xml, AdvancedSettings.xml,
#             SecuritySettings.xml, PhrasesDatabase.xml, SentItemsUpdater.xml)
#   stop:     kill "$(cat /tmp/er-engine-services/services.pid)"
# ER_ENGINE_DIR changes the folder.
set -euo pipefail

HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
DIR="${ER_ENGINE_DIR:-/tmp/er-engine-services}"
URL="http://127.0.0.1:18731/"

if [ -f "$DIR/services.pid" ] && kill -0 "$(cat "$DIR/services.pid")" 2>/dev/null; then
    echo "the engine services' stand-ins already run at $URL"
    exit 0
fi

dotnet build -v q -nologo "$HERE/EngineServices.csproj" >/dev/null
rm -rf "$DIR"
mkdir -p "$DIR"
nohup mono "$HERE/bin/Debug/net48/EngineServices.exe" "$DIR" "$URL" >"$DIR/services.log" 2>&1 &
echo $! >"$DIR/services.pid"

for _ in $(seq 1 50); do
    if grep -q "SettingsStorage at" "$DIR/services.log"; then
        echo "the engine services' stand-ins run at $URL (pid $(cat "$DIR/services.pid")), uploads in $DIR"
        exit 0
    fi
    sleep 0.2
done
cat "$DIR/services.log" >&2
echo "the engine services' stand-ins did not start at $URL" >&2
exit 1
