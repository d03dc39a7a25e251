#!/usr/bin/env python3
"""Stands in for the TempPatrol instrument (a multi-channel temperature patrol meter), which
is not attached to these machines. It speaks the protocol as the program uses it:
identify 0x5A, Modbus 01/02/03/04/05/06/0F/10 over RTU and TCP, the
0xA1 stored-file commands (serial), over a pseudo-terminal, TCP, the HID stand-in's TCP link
and, for the WT220, UDP datagrams. Python 3 standard library only. Runs until SIGTERM/SIGINT.

  python3 stubs/device/device.py --model PZ1000 --chn 8 [--ver 0]
      [--serial PATH[:ADDR,ADDR...]]... [--tcp HOST:PORT]... [--hid HOST:PORT] [--udp] [--recs 12]

--serial: a pty linked at PATH, answering the slave addresses listed (default 1); Mono opens
  it only with LD_PRELOAD=stubs/device/libptyshim.so (ptyshim.c beside this file).
--tcp: a listener; raw identify first, then Modbus TCP, any unit id. --hid: the HidLibrary
  stand-in's link: each report is a 2-byte big-endian length + an RTU frame, both ways.
--udp: an 804-byte datagram to 127.0.0.1:503 about once a second (40 channels x 5 floats).
Prints "ready" once every link is up.

Each serial slave address (numbered k = 0, 1, ... over all --serial in order), each --tcp
listener (k = 0, 1, ... in order) and the HID link (k = 0) is a device of its own: its
channel n (1..chn) reads 20 + n + 30k + 0.4 sin(t/3 + n) degrees C, encoded as the program
decodes it, at the model's data_addr. Holding registers, input registers outside the
readings and coils keep what is written (time, alarm 0x1000+board*80, channel setup
0x2000+board*160). Where an 80-register alarm/setup block overlaps the readings (PZ1000
etc. at holding 0x1000), a read of exactly 80 registers at a block start gets the block,
unless it is the whole readings read (chn*data_len == 80). Each device holds two stored
files (PZ1000 layout, or the WT300S/WT310S or WT320S layout for those models), the first
with --recs records (default 12), the second with 7.
"""
import argparse, datetime, fcntl, math, os, select, signal, socket, struct, termios
import threading, time, tty

# serial_api.dev_conn_scb in order: manu_ser, dev_ser, read_code, data_addr, data_len,
# data_dot, data_type (1 float), universal_flag, time_addr
ROWS = [("WM-Y01", "WM-Y01", 4, 12, 2, 2, 0, 0, 4), ("PZ1000", "PZ1000", 3, 0x1000, 1, 1, 0, 0, 0),
        ("PZ1000S", "PZ1000S", 3, 0x1000, 1, 1, 0, 0, 0), ("PZ1000S", "PZ1000P", 3, 0x1000, 1, 1, 0, 0, 0),
        ("WT100", "WT100", 3, 0x1000, 1, 1, 0, 0, 4), ("WT100P", "WT100", 3, 0x1000, 1, 1, 0, 0, 4),
        ("WT100S", "WT100", 3, 0x1000, 1, 1, 0, 0, 4), ("WT200", "WT200", 3, 0x1000, 1, 1, 0, 0, 0x84),
        ("WT201", "WT201", 4, 0x110, 2, 2, 1, 0, 0), ("WT210", "WT210", 4, 0x48, 2, 2, 1, 1, 0),
        ("WT210E", "WT210", 4, 0x70, 2, 2, 1, 1, 0), ("WT210EX", "WT210", 4, 0xE8, 2, 2, 1, 1, 0),
        ("WT220", "WT220", 4, 0x48, 2, 2, 1, 1, 0), ("WT220E", "WT220", 4, 0x70, 2, 2, 1, 1, 0),
        ("WT300", "WT300", 4, 0x48, 2, 2, 1, 0, 0), ("WT310", "WT310", 4, 0x48, 2, 2, 1, 1, 0),
        ("WT300S", "WT300S", 4, 0x2A, 2, 2, 1, 0, 0), ("WT310S", "WT310S", 4, 0x2A, 2, 2, 1, 0, 0),
        ("WT320S", "WT320S", 4, 0x2A, 2, 2, 1, 1, 0), ("WM-Y02", "WM-Y02", 4, 12, 2, 1, 0, 0, 4),
        ("WM-Y03", "WM-Y03", 4, 12, 2, 2, 0, 0, 4), ("TDP200", "TDP200", 3, 0x1000, 1, 1, 0, 0, 4),
        ("MT500P", "MT500P", 3, 0x1000, 1, 1, 0, 0, 4), ("MT500S", "MT500S", 3, 0x1000, 1, 1, 0, 0, 4),
        ("WP18", "WP18", 4, 2, 2, 2, 0, 1, 2), ("MT500X", "MT500X", 3, 0x1000, 1, 1, 0, 0, 4),
        ("WT100E", "WT100E", 3, 0x1000, 2, 2, 0, 0, 4), ("IV580", "IV580", 3, 0x1000, 1, 1, 0, 0, 4)]


