#!/usr/bin/env bash
# Builds, starts the stand-ins the tests need (the suppliers' stand-in), runs every test, stops them.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build FlightBooking.sln
export SUPPLIERS_URL=http://127.0.0.1:5100
dotnet stubs/Suppliers/bin/Debug/net10.0/Suppliers.dll --urls "$SUPPLIERS_URL" > /tmp/suppliers-stand-in.log 2>&1 &
stub=$!
trap 'kill $stub' EXIT
for i in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/5100) 2>/dev/null && break; sleep 0.2; done
dotnet test FlightBooking.sln --no-build
