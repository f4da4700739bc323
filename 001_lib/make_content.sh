#!/usr/bin/env bash
# Makes the placeholder content of 001_lib/Content (built .xnb files are committed; run this only to make
# them again). Needs: dotnet-mgcb 3.8.1.303 (dotnet tool), Debian's libfreeimage3 and fonts-dejavu-core.
# Textures are plain colours of the sizes the code cuts from them, sounds are silent, fonts are DejaVu Sans,
# effects/dummy is the sprite effect that MonoGame.Framework.dll carries for OpenGL.
set -e
export PATH=$PATH:$HOME/.dotnet/tools
here=$(cd "$(dirname "$0")" && pwd); out=$here/Content; work=$(mktemp -d)
mkdir -p $work/lib && ln -sf /usr/lib/$(uname -m)-linux-gnu/libfreeimage.so.3 $work/lib/libFreeImage.so \
  && ln -sf /usr/lib/$(uname -m)-linux-gnu/libfreetype.so.6 $work/lib/libfreetype6.so
export LD_LIBRARY_PATH=$work/lib:$LD_LIBRARY_PATH
python3 - "$work" <<'PY'
import sys, zlib, struct, os
work = sys.argv[1]
def png(path, w, h, rgba):
    row = b'\0' + bytes(rgba) * w
    raw = zlib.compress(row * h, 9)
    chunk = lambda t, d: struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d))
    open(path, 'wb').write(b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', w, h, 8, 6, 0, 0, 0)) + chunk(b'IDAT', raw) + chunk(b'IEND', b''))
mgcb = ['/outputDir:' + work + '/bin', '/intermediateDir:' + work + '/obj', '/platform:DesktopGL', '/profile:HiDef', '/compress:True']
images = {'cursor': (32, 32, (250, 250, 250, 255)), 'tiles': (2004, 2000, (96, 140, 70, 255)),
    'tile_decorations': (1151, 1533, (60, 100, 50, 255)), 'tile_decorations_2': (1151, 1533, (70, 90, 60, 255)),
    'floor_decorations': (1548, 154, (120, 110, 80, 255)), 'moving_decorations': (1954, 188, (200, 200, 160, 255)),
    'items': (2050, 250, (180, 120, 60, 255)), 'creatures': (1764, 1720, (150, 90, 140, 255)), 'interface': (1951, 1430, (210, 180, 130, 255))}
os.makedirs(work + '/images'); os.makedirs(work + '/fonts')
# cursor.bmp (read by SDL_image from the working directory): 32x32, white with a black edge
px = b''.join((b'\0\0\0' if x in (0, 31) or y in (0, 31) else b'\xff\xff\xff') for y in range(32) for x in range(32))
open(work + '/cursor.bmp', 'wb').write(b'BM' + struct.pack('<IHHI', 54 + len(px), 0, 0, 54) + struct.pack('<IiiHHIIiiII', 40, 32, 32, 1, 24, 0, len(px), 2835, 2835, 0, 0) + px)
for name, (w, h, c) in images.items():
    png(f'{work}/images/{name}.png', w, h, c)
    mgcb += ['/importer:TextureImporter', '/processor:TextureProcessor', '/processorParam:PremultiplyAlpha=False', f'/build:images/{name}.png']
for folder, names in {'music': ['music_0', 'music_1'], 'ambient': ['ambient_forest_0', 'ambient_steppe_0', 'ambient_magetower_0'],
        'sounds': ['click', 'tick', 'wood_0', 'wood_1', 'wood_2', 'stone_0', 'meat_0', 'meat_1', 'paper_0', 'coins_0', 'coins_1',
                   'discard', 'discard_short', 'wind', 'slide', 'burst', 'step', 'sadness']}.items():
    os.makedirs(f'{work}/bin/{folder}', exist_ok=True)
    open(f'{work}/sounds.txt', 'a').write(''.join(f'{folder}/{n}\n' for n in names))
for name, size in {'Normal': 16, 'Numbers': 20, 'SmallNumbers': 14, 'BigNumbers': 36, 'BigText': 40, 'MediumText': 24, 'TutorialText': 18}.items():
    open(f'{work}/fonts/{name}.spritefont', 'w').write(f'''<?xml version="1.0" encoding="utf-8"?>
<XnaContent xmlns:Graphics="Microsoft.Xna.Framework.Content.Pipeline.Graphics"><Asset Type="Graphics:FontDescription">
<FontName>/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf</FontName><Size>{size}</Size><Spacing>0</Spacing><UseKerning>true</UseKerning>
<Style>Regular</Style><DefaultCharacter>*</DefaultCharacter><CharacterRegions>
<CharacterRegion><Start>&#32;</Start><End>&#126;</End></CharacterRegion><CharacterRegion><Start>&#160;</Start><End>&#255;</End></CharacterRegion>
</CharacterRegions></Asset></XnaContent>''')
    mgcb += ['/importer:FontDescriptionImporter', '/processor:FontDescriptionProcessor', '/processorParam:PremultiplyAlpha=False', f'/build:fonts/{name}.spritefont']
open(work + '/content.rsp', 'w').write('\n'.join(mgcb) + '\n')
PY
(cd $work && mgcb -@:content.rsp)
# effects/dummy: an .xnb whose one object is read by EffectReader (int length, then the compiled effect: MonoGame's
# sprite pixel shader);
# the sounds: .xnb read by SoundEffectReader (format, 0.1 s of 16-bit mono silence, loop, duration), as the
# pipeline's own audio import needs ffmpeg
mkdir -p $work/fx && cat > $work/fx/fx.csproj <<'XML'
<Project Sdk="Microsoft.NET.Sdk"><PropertyGroup><OutputType>Exe</OutputType><TargetFramework>net10.0</TargetFramework></PropertyGroup>
<ItemGroup><PackageReference Include="MonoGame.Framework.DesktopGL" Version="3.8.1.303" /></ItemGroup></Project>
XML
cat > $work/fx/Program.cs <<'CS'
using System; using System.IO; using System.Text;
void xnb(string path, string reader, byte[] obj) {
  var body = new MemoryStream(); var w = new BinaryWriter(body);
  w.Write((byte)1); w.Write(reader); w.Write(0); w.Write((byte)0); w.Write((byte)1); w.Write(obj); w.Flush();
  var file = new BinaryWriter(File.Create(path));
  file.Write(Encoding.ASCII.GetBytes("XNBd")); file.Write((byte)5); file.Write((byte)0); file.Write((int)(10 + body.Length)); file.Write(body.ToArray()); file.Close();
}
var s = typeof(Microsoft.Xna.Framework.Game).Assembly.GetManifestResourceStream("Microsoft.Xna.Framework.Platform.Graphics.Effect.Resources.SpriteEffect.ogl.mgfxo");
var fx = new MemoryStream(); s.CopyTo(fx);
// pixel shader only: the pass's vertex shader index becomes -1, so SpriteBatch keeps its own vertex shader
// (with its transform); a new effect key keeps it apart from SpriteBatch's cached SpriteEffect
var code = fx.GetBuffer(); var at = fx.ToArray().AsSpan().IndexOf("\vSpriteBatch"u8) + 12 + 4 + 4 + 1 + 4;
BitConverter.GetBytes(-1).CopyTo(code, at); code[6] ^= 0x5a;
var e = new MemoryStream(); var ew = new BinaryWriter(e); ew.Write((int)fx.Length); ew.Write(fx.ToArray());
xnb(args[0] + "/effects/dummy.xnb", "Microsoft.Xna.Framework.Content.EffectReader", e.ToArray());
var snd = new MemoryStream(); var sw = new BinaryWriter(snd);
sw.Write(18); sw.Write((short)1); sw.Write((short)1); sw.Write(44100); sw.Write(88200); sw.Write((short)2); sw.Write((short)16); sw.Write((short)0);
sw.Write(8820); sw.Write(new byte[8820]); sw.Write(0); sw.Write(4410); sw.Write(100);
foreach (var n in File.ReadAllLines(args[1])) xnb(args[0] + "/" + n + ".xnb", "Microsoft.Xna.Framework.Content.SoundEffectReader", snd.ToArray());
CS
mkdir -p $work/bin/effects && (cd $work/fx && dotnet run -- $work/bin $work/sounds.txt)
for d in images fonts music ambient sounds effects; do mkdir -p $out/$d && cp $work/bin/$d/*.xnb $out/$d/; done
cp $work/cursor.bmp $here/cursor.bmp
rm -rf $work
