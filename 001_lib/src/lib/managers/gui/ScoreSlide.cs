/*
 * Floating score labels. Each slide waits an initial delay, then flies toward M.Gui.Clue.Position
 * while its Pop animation scales the text. On arrival it restarts the clue's score pop, emits
 * colored particles and marks itself invalid. ScoreSlideManager creates slides only for positive
 * scores in score mode, staggers each one by 700 ms per earlier notify since the last update, and
 * drops invalid slides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR;
using LORDELOR.common;
using LORDELOR.managers.draw;
using LORDELOR.managers.draw.particle;
using Microsoft.Xna.Framework.Graphics;

namespace BrushwoodBuddies.lib.managers.gui
{
    public class ScoreSlide
    {
        public bool IsValid;
        public ScoreSlideManager.PointSlideType SlideType;
        public int Score;
        public Vector2 Position;
        public float StartDistance;
        public Dynamic Pop;

        public int InitialDelay;

        public string Text;

        public ScoreSlide(ScoreSlideManager.PointSlideType slideType, int score, Vector2 position, int alreadyNotifiedThisTurn)
        {
            IsValid = true;
            SlideType = slideType;
            Score = score;
            Position = position;
            // Example: the third notify in one update cycle gets 2 × 700 = 1400 ms of delay.
            InitialDelay = alreadyNotifiedThisTurn * 700;
            // The distance at creation, used in update to shape the speed curve.
            StartDistance = (M.Gui.Clue.Position - Position).Length();
            Pop = new Dynamic(Dynamic.Style.In, new float[] { 1.0f, 1.5f, 0.7f, 1.1f, 1.0f }, new float[] { 0.1f, 0.08f, 0.04f, 0.02f });
            Pop.activate();

            // Plain slides use label 4 and Count slides use label 5. The '#' in the localized text
            // is replaced with the score.
            int localizedlTextId = 4;
            if (slideType == ScoreSlideManager.PointSlideType.Count)
            {
                localizedlTextId = 5;
            }
            Text = M.Gui.Localization.get(TextFlag.Labels, localizedlTextId).Replace("#", Score.toString());
        }

        public void update(GameTime gameTime)
        {
            // Counts down by elapsed milliseconds, floored at 0. Nothing moves or draws until it
            // reaches 0.
            InitialDelay = (InitialDelay - (int)gameTime.ElapsedGameTime.TotalMilliseconds).forceBottom(0);
            if (InitialDelay == 0)
            {
                this.Pop.update(gameTime);

                var targetPosition = M.Gui.Clue.Position;
                var distance = (targetPosition - Position).Length();
                // Target reached
                if (distance <= 10)
                {
                    IsValid = false;
                    // The clue pop is only restarted when it is not already running, so several
                    // arrivals close together do not keep resetting it.
                    if (!M.Gui.Clue.ScorePop.Active)
                    {
                        M.Gui.Clue.ScorePop.reset(true);
                    }

                    // emit from target
                    ParticleEmitter particleEmitter = M.Draw.Particles.getEmitter(ParticleEmitterName.Score);
                    // Count slides emit reddish particles and Plain slides emit white ones. Start
                    // and end colors are set equal, so particles keep one color.
                    particleEmitter.EmitterType.ParticleColor.SampleStart = SlideType == ScoreSlideManager.PointSlideType.Count ? new Color(255, 75, 100) : Color.White;
                    particleEmitter.EmitterType.ParticleColor.SampleEnd = particleEmitter.EmitterType.ParticleColor.SampleStart;
                    particleEmitter.emitAt(M.Gui.Clue.Position);
                }
                // Moving towards target (not acquired yet)
                else
                {
                    var directionVector = targetPosition - Position;
                    directionVector.Normalize();
                    var slideSpeed = 6.0f;
                    // Speed peaks at half the start distance and falls linearly toward both ends,
                    // with a floor of 0.1. Example with StartDistance 400: at 400 the factor is
                    // 0.1 (0.6 px per update), at 200 it is 1 (6 px), and at 100 it is 0.5 (3 px).
                    // Movement is per update, not scaled by elapsed time.
                    var scaleFactorBase = 1.0f - (distance - StartDistance / 2).abs() / (StartDistance / 2);
                    var scaleFactor = scaleFactorBase.force(0.1f, 1.0f);
                    Position += directionVector * slideSpeed * scaleFactor;
                }
            }
        }

        public void draw(GameTime gameTime)
        {
            if (InitialDelay == 0)
            {
                // Hidden during the delay. The base scale of 0.5 is multiplied by Pop.
                M.Draw.drawTextCentered(
                    FontName.BigText,
                    Text,
                    Position,
                    SlideType == ScoreSlideManager.PointSlideType.Count ? new Color(255, 75, 100) : Color.White,
                    0.0f,
                    new Vector2(0.5f * Pop.Current),
                    SpriteEffects.None,
                    6
                    );
            }
        }
    }


    public class ScoreSlideManager
    {
        public List<ScoreSlide> Slides;

        /// <summary>
        /// Number of notify calls since the last update, used to stagger delays.
        /// </summary>
        public int NotifiedThisTurn;

        public ScoreSlideManager()
        {
            Slides = new List<ScoreSlide>();
            NotifiedThisTurn = 0;
        }

        public void update(GameTime gameTime)
        {
            for (int i = 0; i < Slides.Count; i++)
            {
                Slides[i].update(gameTime);
                if (!Slides[i].IsValid)
                {
                    Slides.RemoveAt(i);
                }
            }

            // Reset the delay to allow animating the slides, so getting prolonged IF next turn triggers more slides.
            NotifiedThisTurn = 0;
        }

        public void draw(GameTime gameTime)
        {
            foreach (ScoreSlide slide in Slides)
            {
                slide.draw(gameTime);
            }
        }

        public enum PointSlideType
        {
            Plain,
            Count
        }

        /// <summary>
        /// Ask for a point slide to happen
        /// </summary>
        /// <param name="slideType">type of slide to show</param>
        /// <param name="score">The amount of points</param>
        /// <param name="position">The position the slide starts at</param>
        public void notify(ScoreSlideManager.PointSlideType slideType, int score, Vector2 position)
        {
            // If score is positive and mode is score mode
            if (score > 0 && M.Game.State.Scenario.IsScoreMode)
            {
                Slides.Add(new ScoreSlide(slideType, score, position, NotifiedThisTurn));
                NotifiedThisTurn++;
            }
        }
    }
}
