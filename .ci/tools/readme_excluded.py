#!/usr/bin/env python3
"""Rewrites README.md's section between the EXCLUDED markers from the parts' Excluded.props."""
import glob, html, os, re, sys
root = sys.argv[1] if len(sys.argv) > 1 else '.'
rows, details = [], []
for f in sorted(glob.glob(os.path.join(root, '0*/Excluded.props'))):
    part = os.path.basename(os.path.dirname(f))
    n = open(f).read().count('<Compile Remove')
    total = len(glob.glob(os.path.join(root, part, 'src/**/*.cs'), recursive=True))
    if n: rows.append(f'| {part} | {n} of {total} | `{part}/Excluded.props` |')
    for m in re.finditer(r'Remove="\$\(MSBuildThisFileDirectory\)([^"]+)" /> <!-- (.*?) -->', open(f).read()):
        details.append(f'- `{part}/{m.group(1)}`: {html.unescape(m.group(2))}')
body = '| part | files left out | list, each file with its reason |\n|---|---|---|\n' + '\n'.join(rows) + '\n\nEach file left out, with its reason:\n\n' + '\n'.join(details) + '\n'
p = os.path.join(root, 'README.md'); s = open(p).read()
s = re.sub(r'(<!-- EXCLUDED -->\n).*?(<!-- /EXCLUDED -->)', lambda m: m.group(1) + body + m.group(2), s, flags=re.S)
open(p, 'w').write(s)
