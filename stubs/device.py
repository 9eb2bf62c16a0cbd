#!/usr/bin/env python3
"""Device stand-in for ElroTo: a folder that holds what a T3V1 or T4V1 notebook's USB drive holds,
plus the file .pnpdeviceid with the drive's PnP device id, which the System.Management stand-in
reads. Plugging the device in serves the folder at the mount point through a pass-through FUSE
file system (root only; /usr/bin/python3 with Debian's python3-fusepy runs it). Pulling it out
first makes every call on that file system fail with EIO, open files included, as on a drive
that is gone, then unmounts it lazily, so files the program still holds open do not keep it in.

  device.py make DIR T4V1|T3V1      make a device with an empty notebook database from the template
  device.py plug DIR MOUNTPOINT     plug it in
  device.py pull MOUNTPOINT         pull it out
  device.py serve DIR MOUNTPOINT    the file system itself, run by plug
  device.py fill DB TITLE PAGES [--lock PASSWORD] [--cover N] [--template N] [--date MS]
                                    add a notebook to a device's or a backup's database
fill writes a notebook of the database's own version (T4: version 2, T3: version 1) with PAGES
pages: coloured strokes in the page format of stubs/FileFormat, an image on page 1, a PNG
thumbnail per page, and page 2 untitled and linked to page 1. A T4 notebook given a password is
locked with lock_key = MD5(book_date + "," + password), as the program checks it.
"""
import argparse
import errno
import hashlib
import os
import random
import shutil
import signal
import sqlite3
import struct
import subprocess
import threading
import time
import zlib

HERE = os.path.dirname(os.path.abspath(__file__))
DB_PATHS = {'T4V1': 'AppFiles/com.melbevan.notepad/notepad.db',
            'T3V1': 'eben/com.melbevan.notepad/notepad.db'}
# Codes of obnovikCreatImageT4.
START_TAG, END_TAG, ATTRIBUTE = 3, 4, 5
SVG_RECT, TRANSFORM, STROKE, STROKES, IMAGE = 2, 49, 57, 58, 60
IMAGE_SOURCE, STROKE_WIDTH, STROKE_COLOR, PATH_DATA, SVG = 77, 81, 82, 83, 85
COLOURS = [0xFF1F4E9A, 0xFFC0392B, 0xFF27AE60, 0xFF000000, 0xFF8E44AD]
THUMB = (150, 184)


def make(folder, model):
    db = os.path.join(folder, DB_PATHS[model])
    os.makedirs(os.path.dirname(db), exist_ok=True)
    shutil.copyfile(os.path.join(HERE, '..', 'src', model[:2] + 'notepad.db'), db)
    with open(os.path.join(folder, '.pnpdeviceid'), 'w') as f:
        f.write('USBSTOR\\DISK&VEN_PEN&PROD_NOTEBOOK&REV_1.00\\%s&0\n' % model)
    print(db)


class Drive:
    """The calls of the file system, each passed on to the device folder; once pulled, each fails."""
    use_ns = True

    def __init__(self, folder):
        self.folder, self.pulled = folder, False

    def __call__(self, op, path, *args):
        if self.pulled:
            raise OSError(errno.EIO, 'the device was pulled out')
        return getattr(self, op)(self.folder + path, *args)

    def getattr(self, path, fh=None):
        st = os.fstat(fh) if fh else os.lstat(path)
        return dict(st_mode=st.st_mode, st_nlink=st.st_nlink, st_size=st.st_size, st_uid=st.st_uid,
                    st_gid=st.st_gid, st_atime=st.st_atime_ns, st_mtime=st.st_mtime_ns, st_ctime=st.st_ctime_ns)

    def readdir(self, path, fh):
        return ['.', '..'] + os.listdir(path)

    def open(self, path, flags):
        return os.open(path, flags)

    def create(self, path, mode):
        return os.open(path, os.O_RDWR | os.O_CREAT, mode)

    def read(self, path, size, offset, fh):
        return os.pread(fh, size, offset)

    def write(self, path, data, offset, fh):
        return os.pwrite(fh, data, offset)

    def truncate(self, path, length, fh=None):
        if fh:
            os.ftruncate(fh, length)
        else:
            os.truncate(path, length)

    def fsync(self, path, datasync, fh):
        os.fsync(fh)

    def flush(self, path, fh):
        return 0

    def release(self, path, fh):
        os.close(fh)

    def unlink(self, path):
        os.unlink(path)

    def rename(self, path, new):
        os.rename(path, self.folder + new)

    def statfs(self, path):
        st = os.statvfs(path)
        return {key: getattr(st, key) for key in ('f_bsize', 'f_frsize', 'f_blocks', 'f_bfree', 'f_bavail',
                                                  'f_files', 'f_ffree', 'f_favail', 'f_namemax')}


