/*
 * Renders one filled circular sector through an XNA BasicEffect. validate bakes a unit-radius
 * triangle strip that alternates rim points with the centre, starting at angle 0, with the colour
 * stored in each vertex; the Color, Angle and Tesselation setters rebuild it. At draw time the
 * world matrix scales the strip by Radius times the pop factor, turns it to its rotation and moves
 * it to Position under a fixed pixel-space projection. draw only queues drawPie for Layer, and
 * update advances the pop animation that pop restarts.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using LORDELOR.managers;

namespace LORDELOR.common
{
    /// <summary>
    /// A Basic PieChart Implementation. Tesselation decides the exactness.
    /// </summary>
    public class Pie {

        /// <summary>
        /// Shared by all pies: culling is off, so strip triangles show whatever their winding.
        /// </summary>
        public static  RasterizerState PieRasterizerState = new RasterizerState() { CullMode = CullMode.None, FillMode = FillMode.Solid };

        public Vector2 Position;
        private Color color;
        public float Radius;
        /// <summary>
        /// Holds the middle direction of the sector, i.e. the start angle plus half of angle.
        /// </summary>
        private float rotation;
        private float angle;
        private int tesselation;

        private float scale;
        /// <summary>
        /// Animation whose Current value becomes scale on each update; pop restarts it.
        /// </summary>
        private Dynamic scalePop;

        public int Layer;

        private VertexPositionColor[] vertices;
        private Matrix projection;
        private Matrix view;
        private BasicEffect effect;

        public Color Color {
            get { return this.color; }
            set { this.color = value; validate(); }
        }
        /// <summary>
        /// Accepts a rotation between [0f, UtilMath.Rotation360)
        /// </summary>
        public float Rotation {
            get { return this.rotation; }
            set {
                // Adds half of the current angle, so when both change, set Angle before Rotation;
                // setting Angle afterwards leaves the stored middle stale.
                this.rotation = value + this.angle * 0.5f;
            }
        }
        public float Angle {
            get { return this.angle; }
            set { this.angle = value; validate(); }
        }
        public int Tesselation {
            get { return this.tesselation; }
            set { this.tesselation = value; validate(); }
        }

        public Pie() {
            this.init(Vector2.Zero, Color.White, 100f, 0f, 0f, 0, Manager2D.DrawManager.DebugLayer );
        }
        public Pie(float radius, float angle, float rotation, int tesselation, int layer) {
            this.init(Vector2.Zero, Color.White, radius, angle, rotation, tesselation, layer);
        }
        public Pie(Vector2 position, Color color, float radius, float angle, float rotation, int tesselation, int layer) {
            this.init(position, color, radius, angle, rotation, tesselation, layer);
        }

        private void init(Vector2 position, Color color, float radius, float angle, float rotation, int tesselation, int layer) {
            this.Position = position;
            this.color = color;
            this.Radius = radius;
            // The angle field is still 0 at this point, so the setter adds nothing and the stored
            // middle is rotation plus half of angle.
            this.Rotation = rotation + angle * 0.5f;
            this.angle = angle;
            this.tesselation = tesselation;
            this.scale = 1f;
            this.scalePop = new Dynamic(Dynamic.Style.Single, new float[] { 1f, 1.02f, 0.97f, 1f }, new float[] { 0.005f, 0.015f, 0.005f });
            this.Layer = layer;

            PresentationParameters parameters = Game2D.Instance.GraphicsDevice.PresentationParameters;

            // Maps back-buffer pixels with (0,0) at the top-left and y pointing down. The view at
            // z = 1, with near 1 and far 50, keeps the z = 0 vertices visible.
            this.projection = Matrix.CreateOrthographicOffCenter(0, parameters.BackBufferWidth, parameters.BackBufferHeight, 0, 1, 50);
			// gleich bleibend, ohne kameraeinfluss
            this.view = Matrix.CreateLookAt(new Vector3(0, 0, 1f), Vector3.Zero, new Vector3(0f, 1f, 0f));
			this.effect = new BasicEffect(Game2D.Instance.GraphicsDevice);
			
            this.validate();
        }

        /// <summary>
        /// On changes to pie settings (tesselation, color or angle) call this!
        /// </summary>
        public void validate() {
            List<VertexPositionColor> vertices = new List<VertexPositionColor>();
            // Each step adds a rim point and then the centre, so every three consecutive strip
            // vertices form a triangle touching the centre. drawPie draws tesselation * 2
            // triangles, which reads the first tesselation * 2 + 2 vertices.
            for (int i = 0; i < this.tesselation * 2; i++) {
                // rotation has to be calculated from triangle's numbe rbut must move between 0 and angle!
                float rotation = UtilMath.lerp(0f, this.tesselation, 0f, this.angle, i); // counter-clock-wise!
                vertices.Add(new VertexPositionColor(new Vector3((float)Math.Cos(rotation), (float)Math.Sin(rotation), 0f), this.color));
                vertices.Add(new VertexPositionColor(new Vector3(0f, 0f, 0f), this.color)); // center of pie
            }
            vertices.Add(new VertexPositionColor(new Vector3((float)Math.Cos(this.angle), (float)Math.Sin(this.angle), 0f), this.color));
            this.vertices = vertices.ToArray();
        }

        public virtual void update(GameTime gameTime) { 
            this.scalePop.update(gameTime);
            this.scale = this.scalePop.Current;
        }
        public virtual void draw(GameTime gameTime) {
            // Drawing is deferred: the delegate runs when the draw manager processes Layer.
            Manager2D.DrawManager.drawDelegate(this.drawPie, false, this.Layer);
        }
        protected virtual void drawPie() {
            // The previous rasterizer state is restored at the end, so later draws keep their
            // culling.
            RasterizerState oldState = Game2D.Instance.GraphicsDevice.RasterizerState;
            Game2D.Instance.GraphicsDevice.RasterizerState = PieRasterizerState; //view backfacing triangles too
            // Radius * scale turns the unit vertices into pixels. Subtracting half the angle turns
            // the stored middle back into the sector's start, where vertex angle 0 lies.
            this.effect.World = Matrix.CreateScale(this.Radius * this.scale) * Matrix.CreateRotationZ(this.Rotation - this.angle / 2f) * Matrix.CreateTranslation(new Vector3(this.Position, 0f)); // last of scale, rotation, translation!
            this.effect.LightingEnabled = false;
            this.effect.VertexColorEnabled = true;
            this.effect.Projection = this.projection;
            this.effect.View = this.view;
            foreach (EffectPass pass in this.effect.CurrentTechnique.Passes) {
                pass.Apply();

                Game2D.Instance.GraphicsDevice.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.TriangleStrip, this.vertices, 0, this.tesselation * 2);
            }

            Game2D.Instance.GraphicsDevice.RasterizerState = oldState;
        }

        /// <summary>
        /// This method doesn't check if a value is actually in here, just if it were if there were only that single pie! No correctness in any chart context guaranteed!
        /// </summary>
        public bool inRange(Vector2 vec, float innerRadius) {
            // vec is relative to the pie centre. The radius test ignores the pop scale, and
            // innerRadius lets a ring chart exclude its hole.
            float r = vec.Length();
            if (r >= innerRadius && r <= this.Radius) {
                float rotation = 0f;
                if (vec.Y < 0f) { //search the rotation counter-clocke-wise
                    rotation = UtilMath.Pi + UtilGeometry.getAngleBetweenVectors(new Vector2(-1f, 0f), vec);
                } else {
                    rotation = UtilGeometry.getAngleBetweenVectors(new Vector2(1f, 0f), vec);
                }
                // Accepts directions within half the angle on either side of the stored middle
                // rotation.
                return rotation >= this.rotation - this.angle / 2f && rotation <= this.rotation + this.angle / 2f;
            } else {
                return false;
            }
        }

        public void pop() {
            this.scalePop.reset(true);
        }
    }
}
