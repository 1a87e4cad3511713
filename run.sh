#!/usr/bin/env bash
# Builds BikeDashboard and the native stand-ins from stubs/native, makes the phone's startup
# folder, then starts the program under Mono. GPSAPI_FIXES_FILE may name a fixes file.
set -e
cd "$(dirname "$0")"
out=BikeDashboard/bin/Debug/net48
dotnet build BikeDashboard/BikeDashboard.csproj -nologo -v q
gcc -shared -fPIC -o $out/libgpsapi.so stubs/native/gpsapi.c
gcc -shared -fPIC -o $out/libcoredll.so stubs/native/coredll.c
ln -sf libcoredll.so $out/libCoreDll.so
mkdir -p /Windows/Startup
export MONO_IOMAP=all
exec mono $out/BikeDashboard.exe
