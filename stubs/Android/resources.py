#!/usr/bin/env python3
# Stand-in for the resource step of Xamarin.Android's build: aapt compiles the app's Resources with its manifest,
# and each name that the Resource designer parts lack becomes a const of a generated partial Resource class.
# usage: resources.py RESDIR MANIFEST FRAMEWORK_RES_APK COMPILE_LIST OUTDIR
import os, re, shutil, subprocess, sys

res_dir, manifest, framework, compile_list, out = sys.argv[1:6]
NS = 'com.syvetor.partner.lorsatra'
KINDS = {'id': 'Id', 'layout': 'Layout', 'color': 'Color', 'dimen': 'Dimension', 'string': 'String', 'style': 'Style',
         'drawable': 'Drawable', 'mipmap': 'Mipmap', 'anim': 'Animation', 'menu': 'Menu', 'integer': 'Integer',
         'bool': 'Boolean', 'attr': 'Attribute', 'styleable': 'Styleable', 'raw': 'Raw', 'array': 'Array', 'xml': 'Xml'}
KEYWORDS = set('abstract as base bool break byte case catch char checked class const continue decimal default delegate do double else enum '
               'event explicit extern false finally fixed float for foreach goto if implicit in int interface internal is lock long namespace '
               'new null object operator out override params private protected public readonly ref return sbyte sealed short sizeof stackalloc '
               'static string struct switch this throw true try typeof uint ulong unchecked unsafe ushort using virtual void volatile while'.split())


def fail(msg):
    sys.stderr.write('resources.py: error: %s\n' % msg)
    sys.exit(1)


def write_if_changed(path, text):
    if os.path.exists(path) and open(path, encoding='utf-8').read() == text:
        return
    with open(path, 'w', encoding='utf-8') as f:
        f.write(text)


# 1. aapt takes file names in [a-z0-9_.] only: like Xamarin, compile a lower-cased copy and keep the original names.
res_copy = os.path.join(out, 'res')
shutil.rmtree(res_copy, ignore_errors=True)
original = {}  # (type, lower name) -> name as written
for sub in sorted(os.listdir(res_dir)):
    if not os.path.isdir(os.path.join(res_dir, sub)):
        continue
    os.makedirs(os.path.join(res_copy, sub.lower()))
    for f in sorted(os.listdir(os.path.join(res_dir, sub))):
        low = f.lower()
        if os.path.exists(os.path.join(res_copy, sub.lower(), low)):
            fail('%s/%s: another resource has the same name in lower case' % (sub, f))
        shutil.copy(os.path.join(res_dir, sub, f), os.path.join(res_copy, sub.lower(), low))
        original[(sub.split('-')[0].lower(), os.path.splitext(low)[0])] = os.path.splitext(f)[0]

# 2. aapt: compile and write the symbol list (R.txt).
aapt = shutil.which('aapt') or fail('aapt not found (apt-get install aapt android-framework-res)')
if not os.path.exists(framework):
    fail('%s not found (apt-get install android-framework-res)' % framework)
r = subprocess.run([aapt, 'package', '-f', '-M', manifest, '-S', res_copy, '-I', framework, '-J', out, '--output-text-symbols', out])
if r.returncode != 0:
    fail('aapt failed (exit %d) on %s' % (r.returncode, res_dir))

symbols = []  # (kind, name, value or list)
for line in open(os.path.join(out, 'R.txt')):
    m = re.match(r'int\[\] styleable (\w+) \{ ?(.*?) ?\}$', line.strip())
    if m:
        symbols.append(('Styleable', m.group(1), [int(v, 16) for v in m.group(2).replace(',', ' ').split()]))
        continue
    typ, name, value = line.split()[1:4]
    if typ not in KINDS:
        fail('R.txt: unknown resource type %s' % typ)
    symbols.append((KINDS[typ], original.get((typ, name), name), int(value, 0)))

