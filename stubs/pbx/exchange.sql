-- The exchange's own tables that the library reads (FreePBX's asterisk.users and
-- asterisk.queues_config, Asterisk's asteriskcdrdb.cdr), with the columns it reads.
CREATE DATABASE IF NOT EXISTS asterisk;
CREATE DATABASE IF NOT EXISTS asteriskcdrdb;
CREATE TABLE IF NOT EXISTS asterisk.users (
  extension VARCHAR(20) NOT NULL PRIMARY KEY,
  password VARCHAR(20) NOT NULL DEFAULT '',
  name VARCHAR(50) NOT NULL DEFAULT ''
) CHARACTER SET utf8mb4;
CREATE TABLE IF NOT EXISTS asterisk.queues_config (
  extension VARCHAR(20) NOT NULL PRIMARY KEY,
  descr VARCHAR(35) NOT NULL DEFAULT ''
) CHARACTER SET utf8mb4;
CREATE TABLE IF NOT EXISTS asteriskcdrdb.cdr (
  calldate DATETIME NOT NULL,
  clid VARCHAR(80) NOT NULL DEFAULT '',
  src VARCHAR(80) NOT NULL DEFAULT '',
  dst VARCHAR(80) NOT NULL DEFAULT '',
  dcontext VARCHAR(80) NOT NULL DEFAULT '',
  channel VARCHAR(80) NOT NULL DEFAULT '',
  dstchannel VARCHAR(80) NOT NULL DEFAULT '',
  lastapp VARCHAR(80) NOT NULL DEFAULT '',
  lastdata VARCHAR(80) NOT NULL DEFAULT '',
  duration INT NOT NULL DEFAULT 0,
  billsec INT NOT NULL DEFAULT 0,
  disposition VARCHAR(45) NOT NULL DEFAULT '',
  uniqueid VARCHAR(32) NOT NULL DEFAULT '',
  did VARCHAR(50) NOT NULL DEFAULT '',
  recordingfile VARCHAR(255) NOT NULL DEFAULT '',
  cnum VARCHAR(80) NOT NULL DEFAULT '',
  cnam VARCHAR(80) NOT NULL DEFAULT '',
  outbound_cnum VARCHAR(80) NOT NULL DEFAULT '',
  linkedid VARCHAR(32) NOT NULL DEFAULT '',
  KEY calldate (calldate)
) CHARACTER SET utf8mb4;
