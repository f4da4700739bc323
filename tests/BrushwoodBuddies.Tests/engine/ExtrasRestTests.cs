using System.Collections.Generic;
using System.Linq;
using System;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.common;
using LORDELOR.common.graph;
using LORDELOR.managers;
using LORDELOR.managers.draw;
using LORDELOR.managers.gui.old;
using LORDELOR.managers.gui.text;
using LORDELOR.managers.input.regions;
using LORDELOR.managers.map;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Xunit;

namespace BrushwoodBuddies.Tests.engine
{
    /// <summary>The remaining engine parts the game does not use.</summary>
    public class ExtrasRestTests
    {
        private static GameTime ticks(int n) { return new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(n * 1000.0 / 60)); }

        [Fact]
        public void visualEffectsFadePopTintAndOverlayForTheirTimeThenEnd()
        {
            ExtrasGame.join(); // visuals need the draw manager
            bool finished = false;
            var fade = new VisualFadeEffect(0.5f, true, null, () => finished = true);
            var pop = new VisualPopEffect(1.2f, 0.1f);
            var tint = new VisualTintEffect(100, Color.Red);
            var overlay = new VisualOverlayEffect(null, 100, Color.Red, null);
            var visual = new Visual(new Visual.EffectProperties(), 0);
            visual.initializeVisualEffects(new VisualEffect[] { fade, pop, tint, overlay });
            fade.showEffect(); pop.showEffect(); tint.showEffect(); overlay.showEffect();
            visual.update(ticks(1));
            Assert.Equal(127, visual.TextureColor.A); // half faded out
            Assert.Equal(1.1f, visual.Scale.X, 3); // popping up
            Assert.True(fade.Active && pop.Show && tint.Show && overlay.Show);
            visual.update(ticks(60));
            Assert.True(finished);
            Assert.Equal(0, visual.TextureColor.A);
            Assert.Equal(Vector2.One, visual.Scale); // the pop ends at normal size
            Assert.False(fade.Active || pop.Show || tint.Show || overlay.Show); // all past their time
        }

        [Fact]
        public void aTextVisualDrawsItsTextInTheFontItWasGiven()
        {
            ExtrasGame.join();
            SpriteFont font = Manager2D.DrawManager.Fonts.get(0);
            var visual = new Visual(font, "Hi", Vector2.Zero, Color.White, 0f, Vector2.Zero, Vector2.One, SpriteEffects.None, 0);
            new Agent("label", null, new Bodily(10, 20, 30, 30), null, null, visual, null);
            DrawManager draw = Manager2D.DrawManager;
            var queue = new DrawTests.QueueDrawManager();
            try
            {
                Manager2D.DrawManager = queue;
                visual.draw(ticks(1));
            }
            finally
            {
                Manager2D.DrawManager = draw;
            }
            var text = (DrawStringParams)Assert.Single(queue.Queue);
            Assert.Same(font, text.Font);
            Assert.Equal("Hi", text.Text);
        }

        [Fact]
        public void tileFactoryFindsTheNineSlicesAndMirrorsTheRightColumn()
        {
            var tiles = new TileFactory(new Point(8, 8), new Dictionary<string, Point> { { "rock", new Point(16, 0) } }, true);
            Assert.Equal(new Point(16, 0), tiles.getTextureCoordinate("rock", "TopLeft"));
            Assert.Equal(new Point(24, 8), tiles.getTextureCoordinate("rock", "MiddleMiddle"));
            Assert.Equal(new Point(16, 16), tiles.getTextureCoordinate("rock", "BottomRight")); // the left slice, flipped
            Assert.Equal(SpriteEffects.FlipHorizontally, tiles.getSpriteEffects("BottomRight"));
            Assert.Equal(SpriteEffects.None, tiles.getSpriteEffects("TopMiddle"));
        }

        private class Settings : LineMenu
        {
            public Settings() : base(Vector2.Zero, 0, 0, 30f, Color.White, Color.Yellow, 0, new[] { 1, 2, 3, 4 }) { }
            protected override void initializeLines() { Lines = new[] { new Line("Sound", new[] { "on", "off", "low" }), new Line("Back") }; }
        }