def crc16(b):  # GlobalVar.crc16: Modbus, sent low byte first; a good frame gives 0
    crc = 0xFFFF
    for x in b:
        crc ^= x
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return crc


def crc16_tst(b):  # serial_api.crc16_tst: the identify code
    r = 0xA5A5
    for x in b:
        r ^= x
        for _ in range(8):
            r = (r >> 1) ^ 0xB01F if r & 1 else r >> 1
    return r


def with_crc(b):
    c = crc16(b)
    return bytes(b) + bytes([c & 255, c >> 8])


def split_frame(buf):
    """('frame', length) for a CRC-good RTU request at buf[0], ('need', 0) or ('drop', 0)."""
    if len(buf) < 2:
        return 'need', 0
    fn = buf[1]
    if fn in (1, 2, 3, 4, 5, 6):
        lens = [8]
    elif fn in (0x0F, 0x10):
        if len(buf) < 7:
            return 'need', 0
        lens = [9 + buf[6]]
    elif fn == 0x5A:
        lens = [6]
    elif fn == 0xA1:
        lens = [8, 12]
    else:
        return 'drop', 0
    for n in lens:
        if len(buf) < n:
            return 'need', 0
        if crc16(buf[:n]) == 0:
            return 'frame', n
    return 'drop', 0


