/*
 * Provides fixed-speed movement on top of Movable. Each move call records a facing in Direction
 * and adds a step to the pending NextTranslation, which the base update later splits into ticks
 * and applies. Clone rebuilds an instance with the same speed, cloned components and a cloned
 * escape strategy.
 */
using LORDELOR.agent.movable;
using LORDELOR.agent.movable.escape;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;

namespace LORDELOR.agent
{
    public class MovableSimple : Movable
    {
        public float MoveSpeed;
        public Vector2 Direction;

        public MovableSimple(float moveSpeed)
        {
            init(moveSpeed);
        }

        public MovableSimple(float moveSpeed, EscapeComponent escape) : base(escape)
        {
            init(moveSpeed);
        }

        public MovableSimple(float moveSpeed, EscapeComponent escape, List<MovableComponent> movableComponents) : base(escape, movableComponents)
        {
            init(moveSpeed);
        }

        private void init(float moveSpeed)
        {
            this.MoveSpeed = moveSpeed;
        }

        public virtual void moveUp()
        {
            Direction = new Vector2(0, -1);
            // Steps add up, so moveUp and moveRight in one frame give a diagonal step of
            // (MoveSpeed, -MoveSpeed); negative Y points up on screen.
            NextTranslation += new Vector2(0, -MoveSpeed);
        }

        public virtual void moveRight()
        {
            Direction = new Vector2(1, 0);
            NextTranslation += new Vector2(MoveSpeed, 0);
        }

        public virtual void moveDown()
        {
            Direction = new Vector2(0, 1);
            NextTranslation += new Vector2(0, MoveSpeed);
        }

        public virtual void moveLeft()
        {
            Direction = new Vector2(-1, 0);
            NextTranslation += new Vector2(-MoveSpeed, 0);
        }

        public virtual void move(Vector2 direction)
        {
            direction = new Vector2(direction.X.force(-1f, 1f), direction.Y.force(-1f, 1f));

            Direction = new Vector2(direction.X, -direction.Y);

            // Each axis is rounded to whole pixels, so with MoveSpeed 3 and an X input of 0.4 the
            // 1.2 becomes 1.
            Vector2 translation = new Vector2((float)Math.Round(direction.X * MoveSpeed), (float)Math.Round(direction.Y * MoveSpeed));
            
            NextTranslation += translation;
        }

        public override Movable clone()
        {
            MovableSimple result = new MovableSimple(MoveSpeed);
            result.MovableComponents = new List<MovableComponent>();
            foreach (MovableComponent m in MovableComponents)
            {
                MovableComponent component = m.clone();
                // Each cloned component is pointed at the new instance rather than the source.
                component.holder = result;
                result.MovableComponents.Add(component);
            }
            if(escapeStrategy != null)
                result.escapeStrategy = escapeStrategy.clone(result);
            return result;
        }
    }
}
