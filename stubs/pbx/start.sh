#!/usr/bin/env bash
# Stand-in for the Asterisk exchange on this machine: MariaDB on 127.0.0.1:3306 with the
# exchange's own tables, and OpenSSH on 127.0.0.1:2222 with a password login and the recordings
# folder. Installs what is missing; safe to run again.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
MYSQL_USER=pbx MYSQL_PASSWORD=pbx-mysql SSH_USER=pbx SSH_PASSWORD=pbx-ssh

missing=()
command -v mariadbd >/dev/null || missing+=(mariadb-server)
command -v sshd >/dev/null || missing+=(openssh-server)
command -v sqlite3 >/dev/null || missing+=(sqlite3)
if [ ${#missing[@]} -gt 0 ]; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${missing[@]}"
fi

# MariaDB
if ! mariadb -e 'SELECT 1' >/dev/null 2>&1; then
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld
  [ -d /var/lib/mysql/mysql ] || mariadb-install-db --user=mysql --datadir=/var/lib/mysql >/dev/null
  (mariadbd --user=mysql --bind-address=127.0.0.1 --port=3306 >/tmp/pbx-mariadb.log 2>&1 &)
  for _ in $(seq 60); do mariadb -e 'SELECT 1' >/dev/null 2>&1 && break; sleep 1; done
fi
mariadb <<SQL
CREATE USER IF NOT EXISTS '$MYSQL_USER'@'%' IDENTIFIED BY '$MYSQL_PASSWORD';
CREATE USER IF NOT EXISTS '$MYSQL_USER'@'localhost' IDENTIFIED BY '$MYSQL_PASSWORD';
GRANT ALL PRIVILEGES ON *.* TO '$MYSQL_USER'@'%' WITH GRANT OPTION;
GRANT ALL PRIVILEGES ON *.* TO '$MYSQL_USER'@'localhost' WITH GRANT OPTION;
SQL
mariadb < "$here/exchange.sql"

# OpenSSH
id "$SSH_USER" >/dev/null 2>&1 || useradd -m -s /bin/bash "$SSH_USER"
echo "$SSH_USER:$SSH_PASSWORD" | chpasswd
mkdir -p /var/spool/asterisk/monitor /run/sshd
chown -R "$SSH_USER" /var/spool/asterisk/monitor
ssh-keygen -A >/dev/null
if ! (exec 3<>/dev/tcp/127.0.0.1/2222) 2>/dev/null; then
  /usr/sbin/sshd -p 2222 -o ListenAddress=127.0.0.1 -o PasswordAuthentication=yes -o KbdInteractiveAuthentication=yes
fi
echo "exchange stand-in: MariaDB 127.0.0.1:3306 ($MYSQL_USER/$MYSQL_PASSWORD), SSH 127.0.0.1:2222 ($SSH_USER/$SSH_PASSWORD)"
