#!/bin/bash
# Builds the stubs, starts the HTTP and FTP servers that the tests ask on 127.0.0.1 and runs the tests.
set -e
cd "$(dirname "$0")/.."
make -C stubs
export SERVED=$(mktemp -d)
chmod 755 $SERVED
head -c 3000 /dev/urandom > $SERVED/book.dpub
python3 -m http.server 18080 --bind 127.0.0.1 --directory $SERVED > /dev/null 2>&1 &
HTTP=$!
mkdir -p /var/run/vsftpd/empty
vsftpd -oanon_root=$SERVED tests/vsftpd.conf &
FTP=$!
trap "kill $HTTP $FTP" EXIT
LD_LIBRARY_PATH=$PWD/stubs dotnet test tests
