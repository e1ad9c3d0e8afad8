#!/usr/bin/env python3
"""Recomputes the <Compile Remove> list of src/SpiritBubbles.csproj: builds src/, moves every file with a compile
error into the list, and repeats until src/ builds. Entries marked keep="..." (the other-version copies and what cannot
compile, with their reason) are kept as they are. Usage: python3 .ci/remove-list.py [--reset]  (--reset: start with
every non-kept file in the build)."""
import os, re, subprocess, sys
ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
PROJ = os.path.join(ROOT, 'src', 'SpiritBubbles.csproj')
ENTRY = re.compile(r'\s*<Compile Remove="([^"]+)"(?: keep="([^"]*)")? />(?:\s*<!-- (.*?) -->)?\n')
ERR = re.compile(r'^(/\S+?\.cs)\((\d+),\d+\): error (CS\d+): (.*?)(?: \[[^]]*\])?$')

def read():
    text = open(PROJ).read()
    head, rest = text.split('  <ItemGroup Label="Remove">\n', 1) if 'Label="Remove"' in text else (text.split('  <!-- REMOVE-LIST -->')[0], '')
    entries = {}
    if rest:
        body, tail = rest.split('  </ItemGroup>\n', 1)
        for m in ENTRY.finditer(body):
            entries[m.group(1)] = (m.group(2), m.group(3))
    return head, entries

def write(head, entries):
    lines = ['  <ItemGroup Label="Remove">\n']
    for path in sorted(entries):
        keep, why = entries[path]
        attr = ' keep="%s"' % keep if keep else ''
        lines.append('    <Compile Remove="%s"%s />%s\n' % (path, attr, '' if keep else ' <!-- %s -->' % why))
    lines.append('  </ItemGroup>\n')
    open(PROJ, 'w').write(head + ''.join(lines) + '</Project>\n')

def build():
    r = subprocess.run(['dotnet', 'build', PROJ, '--no-dependencies', '-nologo', '-clp:NoSummary'], capture_output=True, text=True)
    errs = {}
    for line in r.stdout.splitlines():
        m = ERR.match(line.strip())
        if m:
            rel = os.path.relpath(m.group(1), os.path.join(ROOT, 'src'))
            why = (m.group(3) + ' ' + m.group(4)).replace('--', '-').replace('"', "'")
            why = re.sub(r' \(are you missing.*$', '', why)[:110]
            errs.setdefault(rel, why)
    return r.returncode, errs

def main():
    subprocess.run(['dotnet', 'build', os.path.join(ROOT, 'stubs', 'Stubs.csproj'), '-nologo', '-v', 'q'], check=True)
    head, entries = read()
    if '--reset' in sys.argv:
        entries = {p: v for p, v in entries.items() if v[0]}
    while True:
        write(head, entries)
        code, errs = build()
        print('removed %d, errors in %d files' % (len(entries), len(errs)), flush=True)
        if not errs:
            if code != 0:
                sys.exit('build failed without file errors')
            return
        for rel, why in errs.items():
            entries[rel] = (None, 'does not compile yet: ' + why)

if __name__ == '__main__':
    main()
