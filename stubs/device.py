#!/usr/bin/env python3
"""Device stand-in for ElroTo: a folder that holds what a T3V1 or T4V1 notebook's USB drive holds,
plus the file .pnpdeviceid with the drive's PnP device id, which the System.Management stand-in
reads. Plugging the device in is bind-mounting the folder (root only), pulling it out is unmounting.

  device.py make DIR T4V1|T3V1      make a device with an empty notebook database from the template
  device.py plug DIR MOUNTPOINT     plug it in
  device.py pull MOUNTPOINT         pull it out
"""
import os
import shutil
import subprocess
import sys

HERE = os.path.dirname(os.path.abspath(__file__))
DB_PATHS = {'T4V1': 'AppFiles/com.melbevan.notepad/notepad.db',
            'T3V1': 'eben/com.melbevan.notepad/notepad.db'}


def make(folder, model):
    db = os.path.join(folder, DB_PATHS[model])
    os.makedirs(os.path.dirname(db), exist_ok=True)
    shutil.copyfile(os.path.join(HERE, '..', 'src', model[:2] + 'notepad.db'), db)
    with open(os.path.join(folder, '.pnpdeviceid'), 'w') as f:
        f.write('USBSTOR\\DISK&VEN_PEN&PROD_NOTEBOOK&REV_1.00\\%s&0\n' % model)
    print(db)


def plug(folder, mountpoint):
    os.makedirs(mountpoint, exist_ok=True)
    subprocess.run(['mount', '--bind', folder, mountpoint], check=True)


def pull(mountpoint):
    subprocess.run(['umount', '--lazy', mountpoint], check=True)


if __name__ == '__main__':
    commands = {'make': make, 'plug': plug, 'pull': pull}
    if len(sys.argv) < 2 or sys.argv[1] not in commands:
        sys.exit(__doc__)
    commands[sys.argv[1]](*sys.argv[2:])
