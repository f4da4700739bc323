using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.agent.visual;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.managers;

namespace LORDELOR.agent
{
    /// <summary>
    /// Visual variant to place animated Sprites.
    /// </summary>
    public class VisualAnimated : Visual
    {
        
        public Row[] Rows;
        /// <summary>
        /// Index for current animated frame.
        /// </summary>
        private int currentRowIndex;
        /// <summary>
        /// Current row for current animated frame.
        /// </summary>
        private Row currentRow { get { return Rows[currentRowIndex]; } }
        /// <summary>
        /// Index of current animated frame.
        /// </summary>
        public int CurrentRowIndex { get { return currentRowIndex; } }
        /// <summary>
        /// Determines wether an animation is ongoing.
        /// </summary>
        public bool IsAnimating { get { foreach (Row row in Rows) { if (row.Active) return true; } return false; } }
        /// <summary>
        /// Determines wether an animation is intervalically restarted over and again.
        /// </summary>
        public bool IsAnimatingRandomly;
        /// <summary>
        /// Minimum and maximum time interval in ms before next random animation play.
        /// </summary>
        public Point RandomAnimationInterval;
        /// <summary>
        /// Time until next random animation in ms.
        /// </summary>
        public int NextRandomAnimationIn;
        /// <summary>
        /// Optional array of index-to-index-remap (by id).
        /// </summary>
        public int[] AnimationIndexRemap;

        ////////////////
        // CONSTRUCTORS
        ////////////////

        public VisualAnimated(Row[] rows, BasicProperties basicProperties) : base(basicProperties) { init(rows); }
        public VisualAnimated(Row[] rows, BasicProperties basicProperties, PositionProperties positionProperties) : base(basicProperties, positionProperties) { init(rows); }
        public VisualAnimated(Row[] rows, BasicProperties basicProperties, EffectProperties effectProperties) : base(basicProperties, effectProperties) { init(rows); }
        public VisualAnimated(Row[] rows, BasicProperties basicProperties, PositionProperties positionProperties, EffectProperties effectProperties) : base(basicProperties, positionProperties, effectProperties) { init(rows); }

        ////////////////////
        // INTIALIZATION
        ////////////////////

        private void init(Row[] rows)
        {
            // id resolving
            Rows = new Row[rows.Length];
            List<int> takenSheetIndices = new List<int>();
            foreach (Row r in rows) { if (r.Id >= 0) takenSheetIndices.Add(r.Id); }

            List<int> freeSheetIndices = new List<int>();
            for (int i = 0; i < rows.Length; i++)
            {
                if (!takenSheetIndices.Contains(i)) freeSheetIndices.Add(i);
            }
            for (int i = 0; i < rows.Length; i++)
            {
                if (rows[i].Id < 0)
                {
                    rows[i].Id = freeSheetIndices.First();
                    freeSheetIndices.RemoveAt(0);
                }
                Rows[rows[i].Id] = rows[i];
            }

            currentRowIndex = 0;

            IsAnimatingRandomly = false;
            RandomAnimationInterval = Point.Zero;
            NextRandomAnimationIn = 0;
        }

        public void initializeOverallMultiRows(List<Point> offsets)
        {
            foreach (Point o in offsets)
            {
                foreach (Row r in Rows) { r.MultiRowOffsets.Add(o); r.MultiRowColors.Add(Color.White); }
            }
        }

        ////////////////
        // METHDOS
        ////////////////

        ////// ANIMATE //////

