#!/usr/bin/env python3
"""Rewrites README.md's section between the EXCLUDED markers from the parts' Excluded.props."""
import glob, os, re, sys
root = sys.argv[1] if len(sys.argv) > 1 else '.'
rows = []
for f in sorted(glob.glob(os.path.join(root, '0*/Excluded.props'))):
    part = os.path.basename(os.path.dirname(f))
    n = open(f).read().count('<Compile Remove')
    total = len(glob.glob(os.path.join(root, part, 'src/**/*.cs'), recursive=True))
    if n: rows.append(f'| {part} | {n} of {total} | `{part}/Excluded.props` |')
body = '| part | files left out | list, each file with its reason |\n|---|---|---|\n' + '\n'.join(rows) + '\n'
p = os.path.join(root, 'README.md'); s = open(p).read()
s = re.sub(r'(<!-- EXCLUDED -->\n).*?(<!-- /EXCLUDED -->)', lambda m: m.group(1) + body + m.group(2), s, flags=re.S)
open(p, 'w').write(s)
