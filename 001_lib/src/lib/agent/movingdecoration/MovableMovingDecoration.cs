/*
 * Per-frame movement for every moving decoration kind, chosen from the parent's DecorationType.
 * Butterflies, crawlers and fireflies wander: their target jitters, a new random on-screen target
 * is picked when they come within 30 units, and they slow down within 600 units. Clouds drift
 * straight left at constant speed and respawn to the right after leaving the left edge. Birds take
 * their direction from BirdGroupManager. initialize sets ForcedTargetRecalculation so the first
 * update places or targets the decoration, and the flag is cleared after each update.
 */
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.map;
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.movingdecoration
{
    public class MovableMovingDecoration : MovableSimple
    {
        public Vector2 Target;
        /// <summary>
        /// The vector from the body center to Target. setProperties keeps it, TargetDistance and
        /// Dir consistent with one another.
        /// </summary>
        public Vector2 ToTarget;
        public Vector2 Dir;
        public float TargetDistance;
        public bool ForcedTargetRecalculation;
        /// <summary>
        /// Latches true once the body center has been on screen.
        /// </summary>
        public bool WasOnScreen;

        // Only needed for bird
        public float TargetWeight;
        public float CenterWeight;
        public float SteeringWeight;

        public AgentMovingDecoration P
        {
            get { return (AgentMovingDecoration)this.Parent; }
        }

        public MovableMovingDecoration()
            : base(1.0f)
        {
            // Defaults used by every kind; AgentMovingDecoration overwrites them for birds.
            this.TargetWeight = 0.6f;
            this.CenterWeight = 0.05f;
            this.SteeringWeight = 0.35f;
        }

        public override void initialize()
        {
            base.initialize();
            // Makes the first additionalUpdate pick a target, or, for clouds, a spawn position.
            this.ForcedTargetRecalculation = true;
            this.WasOnScreen = false;
        }

        protected override void additionalUpdate(GameTime gameTime)
        {
            if (!this.WasOnScreen)
            {
                this.WasOnScreen = M.Screen.isScreenCoordOnScreen(this.P.BodilyPart.Center);
            }

            base.additionalUpdate(gameTime);

            switch (this.P.DecorationType)
            {
                case MovingDecorationManager.MovingDecorationType.Butterflies:
                    this.updateButterfly(gameTime);
                    break;
                case MovingDecorationManager.MovingDecorationType.Crawlers:
                    this.updateCrawler(gameTime);
                    break;
                case MovingDecorationManager.MovingDecorationType.Clouds:
                    this.updateCloud(gameTime);
                    break;
                case MovingDecorationManager.MovingDecorationType.Birds:
                    this.updateBird(gameTime);
                    break;
                case MovingDecorationManager.MovingDecorationType.Fireflies:
                    this.updateFirefly(gameTime);
                    break;
            }

            // Cleared only after the kind-specific routine has seen it, so a forced recalculation
            // acts for exactly one frame.
            this.ForcedTargetRecalculation = false;
        }

        private void updateButterfly(GameTime gameTime)
        {
            // The target wanders by up to ±10 on each axis every frame, which gives the butterfly
            // path its wobble.
            this.moveTargetAround(10.0f);

            if (this.TargetDistance <= 30.0f || this.ForcedTargetRecalculation)
            {
                this.recalcRandomTarget();
            }

            float speedFactor = 1.0f;
            // Speed scales with distance below 600. For example, at distance 300 the factor is
            // 0.5, so speed 2.0 becomes 1.0. The result is forced between 0.1 and MoveSpeed, so
            // the butterfly never stalls.
            if (this.TargetDistance <= 600.0f)
            {
                speedFactor = this.TargetDistance / 600.0f;
            }
            // Dir is a unit vector, so it is multiplied by a vector holding the same scalar speed
            // on both axes.
            this.NextTranslation = this.Dir * new Vector2(UtilMath.force(this.MoveSpeed * speedFactor, 0.1f, this.MoveSpeed));

            // The small dead zone of 0.1 keeps the facing unchanged while horizontal motion is
            // negligible.
            this.flipToTarget(0.1f);
        }

        private void updateCrawler(GameTime gameTime)
        {
            this.moveTargetAround(1.0f);

            if (this.TargetDistance <= 30.0f || this.ForcedTargetRecalculation)
            {
                this.recalcRandomTarget();
            }

            float speedFactor = 1.0f;
            if (this.TargetDistance <= 600.0f)
            {
                speedFactor = this.TargetDistance / 600.0f;
            }
            this.NextTranslation = this.Dir * new Vector2(UtilMath.force(this.MoveSpeed * speedFactor, 0.1f, this.MoveSpeed));
        }

        private void updateCloud(GameTime gameTime)
        {
            // Respawns once the cloud's right edge (position X plus frame width) has passed x = 0,
            // or when forced.
            if (this.P.BodilyPart.Position.X + this.P.Vis.Rows[0].FrameSize.X < 0 || this.ForcedTargetRecalculation)
            {
                this.P.Vis.reroll();
                // The target lies 50 units past the point where the cloud is fully off the left
                // edge, on the cloud's current row.
                this.Target = new Vector2(-this.P.Vis.Rows[0].FrameSize.X - 50, this.P.BodilyPart.Position.Y);
                // Normal respawns start 900 units right of the screen. The forced first spawn uses
                // a random X on screen, so clouds are visible from the start.
                float x = M.Screen.RealScreenSize.X + 900;
                if (this.ForcedTargetRecalculation)
                {
                    x = UtilRandom.randomFloat(M.Screen.RealScreenSize.X);
                }
                // Y ranges from minus the frame height to the screen height. For a 720 screen and
                // a 100 frame, this is −100 to 720, which allows clouds that are partly cut off at
                // the top.
                this.P.BodilyPart.Position = new Vector2(x,
                    UtilRandom.randomFloat(M.Screen.RealScreenSize.Y + this.P.Vis.Rows[0].FrameSize.Y) - this.P.Vis.Rows[0].FrameSize.Y);
                this.setProperties();
                // Overrides the normalized direction from setProperties, so clouds always move
                // straight left whatever the target's Y.
                this.Dir = new Vector2(-1.0f, 0.0f);
            }
            // Clouds move at constant speed with no slowdown near the target.
            this.NextTranslation = this.Dir * this.MoveSpeed;
        }

        private void updateBird(GameTime gameTime)
        {
            // Birds other than the leader chase the leader's current center. The leader keeps the
            // off-screen target set by BirdGroupManager.
            if (this.P != M.Map.MovingDecorations.BirdGroup.Leader)
            {
                this.Target = UtilClone.clone(M.Map.MovingDecorations.BirdGroup.Leader.BodilyPart.Center);
            }
            // Only the distance is refreshed here, because the direction comes from group steering
            // instead.
            this.setTargetDistance();

            this.Dir = M.Map.MovingDecorations.BirdGroup.getSteering(this.P, this.Target);

            // The translation is set only when steering returns a nonzero vector.
            if (this.Dir.Length() > 0)
            {
                this.NextTranslation = this.Dir * this.MoveSpeed;
            }

            // A wider zone of 1.0 suits the bird's much higher speed.
            this.flipToTarget(1.0f);
        }

        private void updateFirefly(GameTime gameTime)
        {
            this.moveTargetAround(1.0f);

            if (this.TargetDistance <= 30.0f || this.ForcedTargetRecalculation)
            {
                this.recalcRandomTarget();
            }

            float speedFactor = 1.0f;
            if (this.TargetDistance <= 600.0f)
            {
                speedFactor = this.TargetDistance / 600.0f;
            }
            this.NextTranslation = this.Dir * new Vector2(UtilMath.force(this.MoveSpeed * speedFactor, 0.1f, this.MoveSpeed));
        }

        private void recalcRandomTarget()
        {
            this.Target = M.Screen.sampleRandomScreenPosition();
            this.setProperties();
        }

        /// <summary>
        /// Flips the sprite only when the horizontal motion exceeds ±zone. Inside the zone, the
        /// current facing is kept.
        /// </summary>
        private void flipToTarget(float zone)
        {
            if (this.NextTranslation.X > zone)
            {
                this.P.Vis.faceLeft(true, false);
            }
            else if (this.NextTranslation.X < -zone)
            {
                this.P.Vis.faceLeft(true, true);
            }
        }

        private void turnToTarget()
        {
            float angle = UtilGeometry.getAngleBetweenVectors(this.ToTarget, new Vector2(0, -1)) *
                (this.ToTarget.X > 0.0f ? 1.0f : -1.0f);
            this.P.Vis.Rotation = angle;
        }

        /// <summary>
        /// Shifts the target by a random amount up to ±range on each axis, then recomputes distance
        /// and direction.
        /// </summary>
        private void moveTargetAround(float range)
        {
            this.Target += UtilRandom.randomVector2(new Vector2(-range, -range), new Vector2(range, range));
            this.setProperties();
        }

        public void setProperties()
        {
            this.setTargetDistance();
            this.setDirection();
        }

        public void setTargetDistance()
        {
            // Measured from the body center, not from Position, which is the corner used by
            // clouds.
            this.ToTarget = this.Target - this.P.BodilyPart.Center;
            this.TargetDistance = this.ToTarget.Length();
        }

        public void setDirection()
        {
            // Normalizes a copy of ToTarget so that ToTarget keeps its full length.
            this.Dir = UtilClone.clone(this.ToTarget);
            this.Dir.Normalize();
        }
    }
}