        /// <summary>
        /// Starts the animation of a certain row, stops all others.
        /// </summary>
        /// <param name="rowIndex">Index of row to animate.</param>
        public void animate(int rowIndex)
        {
            rowIndex = remapAnimationIndex(rowIndex);

            animateRemapped(rowIndex);
        }
        private void animateRemapped(int rowIndex)
        {
            rowIndex = UtilMath.force(rowIndex, 0, Rows.Length - 1);
            foreach (Row r in Rows) { r.stop(); }
            Rows[rowIndex].animate();
            currentRowIndex = rowIndex;
        }
        /// <summary>
        /// Stops all animations and sets a certain row to be restarted at random intervals.
        /// </summary>
        /// <param name="rowIndex">Index of row to animate.</param>
        /// <param name="minInterval">Minimum time in ms before the next play.</param>
        /// <param name="maxInterval">Maximum time in ms before the next play.</param>
        public void animateRandomly(int rowIndex, int minInterval, int maxInterval)
        {
            rowIndex = remapAnimationIndex(rowIndex);

            rowIndex = UtilMath.force(rowIndex, 0, Rows.Length - 1);
            foreach (Row r in Rows) { r.stop(); }
            currentRowIndex = rowIndex;

            IsAnimatingRandomly = true;
            RandomAnimationInterval = new Point(minInterval, maxInterval);
            NextRandomAnimationIn = RandomAnimationInterval.X + UtilRandom.randomInt(RandomAnimationInterval.Y - RandomAnimationInterval.X);
        }
        /// <summary>
        /// Starts the animation of a certain row if not already animating, stops all others.
        /// </summary>
        /// <param name="rowIndex">Index of row to animate.</param>
        public void animateIfNotAlready(int rowIndex)
        {
            rowIndex = remapAnimationIndex(rowIndex);

            animateRemappedIfNotAlready(rowIndex, false);
        }
        /// <summary>
        /// Starts the animation of a certain row if not already animating, stops all others.
        /// Second parameter determines interruption of other animations.
        /// </summary>
        /// <param name="rowIndex">Index of row to animate.</param>
        /// <param name="interruptOthers">If true ths animation will start, if other are active.</param>
        public void animateIfNotAlready(int rowIndex, bool interruptOthers)
        {
            rowIndex = remapAnimationIndex(rowIndex);

            animateRemappedIfNotAlready(rowIndex, interruptOthers);
        }
        private void animateRemappedIfNotAlready(int rowIndex, bool interruptOthers)
        {
            rowIndex = UtilMath.force(rowIndex, 0, Rows.Length - 1);
            if ((!Rows[rowIndex].Active && (!IsAnimating || CurrentRowIndex != rowIndex)) || (interruptOthers && CurrentRowIndex != rowIndex))
            {
                animateRemapped(rowIndex);
            }
        }
        /// <summary>
        /// Stops an animation.
        /// </summary>
        /// <param name="rowIndex">Index of row to stop animate.</param>
        public void stop(int rowIndex)
        {
            rowIndex = remapAnimationIndex(rowIndex);

            rowIndex = UtilMath.force(rowIndex, 0, Rows.Length - 1);
            Rows[rowIndex].stop();
        }
        /// <summary>
        /// Stops all animations.
        /// </summary>
        public void stopAll()
        {
            foreach (Row r in Rows) r.stop();
        }
        /// <summary>
        /// Resumes an animation.
        /// </summary>
        /// <param name="rowIndex">Index of row to resume animate.</param>
        public void resume(int rowIndex)
        {
            rowIndex = remapAnimationIndex(rowIndex);

            rowIndex = UtilMath.force(rowIndex, 0, Rows.Length - 1);
            Rows[rowIndex].resume();
        }
        /// <summary>
        /// Sets a row to loop.
        /// </summary>
        /// <param name="rowIndex">Index of row to animate.</param>
        public void loop(int rowIndex)
        {
            rowIndex = remapAnimationIndex(rowIndex);

            rowIndex = UtilMath.force(rowIndex, 0, Rows.Length - 1);
            Rows[rowIndex].loop();
        }
        /// <summary>
        /// Removes loop state (won't effect an ongoing animation).
        /// </summary>
        /// <param name="rowIndex">Index of row to animate.</param>
        public void unloop(int rowIndex)
        {
            rowIndex = remapAnimationIndex(rowIndex);

            rowIndex = UtilMath.force(rowIndex, 0, Rows.Length - 1);
            Rows[rowIndex].unloop();
        }
        /// <summary>
        /// Adds a row to be animated directly after one.
        /// </summary>
        /// <param name="rowIndex">Index of row which will be animated first.</param>
        /// <param name="follower">The row which will be animated second.</param>
        public void followedBy(int rowIndex, Row follower)
        {
            rowIndex = remapAnimationIndex(rowIndex);

            rowIndex = UtilMath.force(rowIndex, 0, Rows.Length - 1);
            Rows[rowIndex].followedBy(follower);
        }
        /// <summary>
        /// Adds a row to be animated directly after one.
        /// </summary>
        /// <param name="rowIndex">Index of row which will be animated first.</param>
        /// <param name="rowFollowerIndex">Index of the row which will be animated second.</param>
        public void followedBy(int rowIndex, int rowFollowerIndex)
        {
            rowIndex = remapAnimationIndex(rowIndex);
            rowFollowerIndex = remapAnimationIndex(rowFollowerIndex);

            rowIndex = UtilMath.force(rowIndex, 0, Rows.Length - 1);
            Rows[rowIndex].followedBy(Rows[rowFollowerIndex]);
        }