def serve(folder, mountpoint):
    """Runs the file system until it is unmounted; SIGUSR1 pulls the device out."""
    from fusepy import FUSE
    drive = Drive(folder)
    signal.pthread_sigmask(signal.SIG_BLOCK, {signal.SIGUSR1})

    def wait_for_pull():
        signal.sigwait({signal.SIGUSR1})
        drive.pulled = True
    threading.Thread(target=wait_for_pull, daemon=True).start()
    # direct_io sends every read to the file system, so reads of open files fail once pulled.
    FUSE(drive, mountpoint, foreground=True, direct_io=True, attr_timeout=0, entry_timeout=0,
         negative_timeout=0, fsname=folder)


def plug(folder, mountpoint):
    folder, mountpoint = os.path.abspath(folder), os.path.abspath(mountpoint)
    os.makedirs(mountpoint, exist_ok=True)
    server = subprocess.Popen(['/usr/bin/python3', os.path.abspath(__file__), 'serve', folder, mountpoint],
                              stdin=subprocess.DEVNULL, stdout=subprocess.DEVNULL, stderr=subprocess.DEVNULL,
                              start_new_session=True)
    while server.poll() is None and not os.path.ismount(mountpoint):
        time.sleep(0.05)
    if not os.path.ismount(mountpoint):
        raise SystemExit('device.py: could not serve %s at %s' % (folder, mountpoint))


def pull(mountpoint):
    mountpoint = os.path.abspath(mountpoint).encode()
    for pid in filter(str.isdigit, os.listdir('/proc')):
        try:
            with open('/proc/%s/cmdline' % pid, 'rb') as f:
                args = f.read().split(b'\0')
        except OSError:
            continue
        if args[2:3] == [b'serve'] and args[4:5] == [mountpoint]:
            os.kill(int(pid), signal.SIGUSR1)
    # Waits until the file system answers EIO, which ismount takes for no mount.
    while os.path.ismount(mountpoint):
        time.sleep(0.01)
    subprocess.run(['umount', '--lazy', mountpoint], check=True)


def png(width, height, rows):
    """PNG bytes of an RGB image given as rows of bytes."""
    def chunk(kind, data):
        return struct.pack('>I', len(data)) + kind + data + struct.pack('>I', zlib.crc32(kind + data))
    raw = b''.join(b'\0' + bytes(r) for r in rows)
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', width, height, 8, 2, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(raw)) + chunk(b'IEND', b''))


def stroke(rnd, width, height):
    """A closed outline around a wavy pen stroke: move, cubic, line, cubic back, close."""
    x0, y0 = rnd.uniform(0.08, 0.5) * width, rnd.uniform(0.1, 0.9) * height
    x1, y1 = x0 + rnd.uniform(0.2, 0.4) * width, y0 + rnd.uniform(-0.05, 0.05) * height
    t, a = rnd.uniform(3, 7), rnd.uniform(10, 30)
    c1 = (x0 + (x1 - x0) / 3, y0 + (y1 - y0) / 3 - a)
    c2 = (x0 + 2 * (x1 - x0) / 3, y0 + 2 * (y1 - y0) / 3 + a)
    top = [(x0, y0 - t), (c1[0], c1[1] - t), (c2[0], c2[1] - t), (x1, y1 - t)]
    bottom = [(x1, y1 + t), (c2[0], c2[1] + t), (c1[0], c1[1] + t), (x0, y0 + t)]
    return top + bottom, [0, 3, 1, 3, 4]


def flatten(points):
    """The outline as a polygon: each cubic sampled in twelve steps."""
    def cubic(p, q, r, s):
        return [tuple((1 - u) ** 3 * p[k] + 3 * (1 - u) ** 2 * u * q[k] + 3 * (1 - u) * u * u * r[k] + u ** 3 * s[k]
                      for k in (0, 1)) for u in (i / 12 for i in range(1, 13))]
    return [points[0]] + cubic(*points[0:4]) + [points[4]] + cubic(*points[4:8])


def thumbnail(strokes, width, height, with_image):
    """The page drawn small: white, the image's place in grey, each stroke filled in its colour."""
    tw, th = THUMB
    rows = [bytearray(b'\xff' * tw * 3) for _ in range(th)]
    if with_image:
        for y in range(int(40 * th / height), int(130 * th / height)):
            rows[y][int(40 * tw / width) * 3:int(160 * tw / width) * 3] = b'\xc0' * (int(160 * tw / width) - int(40 * tw / width)) * 3
    for points, colour in strokes:
        poly = [(x * tw / width, y * th / height) for x, y in flatten(points)]
        rgb = bytes(((colour >> 16) & 255, (colour >> 8) & 255, colour & 255))
        for y in range(th):
            xs = sorted(x0 + (y + 0.5 - y0) * (x1 - x0) / (y1 - y0)
                        for (x0, y0), (x1, y1) in zip(poly, poly[1:] + poly[:1])
                        if (y0 <= y + 0.5) != (y1 <= y + 0.5))
            for a, b in zip(xs[0::2], xs[1::2]):
                for x in range(max(0, int(a)), min(tw, int(b) + 1)):
                    rows[y][x * 3:x * 3 + 3] = rgb
    return png(tw, th, rows)


