#!/usr/bin/env python3
"""Reads a build log; adds every .cs file with a compile error to its part's Excluded.props with the first error as reason.
usage: exclude.py ROOT LOG"""
import re, sys, os, html, collections
root, log = sys.argv[1], sys.argv[2]
root = os.path.abspath(root)
pat = re.compile(r'^(/.*?\.cs)\(\d+,\d+\): error (CS\d+): (.*?) \[')
first = collections.OrderedDict()
for line in open(log, errors='replace'):
    m = pat.match(line.strip())
    if not m: continue
    path, code, msg = m.groups()
    path = os.path.abspath(path)
    if not path.startswith(root + '/0'): continue
    if path not in first: first[path] = f'{code}: {msg}'
byPart = collections.defaultdict(list)
for p, r in first.items():
    rel = os.path.relpath(p, root)
    part, rest = rel.split('/', 1)
    byPart[part].append((rest, r))
HEAD = '<Project>\n  <!-- {part}: files left out of the build until they compile, each with its reason (the first compile error). -->\n  <ItemGroup>\n'
TAIL = '  </ItemGroup>\n</Project>\n'
n = 0
for part, items in byPart.items():
    f = os.path.join(root, part, 'Excluded.props')
    lines = []
    if os.path.exists(f):
        lines = [l for l in open(f).read().splitlines(True) if '<Compile Remove' in l]
    have = set(re.search(r'Remove="\$\(MSBuildThisFileDirectory\)(.*?)"', l).group(1) for l in lines)
    for rest, r in items:
        if rest in have: continue
        r = r.replace('--', '-').replace("'", '`')
        if len(r) > 220: r = r[:220] + '...'
        lines.append(f'    <Compile Remove="$(MSBuildThisFileDirectory){rest}" /> <!-- {html.escape(r, quote=False)} -->\n')
        n += 1
    lines.sort()
    open(f, 'w').write(HEAD.format(part=part) + ''.join(lines) + TAIL)
print('excluded', n, 'files')