        [Fact]
        public void lineMenuWrapsAroundItsLinesAndTheirOptions()
        {
            ExtrasGame.join();
            var menu = new Settings();
            menu.navigateMenu(-1);
            Assert.Equal(1, menu.CurrentLine); // up from the first line goes to the last
            menu.navigateSubMenu(1); // a line without options stays
            menu.navigateMenu(1);
            Assert.Equal(0, menu.CurrentLine);
            menu.navigateSubMenu(-1);
            Assert.Equal(2, menu.Lines[0].CurrentOption);
            Assert.True(menu.Lines[0].Navigated && !menu.Lines[1].Navigated);
            menu.update(ExtrasGame.ms(16));
            Assert.False(menu.Lines[0].Navigated); // navigation counts for one frame
        }

        [Fact]
        public void menuLaysItsButtonsAroundItsPositionAndHighlightsTheActiveOne()
        {
            ExtrasGame.join();
            var button = new Visual(new Visual.BasicProperties(0, new Rectangle(0, 0, 20, 10), 0));
            var menu = new Menu("m", false, false, new Vector2(100, 50), new Visual(new Visual.EffectProperties(), 0), button, new Point(20, 10), 3, 5, null, null, -1, -1);
            Assert.Equal(new[] { new Vector2(65, 50), new Vector2(90, 50), new Vector2(115, 50) }, menu.Buttons.Select(b => b.BodilyPart.Position)); // 70 px wide, centred on x
            Assert.Equal(new[] { 0, 20, 40 }, menu.Buttons.Select(b => b.VisualPart.Source.Value.X)); // each its own piece of the sheet
            menu.rotateActiveButton(-1);
            Assert.Equal(new[] { Point.Zero, Point.Zero, new Point(0, 10) }, menu.Buttons.Select(b => b.VisualPart.SourceOffset)); // wrapped to the last
            menu.changeButtonActiveHighlight(false);
            Assert.All(menu.Buttons, b => Assert.Equal(Point.Zero, b.VisualPart.SourceOffset));
        }

        [Fact]
        public void textBackgroundsCoverTheirBlockWithPaddingOrStandFixed()
        {
            ExtrasGame.join();
            var padded = new TextBackgroundSimple(new Point4(1, 2, 3, 4), Color.Black); // top, right, bottom, left
            var block = new TextBlock(new TextParser(), padded, 0, 0) { FixedSize = new Vector2(40, 20), UseFixedSizeX = true, UseFixedSizeY = true };
            block.setPosition(10, 10);
            var sheet = new TextBackgroundTexture(new Point4(1, 2, 3, 4), 0, new Rectangle(5, 5, 8, 8)) { BlockReference = block };
            var fixedOne = new TextBackgroundSimple(new Point(7, 9), new Vector2(3, 3), Color.Red) { BlockReference = block };
            DrawManager draw = Manager2D.DrawManager;
            var queue = new DrawTests.QueueDrawManager { Textures = draw.Textures };
            try
            {
                Manager2D.DrawManager = queue;
                padded.draw(ExtrasGame.ms(16));
                sheet.draw(ExtrasGame.ms(16));
                fixedOne.draw(ExtrasGame.ms(16));
            }
            finally
            {
                Manager2D.DrawManager = draw;
            }
            var drawn = queue.Queue.Cast<DrawTextureParams>().ToArray();
            Assert.Equal(new[] { new Vector2(6, 9), new Vector2(6, 9), new Vector2(3, 3) }, drawn.Select(d => d.Position));
            Assert.Equal(new[] { new Vector2(46, 24), Vector2.One, new Vector2(7, 9) }, drawn.Select(d => d.Scale)); // a stretched pixel, the texture piece as it is
            Assert.Equal(new Rectangle(5, 5, 8, 8), drawn[1].Source);
        }