def content(strokes, width, height, image_size):
    """A page in the format of stubs/FileFormat."""
    out = bytearray(b'EPG1')

    def tag(kind, name):
        out.extend(struct.pack('<BB', kind, name))

    def attr(name, kind, value):
        out.extend(struct.pack('<BBB', ATTRIBUTE, name, kind) + value)

    def floats(values):
        return struct.pack('<I%df' % len(values), len(values), *values)
    tag(START_TAG, SVG)
    attr(SVG_RECT, 3, floats([0, 0, width, height]))
    tag(START_TAG, STROKES)
    for points, colour in strokes:
        tag(START_TAG, STROKE)
        flat = [c for p in points for c in p]
        verbs = [0, 3, 1, 3, 4]
        attr(PATH_DATA, 4, floats(flat) + struct.pack('<I', len(verbs)) + bytes(verbs))
        attr(STROKE_COLOR, 1, struct.pack('<i', colour - (1 << 32) if colour >= 1 << 31 else colour))
        attr(STROKE_WIDTH, 2, struct.pack('<f', 2.0))
        tag(END_TAG, STROKE)
    tag(END_TAG, STROKES)
    if image_size:
        tag(START_TAG, IMAGE)
        attr(TRANSFORM, 3, floats([1, 0, 40, 0, 1, 40, 0, 0, 1]))
        attr(IMAGE_SOURCE, 5, struct.pack('<II', 0, image_size))
        tag(END_TAG, IMAGE)
    tag(END_TAG, SVG)
    return bytes(out)


def fill(db, title, pages, lock=None, cover=0, template=0, date=None):
    con = sqlite3.connect(db)
    t4 = 'label' in [row[1] for row in con.execute('pragma table_info(books)')]
    width, height = (767.6, 941) if t4 else (600, 715)
    date = int(time.time() * 1000) if date is None else date
    if t4:
        key = hashlib.md5(('%d,%s' % (date, lock)).encode('utf-8')).digest() if lock else None
        book = con.execute('insert into books(title, label, book_date, thumbnail_id, template_title_id, lock, lock_key) '
                           'values(?, ?, ?, ?, ?, ?, ?)', (title, '0', date, cover, template, 1 if lock else 0, key)).lastrowid
    else:
        book = con.execute('insert into books(title, thumbnail_id, template_title_id, lock) values(?, ?, ?, 0)',
                           (title, cover, template)).lastrowid
    image = png(120, 90, [bytearray(c for x in range(120) for c in (x * 2, y * 2, 160)) for y in range(90)])
    first = None
    for n in range(1, int(pages) + 1):
        rnd = random.Random('%s/%d' % (title, n))
        strokes = [(stroke(rnd, width, height)[0], COLOURS[(n + k) % len(COLOURS)]) for k in range(3 + n % 3)]
        page_image = image if n == 1 else None
        when = date + n * 60000
        page = con.execute('insert into pages(book_id, title_text, content, image_buffer, text_buffer, thumbnail, '
                           'page_date, modified_time) values(?, ?, ?, ?, NULL, ?, ?, ?)',
                           (book, '' if n == 2 else '%s 第%d页' % (title, n),
                            content(strokes, width, height, len(image) if page_image else 0), page_image,
                            thumbnail(strokes, width, height, page_image is not None), when, when)).lastrowid
        first = first or page
        con.execute('insert into page_number(_id, book_id, page_number, link_page_number) values(?, ?, ?, ?)',
                    (page, book, n, first if n == 2 else 0))
        con.execute('insert into datas(page_id) values(?)', (page,))
    con.commit()
    con.close()
    print(book)


if __name__ == '__main__':
    parser = argparse.ArgumentParser(description=__doc__, formatter_class=argparse.RawDescriptionHelpFormatter)
    commands = parser.add_subparsers(dest='command', required=True)
    for name, args in (('make', ['folder', 'model']), ('plug', ['folder', 'mountpoint']), ('pull', ['mountpoint']),
                       ('fill', ['db', 'title', 'pages']), ('serve', ['folder', 'mountpoint'])):
        command = commands.add_parser(name)
        for arg in args:
            command.add_argument(arg)
    commands.choices['fill'].add_argument('--lock')
    commands.choices['fill'].add_argument('--cover', type=int, default=0)
    commands.choices['fill'].add_argument('--template', type=int, default=0)
    commands.choices['fill'].add_argument('--date', type=int)
    options = vars(parser.parse_args())
    globals()[options.pop('command')](**options)
