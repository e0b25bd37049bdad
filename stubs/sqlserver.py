#!/usr/bin/env python3
"""Stand-in for SQL Server, which can't be had here: as much TDS 7.4 as Mono's SqlClient uses to
run a parameterized INSERT through sp_executesql. No encryption, no authentication check.

Usage: python3 stubs/sqlserver.py PORT SCHEMA.sql ROWS.jsonl
Creates the tables of the CREATE TABLE statements in SCHEMA.sql. INSERT INTO t (columns) VALUES
(@parameters and GETDATE()) appends the row to ROWS.jsonl as one JSON line; an unknown table or
column is answered with a TDS error."""
import datetime, json, re, socketserver, struct, sys

PORT, SCHEMA, ROWS = int(sys.argv[1]), sys.argv[2], sys.argv[3]
PRELOGIN, LOGIN7, RPC, REPLY = 0x12, 0x10, 0x03, 0x04
INTN, NVARCHAR = 0x26, 0xE7
PLP_NULL = 0xFFFFFFFFFFFFFFFF
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # SQL_Latin1_General_CP1_CI_AS

TABLES = {}
for table, body in re.findall(r"CREATE\s+TABLE\s+\[?(\w+)\]?\s*\((.*?)\)\s*;", open(SCHEMA).read(), re.I | re.S):
    TABLES[table.lower()] = {c.lower(): c for c in re.findall(r"^\s*\[?(\w+)\]?\s+[A-Za-z]", body, re.M)
                             if c.upper() not in ("PRIMARY", "CONSTRAINT", "UNIQUE")}


class SqlError(Exception):
    def __init__(self, number, text):
        super().__init__(text)
        self.number = number


def b_varchar(text):
    return bytes([len(text)]) + text.encode("utf-16-le")


def done(token=0xFD, status=0, rowcount=0):
    return struct.pack("<BHHQ", token, status, 0xC3 if rowcount else 0, rowcount)


def error(number, text):
    body = struct.pack("<iBBH", number, 1, 16, len(text)) + text.encode("utf-16-le")
    body += b_varchar("sqlserver.py") + b_varchar("") + struct.pack("<i", 1)
    return struct.pack("<BH", 0xAA, len(body)) + body


class Reader:
    def __init__(self, data):
        self.data, self.at = data, 0

    def take(self, n):
        self.at += n
        return self.data[self.at - n:self.at]

    def unpack(self, fmt):
        return struct.unpack("<" + fmt, self.take(struct.calcsize("<" + fmt)))[0]

    def value(self):
        kind = self.unpack("B")
        if kind == INTN:
            self.take(1)
            size = self.unpack("B")
            return int.from_bytes(self.take(size), "little", signed=True) if size else None
        if kind != NVARCHAR:
            raise SqlError(8016, "The stand-in takes INT and NVARCHAR parameters only.")
        maxlen = self.unpack("H")
        self.take(5)
        if maxlen != 0xFFFF:
            size = self.unpack("H")
            return None if size == 0xFFFF else self.take(size).decode("utf-16-le")
        if self.unpack("Q") == PLP_NULL:
            return None
        chunks = b""
        while True:
            size = self.unpack("I")
            if not size:
                return chunks.decode("utf-16-le")
            chunks += self.take(size)


def rpc(data):
    r = Reader(data)
    r.take(r.unpack("I") - 4)  # ALL_HEADERS
    if r.unpack("H") != 0xFFFF or r.unpack("H") != 10:
        raise SqlError(2812, "The stand-in runs sp_executesql only.")
    r.take(2)
    statement, params = [], {}  # the unnamed parameters: the statement, then its declarations
    while r.at < len(data):
        name = r.take(r.unpack("B") * 2).decode("utf-16-le").lower()
        r.take(1)
        value = r.value()
        if name:
            params[name] = value
        else:
            statement.append(value)
    return insert(statement[0], params)


def insert(sql, params):
    m = re.match(r"\s*INSERT\s+INTO\s+\[?(\w+)\]?\s*\((.*?)\)\s*VALUES\s*\((.*)\)\s*;?\s*$", sql, re.I | re.S)
    if not m:
        raise SqlError(102, "The stand-in runs INSERT INTO t (columns) VALUES (...) only.")
    table = TABLES.get(m.group(1).lower())
    if table is None:
        raise SqlError(208, "Invalid object name '%s'." % m.group(1))
    row = {}
    for column, value in zip(m.group(2).split(","), m.group(3).split(",")):
        column, value = column.strip().strip("[]"), value.strip()
        if column.lower() not in table:
            raise SqlError(207, "Invalid column name '%s'." % column)
        if value.upper() == "GETDATE()":
            row[table[column.lower()]] = datetime.datetime.now().isoformat(sep=" ", timespec="milliseconds")
        elif value.lower() in params:
            row[table[column.lower()]] = params[value.lower()]
        else:
            raise SqlError(137, "Must declare the scalar variable \"%s\"." % value)
    with open(ROWS, "a", encoding="utf-8") as rows:
        rows.write(json.dumps(row, ensure_ascii=False) + "\n")
    return done(0xFF, 0x10, 1) + struct.pack("<Bi", 0x79, 0) + done(0xFE)


class Tds(socketserver.BaseRequestHandler):
    def read_message(self):
        kind, data = None, b""
        while True:
            header = self.request.recv(8, 0x100)  # MSG_WAITALL
            if len(header) < 8:
                return None, None
            kind, status, length = struct.unpack(">BBH", header[:4])
            data += self.request.recv(length - 8, 0x100)
            if status & 1:
                return kind, data

    def handle(self):
        while True:
            kind, data = self.read_message()
            if kind is None:
                return
            if kind == PRELOGIN:
                options = [(0, bytes([14, 0, 0, 0, 0, 0])), (1, b"\x02"), (2, b"\x00"), (3, b""), (4, b"\x00")]
                offset, head, body = 5 * len(options) + 1, b"", b""
                for token, value in options:
                    head += struct.pack(">BHH", token, offset + len(body), len(value))
                    body += value
                reply = head + b"\xff" + body
            elif kind == LOGIN7:
                env = struct.pack("<BHBB", 0xE3, 8, 7, 5) + COLLATION + b"\x00"
                ack = struct.pack("<B", 1) + bytes([0x74, 0, 0, 4]) + b_varchar("sqlserver.py") + bytes([14, 0, 0, 0])
                reply = env + struct.pack("<BH", 0xAD, len(ack)) + ack + done()
            elif kind == RPC:
                try:
                    reply = rpc(data)
                except SqlError as e:
                    reply = error(e.number, str(e)) + done(0xFE, 0x02)
            else:
                reply = done(status=0x20 if kind == 0x06 else 0)
            self.request.sendall(struct.pack(">BBHHBB", REPLY, 1, len(reply) + 8, 0, 1, 0) + reply)


socketserver.ThreadingTCPServer.allow_reuse_address = True
socketserver.ThreadingTCPServer(("127.0.0.1", PORT), Tds).serve_forever()