        [Fact]
        public void visualFillCoversItsBodyWithCornersEdgesAndCutMiddleRows()
        {
            ExtrasGame.join();
            var tiles = new TileFactory(new Point(8, 8), new Dictionary<string, Point> { { "rock", Point.Zero } }, false);
            var fill = new VisualFill(tiles, "rock", new Visual.BasicProperties(0, (Rectangle?)null, 0), new Visual.PositionProperties(), new Visual.EffectProperties());
            new Agent("wall", null, new Bodily(100, 50, 20, 20), null, null, fill, null);
            DrawManager draw = Manager2D.DrawManager;
            var queue = new DrawTests.QueueDrawManager { Textures = draw.Textures };
            try
            {
                Manager2D.DrawManager = queue;
                fill.doDraw(ExtrasGame.ms(16));
            }
            finally
            {
                Manager2D.DrawManager = draw;
            }
            var drawn = queue.Queue.Cast<DrawTextureParams>().ToArray();
            Assert.Equal(new[] { 0, 8, 12, 0, 8, 12, 0, 8, 12 }.Zip(new[] { 0, 0, 0, 8, 8, 8, 12, 12, 12 }, (x, y) => new Vector2(100 + x, 50 + y)), drawn.Select(d => d.Position));
            Assert.Equal(new Rectangle(16, 8, 8, 4), drawn[5].Source); // the middle-right slice, cut to the 4 px left above the bottom row
            Assert.Equal(new Rectangle(16, 16, 8, 8), drawn[8].Source);
        }

        [Fact]
        public void circleRegionHoldsPointsWithinItsRadiusAndFollowsMovesAndGrowth()
        {
            var circle = new RegionCircle(new Vector2(10, 10), 5f);
            Assert.True(circle.IsInRegion(new Vector2(13, 14)));
            Assert.False(circle.IsInRegion(new Vector2(14, 14)));
            var copy = circle.clone();
            circle.move(new Vector2(10, 0));
            circle.grow(1f);
            Assert.True(circle.IsInRegion(new Vector2(26, 10)));
            Assert.Equal(new Vector2(14, 4), circle.TopLeftPosition);
            Assert.False(copy.IsInRegion(new Vector2(20, 10))); // the clone stays where it was
        }

        [Fact]
        public void boolFlagsAreTrueWhileAnyRegisteredFlagIsSet()
        {
            var flags = new BoolFlagHandler();
            int a = flags.registerFlag(), b = flags.registerFlag();
            Assert.False(flags.IsTrue);
            flags.set(b, true);
            Assert.True(flags.IsTrue);
            flags.set(a, true);
            flags.set(b, false);
            Assert.True(flags.IsTrue);
            flags.set(a, false);
            Assert.False(flags.IsTrue);
        }

        [Fact]
        public void gridNeighboursAndCirclesCoverTheRightTiles()
        {
            Assert.Equal(new[] { new Point(2, 1), new Point(3, 2), new Point(2, 3), new Point(1, 2) }, UtilGrid.getTargetIndices(new Point(2, 2), false, false));
            Assert.Equal(9, UtilGrid.getTargetIndices(new Point(2, 2), true, true).Distinct().Count());
            Assert.Equal(13, UtilGrid.getTileCountOfCircle(2)); // the blobby circle: no corners
            Assert.DoesNotContain(new Point(2, 2), UtilGrid.getCircle(Point.Zero, 2, 10));
            Assert.Equal(8, UtilGrid.getNeighborOffsets(new() { Point.Zero, new Point(1, 0) }).Count); // both tiles and their 6 distinct neighbours
        }

        [Fact]
        public void nodesWalkToTheirFollowersByChanceAndCondition()
        {
            _ = GameRun.Game; // seeds the random generator
            var a = new SimpleNode<int>(1);
            var b = new SimpleNode<int>(2);
            Assert.Same(a, a.getRandomFollower()); // no follower: stays
            a.addFollower(b);
            b.addPredecessor(a);
            Assert.Same(b, a.getRandomFollower());
            Assert.Same(a, b.getRandomPredecessor());

            bool open = false;
            var end = new ProbNode(new ProbNode[0]);
            var gated = new ProbNode(end, () => open);
            var start = new ProbNode(gated);
            Assert.Same(start, start.getOneFollower()); // the follower's condition is false
            open = true;
            Assert.Same(gated, start.getOneFollower());
            var sure = new ProbNode(new[] { gated, end }, new[] { 0.0, 1.0 });
            Assert.True(Enumerable.Range(0, 20).All(_ => sure.getOneFollower() == end));
        }
    }
}
