#!/usr/bin/env bash
# Builds, starts the stand-ins the tests need (the suppliers' stand-in, and Debian's python3-aiosmtpd as the
# SMTP server with STARTTLS on a self-signed localhost certificate), runs every test, stops them.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build FlightBooking.sln
export SUPPLIERS_URL=http://127.0.0.1:5100
dotnet stubs/Suppliers/bin/Debug/net10.0/Suppliers.dll --urls "$SUPPLIERS_URL" > /tmp/suppliers-stand-in.log 2>&1 &
stub=$!
smtp=$(mktemp -d)
openssl req -x509 -newkey rsa:2048 -nodes -keyout "$smtp/key.pem" -out "$smtp/cert.pem" -days 2 \
  -subj /CN=localhost -addext subjectAltName=DNS:localhost 2>/dev/null
export SMTP_PORT=2526 SMTP_MAILDIR="$smtp/mail" SSL_CERT_FILE="$smtp/cert.pem"
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:$SMTP_PORT --tlscert "$smtp/cert.pem" --tlskey "$smtp/key.pem" \
  -c aiosmtpd.handlers.Mailbox "$SMTP_MAILDIR" > "$smtp/log" 2>&1 &
mail=$!
trap 'kill $stub $mail' EXIT
for port in 5100 $SMTP_PORT; do
  for i in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
done
dotnet test FlightBooking.sln --no-build
