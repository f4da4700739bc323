using System.Collections.Generic;
using System.Linq;
using LORDELOR.managers;
using LORDELOR.managers.draw;
using LORDELOR.managers.gui.text;
using LORDELOR.managers.gui.text.parsecommands;
using LORDELOR.managers.gui.text.textelements;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace BrushwoodBuddies.Tests.engine
{
    public class TextTests
    {
        // font 0: every printable character 10 px wide, lines 20 px high; built without a GraphicsDevice
        class TestFonts : FontManager
        {
            public TestFonts() : base("", new IdFont[0], Color.White, 0)
            {
                List<char> chars = Enumerable.Range(32, 95).Select(c => (char)c).ToList();
                List<Rectangle> glyphs = chars.Select(c => new Rectangle(0, 0, 10, 20)).ToList();
                fonts = new[] { new SpriteFont(null, glyphs, glyphs, chars, 20, 0, chars.Select(c => new Vector3(0, 10, 0)).ToList(), '?') };
            }
        }
        class TestDraw : DrawManager { }

        readonly TextParser parser = new TextParser();

        public TextTests()
        {
            Manager2D.DrawManager = new TestDraw { Fonts = new TestFonts() };
        }

        [Fact]
        public void codesGiveTheirLinesAndElements()
        {
            List<TextLine> lines = parser.parse("Hi [color=255,0,0]red[/]|[scale=2,2,true,true]big[/] [icon=0,0,0,16,16]!", 0, false, 0);

            Assert.Equal(2, lines.Count);
            Assert.Equal(new[] { "Hi ", "red" }, lines[0].Elements.Select(e => ((TextElementText)e).Text));
            Assert.False(lines[0].Elements[0].UseCustomColor);
            Assert.Equal(Color.Red, lines[0].Elements[1].Colour);

            List<TextElement> second = lines[1].Elements;
            Assert.Equal(4, second.Count);
            Assert.Equal(new Vector2(60, 40), second[0].ScaledSize);
            Assert.Equal(40, lines[1].Size.Y);
            TextElementIcon icon = Assert.IsType<TextElementIcon>(second[2]);
            Assert.Equal(new Rectangle(0, 0, 16, 16), icon.Source);
            Assert.Equal(new Vector2(16, 16), icon.ScaledSize);
            Assert.Equal("!", ((TextElementText)second[3]).Text);
        }

        [Fact]
        public void aDoubledLineBreakCharIsKeptAsTheCharAndEachCommandSplitsAtItsOwn()
        {
            Assert.Equal(new[] { "|a", "b" }, parser.parse("||a|b", 0, false, 0).Select(l => l.ToString()));

            var hash = (CommandLineBreak)new CommandLineBreak('#', true, true, true).clone();
            Assert.Equal(new[] { "a", "b|c" }, hash.textsToTexts(new List<string> { "a#b|c" }));
            Assert.Equal(new[] { "a#b", "c" }, parser.parse("a#b|c", 0, false, 0).Select(l => l.ToString())); // the others keep '|'
            Assert.Equal('|', CommandLineBreak.CommandChar);
        }

        [Fact]
        public void wordWrapSplitsAtTheForcedWidth()
        {
            List<TextLine> lines = parser.parse("aaa bbb ccc", 0, true, 75);

            Assert.Equal(new[] { "aaa", "bbb ccc" }, lines.Select(l => l.ToString()));
            Assert.All(lines, l => Assert.True(l.Size.X <= 75));
        }
    }
}
