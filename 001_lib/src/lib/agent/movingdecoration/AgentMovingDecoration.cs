/*
 * A moving background decoration agent, whose kind (butterflies, crawlers, clouds, birds or
 * fireflies) is chosen at construction and sets its size, sprite row and movement tuning. The
 * constructor always plugs in a MovableMovingDecoration, which reads DecorationType on each update
 * to choose its movement routine. The visual part is built per kind after the base constructor
 * runs, so it must then be linked back to this agent. Each instance waits a random delay before
 * its animation starts, so instances created together start animating at different times.
 */
using BrushwoodBuddies.lib.managers;
using BrushwoodBuddies.lib.managers.map;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.common;
using Microsoft.Xna.Framework;

namespace BrushwoodBuddies.lib.agent.movingdecoration
{
    public class AgentMovingDecoration : Agent
    {
        /// <summary>
        /// Read by MovableMovingDecoration on every update to choose which movement routine runs.
        /// </summary>
        public MovingDecorationManager.MovingDecorationType DecorationType;
        /// <summary>
        /// Milliseconds left before the animation starts. It is drawn from
        /// UtilRandom.randomInt(1000) at construction and counted down in update.
        /// </summary>
        public int FirstAnimationDelay;

        /// <summary>
        /// The cast holds because the constructor always passes a MovableMovingDecoration to the
        /// base.
        /// </summary>
        public MovableMovingDecoration Mov
        {
            get { return (MovableMovingDecoration)this.MovablePart; }
        }

        /// <summary>
        /// Each case of the constructor's switch assigns a VisualMovingDecoration, which is what
        /// makes this cast valid.
        /// </summary>
        public VisualMovingDecoration Vis
        {
            get { return (VisualMovingDecoration)this.VisualPart; }
        }

        /// <summary>
        /// The base gets a zero-sized body at the origin and no visual part. Size, position and
        /// visual are filled in per kind below.
        /// </summary>
        public AgentMovingDecoration(MovingDecorationManager.MovingDecorationType decorationType)
            : base("movdeco", null, new Bodily(0.0f, 0.0f, 0, 0), null, new MovableMovingDecoration(), null, null)
        {
            this.DecorationType = decorationType;

            switch (decorationType)
            {
                case MovingDecorationManager.MovingDecorationType.Butterflies:
                    // Butterflies, crawlers and fireflies start at a random screen position.
                    // Clouds are placed by updateCloud on their first forced update, and birds are
                    // placed by BirdGroupManager.
                    this.BodilyPart.Position = M.Screen.sampleRandomScreenPosition();
                    this.BodilyPart.Size = new Point(21, 17);
                    // The frame size is taken from the body size, and the five entries of the
                    // array match the frame count of 5.
                    this.VisualPart = new VisualMovingDecoration(new Row(Row.AnimationType.Looped, Point.Zero, this.BodilyPart.Size, UtilFlags.Direction.Right, 5, true,
                        new int[] { 32, 32, 32, 32, 32, }), decorationType);
                    // Speed is randomized per instance on top of a base of 0.5, so butterflies in
                    // one group move at different speeds.
                    this.Mov.MoveSpeed = 0.5f + UtilRandom.randomFloat(1.5f);
                    break;
                case MovingDecorationManager.MovingDecorationType.Crawlers:
                    this.BodilyPart.Position = M.Screen.sampleRandomScreenPosition();
                    this.BodilyPart.Size = new Point(27, 10);
                    this.VisualPart = new VisualMovingDecoration(new Row(Row.AnimationType.Looped, new Point(0, 17), this.BodilyPart.Size, UtilFlags.Direction.Right, 4, true,
                        new int[] { 128, 128, 128, 128, }), decorationType);
                    this.Mov.MoveSpeed = 0.1f + UtilRandom.randomFloat(0.1f);
                    break;
                case MovingDecorationManager.MovingDecorationType.Clouds:
                    // Clouds pick a random rectangle from the cloud source set. That rectangle
                    // gives both the body size and the sprite origin of a single-frame row.
                    Rectangle source = UtilRandom.randomElement(M.Draw.CloudSourceSet);
                    this.BodilyPart.Size = new Microsoft.Xna.Framework.Point(source.Width, source.Height);
                    this.VisualPart = new VisualMovingDecoration(new Row(Row.AnimationType.Looped, new Point(source.X, source.Y), this.BodilyPart.Size, UtilFlags.Direction.Right, 1, true,
                        new int[] { 16, }), decorationType);
                    this.Mov.MoveSpeed = 0.1f + UtilRandom.randomFloat(1.2f);
                    break;
                case MovingDecorationManager.MovingDecorationType.Birds:
                    this.BodilyPart.Size = new Point(19, 15);
                    this.VisualPart = new VisualMovingDecoration(new Row(Row.AnimationType.Looped, new Point(126, 0), this.BodilyPart.Size, UtilFlags.Direction.Right, 5, true,
                        new int[] { 32, 32, 32, 32, 32, }), decorationType);
                    // Birds get a fixed speed and their own flocking weights for
                    // BirdGroupManager.getSteering. These override the constructor defaults of
                    // 0.6/0.05/0.35, pulling much less toward the flock center.
                    this.Mov.MoveSpeed = 15.0f;
                    this.Mov.TargetWeight = 0.6f;
                    this.Mov.CenterWeight = 0.01f;
                    this.Mov.SteeringWeight = 0.2f + UtilRandom.randomFloat(0.05f);
                    break;
                case MovingDecorationManager.MovingDecorationType.Fireflies:
                    this.BodilyPart.Position = M.Screen.sampleRandomScreenPosition();
                    this.BodilyPart.Size = new Point(5, 31);
                    // Fireflies use a thirteen-frame row, with one array entry per frame.
                    this.VisualPart = new VisualMovingDecoration(new Row(Row.AnimationType.Looped, new Point(221, 0), this.BodilyPart.Size, UtilFlags.Direction.Right, 13, true,
                        new int[] { 16, 20, 24, 28, 32, 36, 40, 44, 48, 52, 56, 60, 64, }), decorationType);
                    this.Mov.MoveSpeed = 0.1f + UtilRandom.randomFloat(0.1f);
                    break;
            }

            // Must follow the switch, because VisualPart is replaced there after the base
            // constructor has run.
            this.VisualPart.initializeParent(this);
            this.FirstAnimationDelay = UtilRandom.randomInt(1000);
        }

        public override void update(GameTime gameTime)
        {
            // The countdown runs only while the value is positive, so animate(0) is called exactly
            // once.
            if (this.FirstAnimationDelay > 0)
            {
                // The cast drops fractional milliseconds. For example, a 16.67 ms frame subtracts
                // 16.
                this.FirstAnimationDelay -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                if (this.FirstAnimationDelay <= 0)
                {
                    // Clamping to zero stops the outer check from ever entering again.
                    this.FirstAnimationDelay = 0;
                    this.Vis.animate(0);
                }
            }

            base.update(gameTime);
        }
    }
}
