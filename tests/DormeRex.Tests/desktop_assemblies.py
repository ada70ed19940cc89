#!/usr/bin/env python3
"""Copies the Windows Desktop reference assemblies into the test output as loadable assemblies.

The program's classes name WPF and Windows Forms types even in branches the tests never take, and the JIT resolves
them, so those assemblies must load where WPF cannot run. Their reference assemblies hold every public type; the runtime
refuses them only for their ReferenceAssembly attribute, whose name is changed here. Their members do nothing but
throw, as WPF would off Windows.
usage: desktop_assemblies.py SOURCE_DIR DEST_DIR NAME...
"""
import os, sys

src, dst, names = sys.argv[1], sys.argv[2], sys.argv[3:]
os.makedirs(dst, exist_ok=True)
for name in names:
    data = open(os.path.join(src, name + '.dll'), 'rb').read()
    data = data.replace(b'ReferenceAssemblyAttribute\0', b'ReferenceAssemblyAttributX\0')
    open(os.path.join(dst, name + '.dll'), 'wb').write(data)
