#!/usr/bin/env bash
# Stands in for the Active Directory domain controller that Exchange's transport agent asks:
# Debian's slapd on 127.0.0.1, with AD's attributes (ad.schema) and a small domain
# DC=example,DC=com (example.ldif). Installs slapd when missing, then starts it from a temp
# folder. Calling it again while it runs does nothing.
#   bash stubs/ActiveDirectory/start-slapd.sh
#   directory: LDAP://127.0.0.1:10389/DC=example,DC=com (anonymous read)
#   stop:      kill "$(cat /tmp/er-slapd/slapd.pid)"
# ER_AD_PORT and ER_AD_DIR change the port and the folder.
set -euo pipefail

HERE="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
PORT="${ER_AD_PORT:-10389}"
DIR="${ER_AD_DIR:-/tmp/er-slapd}"
URL="ldap://127.0.0.1:$PORT/"

if [ -f "$DIR/slapd.pid" ] && kill -0 "$(cat "$DIR/slapd.pid")" 2>/dev/null; then
    echo "slapd already runs at $URL"
    exit 0
fi

if [ ! -x /usr/sbin/slapd ] || ! command -v ldapsearch >/dev/null; then
    # No configuration of the package's own directory, and no daemon started by the package.
    echo "slapd slapd/no_configuration boolean true" | debconf-set-selections
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends slapd ldap-utils >/dev/null
fi

rm -rf "$DIR"
mkdir -p "$DIR/db"
cat > "$DIR/slapd.conf" <<CONF
include /etc/ldap/schema/core.schema
include /etc/ldap/schema/cosine.schema
include /etc/ldap/schema/inetorgperson.schema
include $HERE/ad.schema
pidfile $DIR/slapd.pid
argsfile $DIR/slapd.args
modulepath /usr/lib/ldap
moduleload back_mdb
database mdb
suffix "DC=example,DC=com"
rootdn "CN=admin,DC=example,DC=com"
directory $DIR/db
index objectClass,mail,proxyAddresses,member eq
CONF

/usr/sbin/slapadd -q -f "$DIR/slapd.conf" -l "$HERE/example.ldif"
/usr/sbin/slapd -f "$DIR/slapd.conf" -h "$URL"

for _ in $(seq 1 50); do
    if ldapsearch -x -LLL -H "$URL" -b "DC=example,DC=com" -s base dn >/dev/null 2>&1; then
        echo "slapd runs at $URL (pid $(cat "$DIR/slapd.pid"))"
        exit 0
    fi
    sleep 0.2
done
echo "slapd did not answer at $URL" >&2
exit 1
