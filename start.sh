#!/usr/bin/env bash
# Builds the tool, puts the module and the section handler into the served site's bin (where IIS
# would take them from the GAC), and serves the site at http://127.0.0.1:8080/ and the tool at
# http://127.0.0.1:8080/WSAdminTool/ through fastcgi-mono-server4 behind nginx, until Ctrl-C.
set -e
cd "$(dirname "$0")"
dotnet build WSAdmin.slnx
mkdir -p stubs/wwwroot/bin
cp Microsoft.IXTAVIO.Samples.WebServices.WSAdminTool/bin/Debug/net48/DisableService.dll Microsoft.IXTAVIO.Samples.WebServices.WSAdminConfigHandlers/bin/Debug/net48/WSAdminConfigHandlers.dll stubs/wwwroot/bin/
export MONO_IOMAP=all IIS_METABASE="$PWD/stubs/MetaBase.xml"
trap 'kill $(jobs -p) 2>/dev/null' EXIT
fastcgi-mono-server4 /applications=/:"$PWD/stubs/wwwroot",/WSAdminTool:"$PWD/WSAdminTool/src" /socket=tcp:127.0.0.1:9000 &
nginx -p "$PWD/" -c stubs/nginx.conf -e stderr &
echo "The tool is at http://127.0.0.1:8080/WSAdminTool/ (Ctrl-C stops it)"
wait