class Dev:
    def __init__(self, k, net):
        self.k, self.net = k, net
        self.hold, self.inp, self.coils = {}, {}, [False] * 64
        if DEV == 'WT320S':  # holding 6..65: 6 a channel, [1] unit (0 = C), [5] decimals
            for i in range(10):
                self.hold[6 + i * 6 + 5] = 2
        self.files = self.make_files()

    def temp(self, n, t):
        return 20 + n + 30 * self.k + 0.4 * math.sin(t / 3 + n)

    def live(self):  # the readings block at data_addr, as registers
        t, out = time.time(), []
        scale = 10 ** DOT if self.net and not UNIV else 100
        for n in range(1, NREAD + 1):
            v = self.temp(n, t)
            if DLEN == 1:
                out.append(round(v * 10) & 0xFFFF)
            elif DTYPE == 0:  # int32, high word first
                x = round(v * scale) & 0xFFFFFFFF
                out += [x >> 16, x & 0xFFFF]
            else:  # float: register j = low 16 bits, j+1 = high 16 bits
                x = struct.unpack('<I', struct.pack('<f', v))[0]
                out += [x & 0xFFFF, x >> 16]
        return out

    def read_regs(self, fn, start, cnt):
        table = self.hold if fn == 3 else self.inp
        live = self.live() if fn == RCODE else []
        block = fn == 3 and cnt == 80 and any(lo <= start < lo + 0x1000 and (start - lo) % 80 == 0
                                              for lo in (0x1000, 0x2000))
        if block and start == DADDR and cnt == len(live):
            block = False
        res = []
        for a in range(start, start + cnt):
            if not block and 0 <= a - DADDR < len(live):
                res.append(live[a - DADDR])
            elif fn == 4 and DEV in ('WT210', 'WT220') and 0x20 <= a < 0x20 + NCH:
                res.append(table.get(a, 0x0100))  # low byte unit index (0 = C), high byte decimals
            else:
                res.append(table.get(a, 0))
        return res

    def pdu(self, p):  # Modbus PDU in, answer PDU out
        fn = p[0]
        try:
            if fn in (1, 2):
                start, cnt = struct.unpack('>HH', p[1:5])
                bits = [start + i < 64 and self.coils[start + i] for i in range(cnt)]
                by = bytes(sum(1 << j for j in range(8) if i + j < cnt and bits[i + j])
                           for i in range(0, cnt, 8))
                return bytes([fn, len(by)]) + by
            if fn in (3, 4):
                start, cnt = struct.unpack('>HH', p[1:5])
                if not 1 <= cnt <= 125:
                    return bytes([fn | 0x80, 3])
                return bytes([fn, 2 * cnt]) + struct.pack('>%dH' % cnt, *self.read_regs(fn, start, cnt))
            if fn in (5, 6):
                a, v = struct.unpack('>HH', p[1:5])
                if fn == 6:
                    self.hold[a] = v
                elif a < 64:  # coil 0: the instrument's own recording
                    self.coils[a] = v == 0xFF00
                return p[:5]
            if fn == 0x0F:
                start, cnt = struct.unpack('>HH', p[1:5])
                for i in range(cnt):
                    if start + i < 64:
                        self.coils[start + i] = bool(p[6 + i // 8] >> (i % 8) & 1)
                return p[:5]
            if fn == 0x10:
                start, cnt = struct.unpack('>HH', p[1:5])
                for i, v in enumerate(struct.unpack('>%dH' % cnt, p[6:6 + 2 * cnt])):
                    self.hold[start + i] = v
                return p[:5]
        except (struct.error, IndexError):
            return bytes([fn | 0x80, 3])
        return bytes([fn | 0x80, 1])

    def identify(self, f):  # f: the request; the answer check_device_info accepts
        name = MODEL.encode()
        return with_crc(struct.pack('>BBHHHHHBB', f[0], 0x5A, crc16_tst(f[2:4]), NCH, 0, 0, VER, 0,
                                    len(name)) + name)

    def rtu(self, f, serial=True):  # a CRC-good RTU request in, the answer (or None) out
        if f[1] == 0x5A:
            return self.identify(f)
        if f[1] == 0xA1:
            return self.a1(f) if serial else None
        return with_crc(f[:1] + self.pdu(f[1:-2]))

    def make_files(self):
        chn = min(NCH, 10) if DEV in WT3 else min(NCH, 255)
        files = []
        for i, (when, iv, nrec) in enumerate([(datetime.datetime(2024, 5, 1, 8, 0, 0), 10, RECS),
                                              (datetime.datetime(2024, 5, 2, 9, 30, 0), 60, 7)]):
            recs = [[20 + n + 30 * self.k + 0.1 * r for n in range(1, chn + 1)] for r in range(nrec)]
            if i == 1:
                recs[2][0] = None  # one OL value
            files.append((when, iv, chn, recs))
        return files

    def a1(self, f):
        idx = f[3]
        if idx == 0:  # count (12 bytes); format (8 bytes)
            if len(f) == 8:
                self.files = []
            return with_crc(bytes([f[0], 0xA1, 0]) + struct.pack('>H', len(self.files)))
        if idx > len(self.files):
            return None
        when, iv, chn, recs = self.files[idx - 1]
        if len(f) == 8:  # the records, raw
            if DEV in WT3:
                return b''.join(struct.pack('<%df' % chn, *[math.nan if v is None else v for v in r])
                                for r in recs)
            return b''.join(struct.pack('<%dh' % chn, *[32767 if v is None else round(v * 10)
                                                         for v in r]) for r in recs)
        head = bytes([f[0], 0xA1, 0, chn])
        tm = struct.pack('>HBBBBB', when.year, when.month, when.day, when.hour, when.minute, when.second)
        if DEV == 'WT320S':  # 9 bytes a channel: 2 spare, decimals, 6-byte unit text
            body = (bytes([0, 0, 2]) + '℃'.encode().ljust(6, b'\0')) * chn + tm \
                + struct.pack('>Hi', iv, len(recs))
        elif DEV in WT3:  # sensor byte (type << 3) a channel, unit byte a channel
            body = bytes([0 << 3] * chn) + bytes([0] * chn) + tm + struct.pack('>Hi', iv, len(recs))
        else:  # 149 bytes: sensor, unit, yy MM dd HH mm ss, 0 + interval LE, 128 spare, count LE
            body = bytes([0, 0, when.year - 2000, when.month, when.day, when.hour, when.minute, when.second,
                          0]) \
                + struct.pack('<H', iv) + bytes(128) + struct.pack('<i', len(recs))
        return with_crc(head + body)


class Port:  # one pty; the slave side stays open here too (no EIO when the program reopens)
    def __init__(self, path, devs):
        self.path, self.devs = path, devs
        self.m, self.s = os.openpty()
        tty.setraw(self.s)
        os.set_blocking(self.m, False)
        self.name = os.ttyname(self.s)
        if os.path.lexists(path):
            os.unlink(path)
        os.symlink(self.name, path)
        self.buf, self.out, self.last_in, self.last_out = b'', b'', 0.0, 0.0

    def unread(self):
        return struct.unpack('i', fcntl.ioctl(self.s, termios.FIONREAD, b'\0\0\0\0'))[0]

    def send(self, ans):
        now = time.time()
        if now - self.last_out > 1.0 and (self.out or self.unread()):  # stale, nobody read it
            termios.tcflush(self.s, termios.TCIFLUSH)
            self.out = b''
        self.out += ans
        self.last_out = now
        self.flush()

    def flush(self):
        try:
            while self.out:
                self.out = self.out[os.write(self.m, self.out[:4096]):]
                self.last_out = time.time()
        except BlockingIOError:
            pass

    def parse(self):
        while True:
            kind, n = split_frame(self.buf)
            if kind == 'need':
                return
            if kind == 'drop':
                self.buf = self.buf[1:]
                continue
            f, self.buf = self.buf[:n], self.buf[n:]
            dev = self.devs.get(f[0])  # frames for slaves this port does not serve: ignored
            ans = dev.rtu(f) if dev else None
            if ans:
                self.send(ans)

    def poll(self, readable, now):
        if readable:
            try:
                d = os.read(self.m, 4096)
            except (BlockingIOError, OSError):
                d = b''
            if d:
                self.buf += d
                self.last_in = now
                self.parse()
        while self.buf and now - self.last_in > 0.3:  # a stalled partial frame: drop it
            self.buf = self.buf[1:]
            self.parse()
        self.flush()


def tcp_conn(c, dev):
    buf = b''
    with c:
        while True:
            try:
                d = c.recv(4096)
            except OSError:
                return
            if not d:
                return
            buf += d
            while True:
                if buf[:2] == b'\x01\x5a' and len(buf) >= 6 and crc16(buf[:6]) == 0:  # raw identify
                    c.sendall(dev.identify(buf[:6]))
                    buf = buf[6:]
                    continue
                if len(buf) < 8:
                    break
                tid, pid, ln = struct.unpack('>HHH', buf[:6])
                if pid != 0 or not 2 <= ln <= 254:
                    return  # not Modbus TCP: hang up
                if len(buf) < 6 + ln:
                    break
                unit, p, buf = buf[6], buf[7:6 + ln], buf[6 + ln:]
                ans = dev.pdu(p)
                c.sendall(struct.pack('>HHHB', tid, 0, len(ans) + 1, unit) + ans)


def hid_conn(c, dev):
    with c:
        f = c.makefile('rb')
        while True:
            h = f.read(2)
            if len(h) < 2:
                return
            rep = f.read(int.from_bytes(h, 'big'))
            kind, n = split_frame(rep)  # identify is 8 bytes (code at [6..7]); the CRC covers [0..5]
            if kind != 'frame' or rep[0] != 1:
                return
            ans = dev.rtu(rep[:n], serial=False)
            if ans is None:
                return
            c.sendall(len(ans).to_bytes(2, 'big') + ans)


def listen(hostport, handler, dev):
    host, port = hostport.rsplit(':', 1)
    s = socket.socket(socket.AF_INET, socket.SOCK_STREAM)
    s.setsockopt(socket.SOL_SOCKET, socket.SO_REUSEADDR, 1)
    s.bind((host, int(port)))
    s.listen(16)

    def loop():
        while True:
            try:
                c, _ = s.accept()
            except OSError:
                return
            threading.Thread(target=handler, args=(c, dev), daemon=True).start()
    threading.Thread(target=loop, daemon=True).start()
    return s


def udp_loop(s, dev, stop):  # DataUdp: start_row 0, end_row 4, 2 spare bytes, 40 x 5 floats LE
    n = 0
    while not stop.is_set():
        t, vals = time.time(), []
        for ch in range(1, 41):
            v = dev.temp(ch, t)
            vals += [v, v + 0.5, v - 0.5, v, float(n)]
        try:
            s.sendto(bytes([0, 4, 0, 0]) + struct.pack('<200f', *vals), ('127.0.0.1', 503))
        except OSError:
            pass
        n += 1
        stop.wait(1.0)


def main():
    global MODEL, NCH, VER, RECS, DEV, RCODE, DADDR, DLEN, DOT, DTYPE, UNIV, NREAD, WT3
    ap = argparse.ArgumentParser(description='Stands in for the TempPatrol instrument.')
    ap.add_argument('--model', default='PZ1000', choices=sorted({r[0] for r in ROWS}))
    ap.add_argument('--chn', type=int, default=8)
    ap.add_argument('--ver', type=lambda s: int(s, 0), default=0)
    ap.add_argument('--serial', action='append', default=[], metavar='PATH[:ADDR,...]')
    ap.add_argument('--tcp', action='append', default=[], metavar='HOST:PORT')
    ap.add_argument('--hid', metavar='HOST:PORT')
    ap.add_argument('--udp', action='store_true')
    ap.add_argument('--recs', type=int, default=12)
    a = ap.parse_args()
    MODEL, NCH, VER, RECS = a.model, a.chn, a.ver, a.recs
    i = [r[0] for r in ROWS].index(MODEL)  # the row check_device_info picks
    if MODEL in ('WT210', 'WT220') and VER >= 512:
        i += 1
    if MODEL == 'WT210' and VER >= 519:
        i += 1
    _, DEV, RCODE, DADDR, DLEN, DOT, DTYPE, UNIV, _ = ROWS[i]
    WT3 = ('WT300S', 'WT310S', 'WT320S')
    NREAD = max(NCH, 10) if DEV == 'WT320S' else NCH

    stop = threading.Event()
    for sig in (signal.SIGTERM, signal.SIGINT):
        signal.signal(sig, lambda *_: stop.set())
    ports, socks, k = [], [], 0
    try:
        for spec in a.serial:
            path, addrs = spec, [1]
            if ':' in spec and spec.rsplit(':', 1)[1].replace(',', '').isdigit():
                path, tail = spec.rsplit(':', 1)
                addrs = [int(x) for x in tail.split(',') if x]
            devs = {}
            for ad in addrs:
                devs[ad] = Dev(k, False)
                k += 1
            ports.append(Port(path, devs))
        for j, hp in enumerate(a.tcp):
            socks.append(listen(hp, tcp_conn, Dev(j, True)))
        if a.hid:
            socks.append(listen(a.hid, hid_conn, Dev(0, False)))
        if a.udp:
            u = socket.socket(socket.AF_INET, socket.SOCK_DGRAM)
            u.bind((a.tcp[0].rsplit(':', 1)[0] if a.tcp else '127.0.0.1', 0))
            socks.append(u)
            threading.Thread(target=udp_loop, args=(u, Dev(0, True), stop), daemon=True).start()
        print('ready', flush=True)
        while not stop.is_set():
            if not ports:
                stop.wait(0.2)
                continue
            w = [p.m for p in ports if p.out]
            try:
                r, _, _ = select.select([p.m for p in ports], w, [], 0.05)
            except InterruptedError:
                r = []
            now = time.time()
            for p in ports:
                p.poll(p.m in r, now)
    finally:
        for p in ports:
            try:
                if os.readlink(p.path) == p.name:
                    os.unlink(p.path)
            except OSError:
                pass
        for s in socks:
            s.close()


if __name__ == '__main__':
    main()
