using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.agent.visual;
using LORDELOR.common;
using LORDELOR.managers;
using LORDELOR.managers.draw;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace BrushwoodBuddies.Tests.engine
{
    public class DrawTests
    {
        /// <summary>
        /// A DrawManager with three interface layers and no graphics device; drawAll itself needs one.
        /// </summary>
        internal class QueueDrawManager : DrawManager
        {
            public QueueDrawManager()
            {
                initializeLayers(new int[] { 0, 1, 2 }, 3, 2, 1);
                drawTasks = new List<Drawable>[] { new List<Drawable>(), new List<Drawable>(), new List<Drawable>() };
            }

            /// <summary>
            /// The tasks in the order drawAll walks them.
            /// </summary>
            public List<Drawable> Queue { get { return drawTasks.SelectMany(layer => layer).ToList(); } }
        }

        [Fact]
        public void drawTasksQueuedOnLayersComeOutInLayerOrder()
        {
            QueueDrawManager draw = new QueueDrawManager();
            DrawManager.DrawDelegate method = () => { };

            draw.draw((Texture2D)null, new Vector2(5, 6), new Rectangle(1, 2, 3, 4), Color.Red, 0f, Vector2.Zero, Vector2.One, SpriteEffects.FlipVertically, 2);
            draw.drawDelegate(method, false, 1);
            draw.drawText((SpriteFont)null, "first", new Vector2(1.4f, 2.6f), Color.White, 0);
            draw.drawDelegate(method, true, 0);
            draw.BlockLayerDrawing[1] = true;
            draw.drawText((SpriteFont)null, "blocked", Vector2.Zero, Color.White, 1);

            List<Drawable> queue = draw.Queue;
            Assert.Equal(new[] { Drawable.Type.String, Drawable.Type.Extern, Drawable.Type.ExternNoBatch, Drawable.Type.Texture }, queue.Select(d => d.DrawType));

            DrawStringParams text = (DrawStringParams)queue[0];
            Assert.Equal("first", text.Text);
            Assert.Equal(new Vector2(1, 3), text.Position);
            Assert.Same(method, ((DrawExtern)queue[2]).DrawDelegateMethod);

            DrawTextureParams texture = (DrawTextureParams)queue[3];
            Assert.Equal(new Vector2(5, 6), texture.Position);
            Assert.Equal(new Rectangle(1, 2, 3, 4), texture.Source);
            Assert.Null(texture.Destination);
            Assert.Equal(Color.Red, texture.Color);
            Assert.Equal(SpriteEffects.FlipVertically, texture.SpriteEffects);
        }

        /// <summary>Notes the blend state of each batch start; draws nothing.</summary>
        private class BatchDrawManager : QueueDrawManager
        {
            public List<BlendState> Starts = new List<BlendState>();
            public BlendState BlendState { get { return blendState; } }

            public BatchDrawManager() { blendState = BlendState.NonPremultiplied; }
            protected override void spriteBatchStart(SpriteBatch spriteBatch, bool beginning, bool resetRenderTarget, bool clear) { Starts.Add(blendState); }
            protected override void spriteBatchEnd(SpriteBatch spriteBatch, bool renderScene) { }
        }

        [Fact]
        public void aQueuedBlendStateRestartsTheBatchForTheRestOfTheFrame()
        {
            ExtrasGame.join(); // drawAll clears the game's screen
            BatchDrawManager draw = new BatchDrawManager();
            draw.spriteBatchOperation(BlendState.Additive, 1);
            draw.drawDelegate(() => { }, true, 2);
            draw.draw(new GameTime());
            Assert.Equal(new[] { BlendState.NonPremultiplied, BlendState.Additive }, draw.Starts);
            Assert.Same(BlendState.NonPremultiplied, draw.BlendState);
        }

        [Fact]
        public void animationRowStepsItsFramesByItsType()
        {
            int[] speeds = { 100, 100, 100 };
            Row single = new Row(Row.AnimationType.Single, Point.Zero, new Point(10, 8), UtilFlags.Direction.Right, 3, false, speeds);
            Row looped = new Row(Row.AnimationType.Looped, Point.Zero, new Point(10, 8), UtilFlags.Direction.Right, 3, false, speeds);
            Row times = new Row(Row.AnimationType.Times, Point.Zero, new Point(10, 8), UtilFlags.Direction.Right, 3, false, speeds, 1);
            Row[] rows = { single, looped, times };
            GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(100));
            void step(int count) { for (int i = 0; i < count; i++) foreach (Row row in rows) row.update(frame); }

            foreach (Row row in rows) row.animate();
            step(1);
            Assert.All(rows, row => Assert.Equal(new Rectangle(10, 0, 10, 8), row.FrameSource));

            step(2);
            Assert.False(single.Active);
            Assert.Equal(2, single.CurrentFrame);
            Assert.True(looped.Active);
            Assert.Equal(0, looped.CurrentFrame);
            Assert.True(times.Active);

            step(3);
            Assert.True(looped.Active);
            Assert.False(times.Active);
            Assert.Equal(2, times.CurrentFrame);
        }
    }
}
