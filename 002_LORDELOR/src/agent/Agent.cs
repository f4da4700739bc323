using Microsoft.Xna.Framework;

namespace LORDELOR.agent
{
    /// <summary>
    /// An object of the world, made of parts: it holds them, hands them itself as parent and
    /// updates and draws them. Every part may be missing (null).
    /// </summary>
    public class Agent
    {
        public string Name;

        public Audible AudiblePart;
        public Bodily BodilyPart;
        public Collisionable CollisionablePart;
        public Movable MovablePart;
        public Visual VisualPart;
        public Logical LogicalPart;

        public Agent(string name, Audible audible, Bodily bodily, Collisionable collisionable, Movable movable, Visual visual, Logical logical)
        {
            Name = name;
            AudiblePart = audible;
            BodilyPart = bodily;
            CollisionablePart = collisionable;
            MovablePart = movable;
            VisualPart = visual;
            LogicalPart = logical;

            foreach (Part p in parts) { if (p != null) p.initializeParent(this); }
            initialize();
        }

        private Part[] parts
        {
            get { return new Part[] { AudiblePart, BodilyPart, CollisionablePart, MovablePart, VisualPart, LogicalPart }; }
        }

        /// <summary>
        /// Initializes the parts in the order audible, bodily, collisionable, movable, visual, logical.
        /// </summary>
        public virtual void initialize()
        {
            foreach (Part p in parts) { if (p != null) p.initialize(); }
        }

        /// <summary>
        /// Updates the logic first, then the movement and the visual; parts on the screen get their updateOnScreen too.
        /// </summary>
        public virtual void update(GameTime gameTime)
        {
            if (LogicalPart != null) LogicalPart.update(gameTime);
            if (CollisionablePart != null) CollisionablePart.update(gameTime);
            if (MovablePart != null) MovablePart.update(gameTime);
            if (VisualPart != null)
            {
                VisualPart.update(gameTime);
                if (VisualPart.IsOnScreen)
                {
                    if (LogicalPart != null) LogicalPart.updateOnScreen(gameTime);
                    if (MovablePart != null) MovablePart.updateOnScreen(gameTime);
                    VisualPart.updateOnScreen(gameTime);
                }
            }
        }

        public virtual void draw(GameTime gameTime)
        {
            doDraw(gameTime);
        }

        public virtual void doDraw(GameTime gameTime)
        {
            if (VisualPart != null) VisualPart.draw(gameTime);
            if (LogicalPart != null) LogicalPart.draw(gameTime);
            if (CollisionablePart != null) CollisionablePart.draw(gameTime);
        }
    }
}
