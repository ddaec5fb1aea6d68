#!/usr/bin/env bash
# The project's one test command: as root on a clean Debian machine it installs what the tests
# need, starts MariaDB on 127.0.0.1 with db/schema.sql and the local servers, and runs dotnet test.
set -euo pipefail
cd "$(dirname "$0")/.."
work=/tmp/ralnevik-test
mkdir -p "$work"

if ! command -v mariadbd >/dev/null; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q mariadb-server
fi

if ! /usr/bin/python3 -c 'import aiosmtpd' 2>/dev/null || ! command -v openssl >/dev/null || ! command -v update-ca-certificates >/dev/null; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q python3-aiosmtpd openssl ca-certificates
fi

if ! mariadb-admin ping >/dev/null 2>&1; then
  service mariadb start || (mariadbd-safe --bind-address=127.0.0.1 >/dev/null 2>&1 &)
  for i in $(seq 30); do mariadb-admin ping >/dev/null 2>&1 && break; sleep 1; done
fi

mariadb <<'SQL'
DROP DATABASE IF EXISTS ralnevik;
CREATE DATABASE ralnevik CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci;
CREATE USER IF NOT EXISTS 'ralnevik'@'localhost' IDENTIFIED BY 'ralnevik';
CREATE USER IF NOT EXISTS 'ralnevik'@'127.0.0.1' IDENTIFIED BY 'ralnevik';
GRANT ALL ON ralnevik.* TO 'ralnevik'@'localhost';
GRANT ALL ON ralnevik.* TO 'ralnevik'@'127.0.0.1';
SQL
mariadb ralnevik < db/schema.sql

pids=()
trap 'kill "${pids[@]}" 2>/dev/null || true' EXIT
wait_port() { for i in $(seq 50); do (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return; sleep 0.2; done; echo "nothing on port $1"; exit 1; }

# imgPath and BaseUrl: a static file server of the tests' files.
/usr/bin/python3 -m http.server 8765 --bind 127.0.0.1 --directory tests/RalneVik.Library.Tests/www >"$work/http.log" 2>&1 &
pids+=($!)
wait_port 8765

# smtpservernorply: an SMTP stand-in with STARTTLS under a self-signed certificate for localhost
# that the machine trusts; every message lands in the Maildir $work/mail.
tls=/etc/ralnevik-smtp
if [ ! -f /usr/local/share/ca-certificates/ralnevik-smtp.crt ] || [ ! -f $tls/key.pem ]; then
  mkdir -p $tls
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj /CN=localhost -addext subjectAltName=DNS:localhost \
    -keyout $tls/key.pem -out $tls/cert.pem 2>/dev/null
  cp $tls/cert.pem /usr/local/share/ca-certificates/ralnevik-smtp.crt
  update-ca-certificates >/dev/null
fi
rm -rf "$work/mail"
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:8025 --tlscert $tls/cert.pem --tlskey $tls/key.pem \
  -c aiosmtpd.handlers.Mailbox "$work/mail" >"$work/smtp.log" 2>&1 &
pids+=($!)
wait_port 8025

dotnet test tests/RalneVik.Library.Tests