        /// <summary>
        /// Get length of a certain animation in ms.
        /// </summary>
        /// <param name="rowIndex">Index of row.</param>
        /// <returns>Animation length in ms (-1 if animation repeats undefinitely).</returns>
        public int getAnimationLength(int rowIndex)
        {
            rowIndex = remapAnimationIndex(rowIndex);

            rowIndex = UtilMath.force(rowIndex, 0, Rows.Length - 1);
            return Rows[rowIndex].AnimationLength;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            Rows[currentRowIndex].update(gameTime);

            Source = Rows[currentRowIndex].FrameSource;

            handleRandomAnimation(gameTime);
        }

        private void handleRandomAnimation(GameTime gameTime)
        {
            if (IsAnimatingRandomly)
            {
                NextRandomAnimationIn -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (NextRandomAnimationIn <= 0)
                {
                    NextRandomAnimationIn = RandomAnimationInterval.X + UtilRandom.randomInt(RandomAnimationInterval.Y - RandomAnimationInterval.X);
                    animateRemappedIfNotAlready(currentRowIndex, false);
                }
            }
        }

        public override void doDraw(GameTime gameTime)
        {
            base.doDraw(gameTime);

            if (Rows[currentRowIndex].UsesMultiRows)
            {
                Row currentRow = Rows[currentRowIndex];
                List<Rectangle> sources = currentRow.getSources();
                for (int i = 0; i < sources.Count; i++)
                {
                    Manager2D.DrawManager.draw(Texture, DrawPosition, sources[i], (i < currentRow.MultiRowColors.Count) ? currentRow.MultiRowColors[i] : TextureColor, Rotation, Origin, Scale, UsedSpriteEffect, Layer);
                }

            }
            
        }

        public override Visual clone()
        {
            Row[] r = new Row[Rows.Length];
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = Rows[i].clone();
            }

            VisualAnimated vAnim = new VisualAnimated(r, basicProperties.clone(), positionProperties.clone(), effectProperties.clone());
            vAnim.IsAnimatingRandomly = this.IsAnimatingRandomly;
            vAnim.RandomAnimationInterval = UtilClone.clone(this.RandomAnimationInterval);
            if (AnimationIndexRemap != null)
            {
                vAnim.AnimationIndexRemap = new int[this.AnimationIndexRemap.Length];
                for (int i = 0; i < this.AnimationIndexRemap.Length; i++)
                {
                    vAnim.AnimationIndexRemap[i] = this.AnimationIndexRemap[i];
                }
            }
            return vAnim;
        }

        private int remapAnimationIndex(int rowIndex)
        {
            return (AnimationIndexRemap != null && AnimationIndexRemap[rowIndex] != -1) ? AnimationIndexRemap[rowIndex] : rowIndex;
        }
    }
}