# 3. The designer parts that the build compiles: their names and values stay as they are.
parts_const, parts_values, parts_arrays, used, sealed = {}, {}, set(), set(), {}
for path in open(compile_list).read().split('\n'):
    path = path.strip()
    if not path.endswith('.cs') or not os.path.exists(path):
        continue
    text = open(path, encoding='utf-8-sig').read()
    if not re.search(r'namespace\s+' + re.escape(NS) + r'\s*\{', text) or not re.search(r'partial\s+class\s+Resource\b', text):
        continue
    kind = None
    for line in text.split('\n'):
        m = re.match(r'\s*public\s+(partial\s+)?class\s+(\w+)', line)
        if m and m.group(2) != 'Resource':
            kind = m.group(2)
            if not m.group(1):
                sealed[kind] = path
            continue
        m = re.search(r'const\s+int\s+(\w+)\s*=\s*(-?\d+)', line)
        if m:
            parts_const.setdefault(kind, set()).add(m.group(1))
            parts_values[(kind, m.group(1))] = int(m.group(2))
            used.add(int(m.group(2)))
        m = re.search(r'int\[\]\s+(\w+)', line)
        if m:
            parts_arrays.add(m.group(1))
    used.update(int(v) for v in re.findall(r'\b(21\d{8})\b', text))
    # Styleable arrays that a part fills in its static constructor without declaring them
    for name in re.findall(r'^\s*(\w+)\s*=\s*new\s+int\s*\[\]', text, re.M):
        parts_const.setdefault('Styleable-assigned', set()).add(name)

# 4. New values: aapt's, moved on past any value that the parts (or an earlier new name) hold.
final, attr_map, gen = {}, {}, {}
for kind, name, value in sorted((s for s in symbols if s[0] != 'Styleable' or not isinstance(s[2], list)), key=lambda s: (s[2], s[0], s[1])):
    if name in parts_const.get(kind, ()):
        continue
    if kind == 'Styleable':  # index into a styleable array, not a resource id
        gen.setdefault(kind, []).append((name, 'public const int %s = %d;' % (name, value)))
        continue
    v = value
    while v in used:
        v += 1
    used.add(v)
    final[(kind, name)] = v
    if kind == 'Attribute':
        attr_map[value] = v
    gen.setdefault(kind, []).append((name, 'public const int %s = %d;' % (name, v)))
for kind, name, values in (s for s in symbols if s[0] == 'Styleable' and isinstance(s[2], list)):
    if name in parts_arrays:
        continue
    gen.setdefault('Styleable', []).append((name, 'public static int[] %s = new int[] { %s };' % (name, ', '.join(str(attr_map.get(v, v)) for v in values))))
for name in sorted(parts_const.get('Styleable-assigned', ())):
    if name not in parts_arrays and not any(n == name for n, _ in gen.get('Styleable', [])):
        gen.setdefault('Styleable', []).append((name, 'public static int[] %s;' % name))

for kind in gen:
    if kind in sealed:
        fail('%s: Resource.%s lacks names but is not declared partial' % (sealed[kind], kind))

# 5. The generated partial Resource class, and the name -> value list of every resource (for the device's inflater).
cs = ['// <auto-generated> by stubs/Android/resources.py from src/Resources (aapt): the names that the Resource designer parts lack.',
      'namespace %s' % NS, '{', '    public partial class Resource', '    {']
for kind in sorted(gen):
    cs.append('        public partial class %s' % kind)
    cs.append('        {')
    for name, decl in sorted(gen[kind], key=lambda d: d[0]):
        cs.append('            ' + (decl.replace(' ' + name + ' ', ' @' + name + ' ', 1) if name in KEYWORDS else decl))
    cs.append('        }')
cs += ['    }', '}', '']
write_if_changed(os.path.join(out, 'Resource.g.cs'), '\n'.join(cs))
write_if_changed(os.path.join(out, 'resource-ids.txt'), ''.join('%s %s %d\n' % (k, n, v) for (k, n), v in sorted({**parts_values, **final}.items()) if k != 'Styleable'))
