#!/usr/bin/env python3
"""Drops Excluded.props lines whose reason is a compile error other than a duplicate definition (CS0101/CS0111),
so converge.sh can try those files again. Hand-written reasons (no CS code) stay. usage: retry.py ROOT [PART...]"""
import glob, os, re, sys
root = sys.argv[1]; parts = sys.argv[2:]
n = 0
for f in glob.glob(os.path.join(root, '0*/Excluded.props')):
    if parts and os.path.basename(os.path.dirname(f)) not in parts: continue
    lines = open(f).read().splitlines(True)
    keep, seen = [], set()
    for l in lines:
        m = re.search(r'Remove="([^"]+)"', l)
        if m and (m.group(1) in seen or re.search(r'<!-- CS(?!0101|0111)\d+', l)): continue
        if m: seen.add(m.group(1))
        keep.append(l)
    n += len(lines) - len(keep)
    open(f, 'w').write(''.join(keep))
print('retrying', n, 'files')
