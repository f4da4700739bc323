/*
 * Describes one drawable attached to a part's parent body: a texture, a text string or both, with
 * position, color, rotation, scale, flip and an optional array of VisualEffect objects. The data
 * lives in three property bags (BasicProperties, PositionProperties, EffectProperties), and the
 * public properties read and write through them. The copy constructor deep-copies these bags.
 * Construction resolves texture and font ids through Manager2D.DrawManager, looks up a silhouette,
 * and initializes the effects with this visual as holder. Each frame, update advances the effects.
 * draw first recomputes the draw position and on-screen flag from the parent's BodilyPart, and
 * only then draws the visual and its shown effects.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.agent.visual;
using LORDELOR.managers;

namespace LORDELOR.agent
{
    /// <summary>
    /// Every constructor passes the type name string to the Part base. All public constructors
    /// except the copy constructor end in init, so texture, font, silhouette and effect setup
    /// happen there.
    /// </summary>
    public class Visual : Part
    {
        /// <summary>
        /// Resolved from TextureId in init, or shared by reference in the copy constructor; doDraw
        /// skips the texture when this is null.
        /// </summary>
        public Texture2D Texture;
        /// <summary>
        /// Set either from FontId in init or directly by the text constructor; any non-null font
        /// makes doDraw also draw Text.
        /// </summary>
        public SpriteFont Font;

        public Texture2D SilhouetteTexture;
        /// <summary>
        /// Set by initializeSilhouette from the texture manager for the current TextureId;
        /// SilhouetteTexture is only assigned when this is true, so otherwise it keeps whatever
        /// value it had.
        /// </summary>
        public bool HasSilhouette;

        /// <summary>
        /// Written only by checkForDrawing, so it reflects the last draw call, not the current
        /// position of the body.
        /// </summary>
        private bool isOnScreen;
        /// <summary>
        /// Determines wether the visual is on the screen.
        /// </summary>
        public bool IsOnScreen { get { return isOnScreen; } }

        /// <summary>
        /// In the same coordinate space as the parent body's Position, which means map coordinates
        /// on map layers; recomputed at each draw.
        /// </summary>
        protected Vector2 drawPosition;
        public Vector2 DrawPosition { get { return drawPosition; } }

        /// <summary>
        /// When true, the Origin that Offset adds in is subtracted again, so the draw position
        /// becomes body position plus the raw stored offset only; see checkForDrawing.
        /// </summary>
        public bool OriginAffectsDrawPosition;

        protected BasicProperties basicProperties;
        protected PositionProperties positionProperties;
        protected EffectProperties effectProperties;

        ////////////////////
        // CONSTRUCTORS
        ////////////////////

        private Visual() : base(typeof(Visual).ToString()) { }
        /// <summary>
        /// These constructors differ only in which property bags they build with defaults before
        /// passing all three to init.
        /// </summary>
        public Visual(BasicProperties basicProperties) : base(typeof(Visual).ToString()) { init(basicProperties, new PositionProperties(), new EffectProperties()); }
        /// <summary>
        /// layer is unboxed to int in BasicProperties, so it must hold an int value; a null layer
        /// throws.
        /// </summary>
        public Visual(EffectProperties effectProperties, object layer) : base(typeof(Visual).ToString()) { init(new BasicProperties(layer), new PositionProperties(), effectProperties); }
        public Visual(BasicProperties basicProperties, EffectProperties effectProperties) : base(typeof(Visual).ToString()) { init(basicProperties, new PositionProperties(), effectProperties); }
        public Visual(BasicProperties basicProperties, PositionProperties positionProperties) : base(typeof(Visual).ToString()) { init(basicProperties, positionProperties, new EffectProperties()); }
        public Visual(BasicProperties basicProperties, PositionProperties positionProperties, EffectProperties effectProperties) : base(typeof(Visual).ToString()) { init(basicProperties, positionProperties, effectProperties); }
        
        /// <summary>
        /// textureId is unboxed to int and resolved to a texture in init; no font id is given, so
        /// FontId stays -1 and no font is loaded.
        /// </summary>
        public Visual(object textureId, Rectangle? source, Vector2 offset, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects usedSpriteEffects, object layer) : base(typeof(Visual).ToString()) { init(new BasicProperties(textureId, source, layer), new PositionProperties(offset, origin), new EffectProperties(color, rotation, scale, usedSpriteEffects)); }
        /// <summary>
        /// The null first argument with a string second argument selects the font-id overload of
        /// BasicProperties, which leaves FontId at -1 and TextureId at int.MinValue; the font is
        /// therefore not looked up by init but assigned after it.
        /// </summary>
        public Visual(SpriteFont font, string text, Vector2 offset, Color color, float rotation, Vector2 origin, Vector2 scale, SpriteEffects usedSpriteEffects, object layer) : base(typeof(Visual).ToString()) { init(new BasicProperties(null, text, layer), new PositionProperties(offset, origin), new EffectProperties(color, rotation, scale, usedSpriteEffects)); Font = font; }
        
        /// <summary>
        /// Copying constructur.
        /// </summary>
        /// <param name="other">Other Visual to copy.</param>
        public Visual(Visual other) : base(typeof(Visual).ToString())
        {
            // The property bags are deep-copied, including each VisualEffect through its own
            // clone, so changing the copy's offset, color or effects leaves other untouched.
            basicProperties = (BasicProperties)other.basicProperties.clone();
            positionProperties = (PositionProperties)other.positionProperties.clone();
            effectProperties = (EffectProperties)other.effectProperties.clone();
            // Textures and font are shared references, not reloaded from the managers;
            // drawPosition and isOnScreen are not copied and get recomputed on the copy's first
            // draw.
            Texture = other.Texture;
            Font = other.Font;
            SilhouetteTexture = other.SilhouetteTexture;
            HasSilhouette = other.HasSilhouette;
            OriginAffectsDrawPosition = other.OriginAffectsDrawPosition;
        }

        ////////////////////
        // INTIALIZATION
        ////////////////////

        private void init(BasicProperties basicProperties, PositionProperties positionProperties, EffectProperties effectProperties)
        {
            // Only the position and effect bags get defaults; basicProperties is dereferenced
            // below without a check, so it must not be null.
            if (positionProperties == null) positionProperties = new PositionProperties();
            if (effectProperties == null) effectProperties = new EffectProperties();

            this.basicProperties = basicProperties;
            this.positionProperties = positionProperties;
            this.effectProperties = effectProperties;
            
            // -1 is the no-font marker set by BasicProperties, so any id of zero or above is
            // loaded; int.MinValue is the no-texture marker on the next line.
            if (basicProperties.FontId >= 0) Font = Manager2D.DrawManager.Fonts.get(basicProperties.FontId);
            if (basicProperties.TextureId != int.MinValue) Texture = Manager2D.DrawManager.Textures.get(basicProperties.TextureId);

            // Runs after the bags are stored, because the silhouette lookup reads
            // basicProperties.TextureId.
            initializeSilhouette();

            // Effects are initialized last so they see a visual whose properties, texture and font
            // are already in place.
            if (effectProperties != null) effectProperties.initializeEffects(this);
        }

        /// <summary>
        /// Empty hook for derived types; nothing in this class calls it.
        /// </summary>
        public virtual void initializeTextures(int width, int height) { }

        /// <summary>
        /// Replaces rather than appends to the current effect array. Each new effect is initialized
        /// with this visual as holder, then the silhouette is looked up again for the current
        /// TextureId.
        /// </summary>
        public void initializeVisualEffects(VisualEffect[] effects)
        {
            VisualEffects = effects;
            foreach (VisualEffect vEffect in VisualEffects) { vEffect.initialize(this); }

            initializeSilhouette();
        }

        public void initializeSilhouette()
        {
            HasSilhouette = Manager2D.DrawManager.Textures.hasSilhouette(basicProperties.TextureId);
            if(HasSilhouette) SilhouetteTexture = Manager2D.DrawManager.Textures.getSilhouette(basicProperties.TextureId);
        }

        ////////////////////
        // UPDATE
        ////////////////////

        public virtual void update(GameTime gameTime)
        {
            // Only the effects are advanced here; the base visual keeps no per-frame state of its
            // own.
            if (VisualEffects != null)
            {
                foreach (VisualEffect vEffect in VisualEffects) { vEffect.update(gameTime); }
            }
        }

        /// <summary>
        /// Empty hook for derived types; draw does not call it.
        /// </summary>
        public virtual void updateOnScreen(GameTime gameTime) { }

        ////////////////////
        // DRAW
        ////////////////////

        public void draw(GameTime gameTime)
        {
            // Must run first, because it refreshes drawPosition and isOnScreen, which both the
            // check below and doDraw read. When the visual is off screen nothing is drawn, effects
            // included.
            checkForDrawing();
            if (IsOnScreen)
            {
                doDraw(gameTime);
                if (VisualEffects != null)
                {
                    foreach (VisualEffect vEffect in VisualEffects) 
                    {
                        // Effects are drawn after the base texture and text, and only while their
                        // Show flag is set.
                        if (vEffect.Show) vEffect.draw(gameTime); 
                    }
                }
            }
        }
        public virtual void doDraw(GameTime gameTime)
        {
            // Needs both a loaded texture and a real id; a text-only visual keeps TextureId at
            // int.MinValue and skips this block.
            if (Texture != null && TextureId != int.MinValue)
            {
                // With a zero source offset the Source rectangle is passed exactly as stored,
                // including null.
                if (SourceOffset == Point.Zero) { Manager2D.DrawManager.draw(Texture, DrawPosition, Source, TextureColor, Rotation, Origin, Scale, UsedSpriteEffect, Layer); }
                else if (Source.HasValue)
                {
                    // A non-zero SourceOffset is only used together with a Source: the rectangle
                    // passed is Source moved by SourceOffset through
                    // UtilGeometry.translateRectangle. With a null Source and a non-zero offset,
                    // no texture is drawn at all.
                    Rectangle rect = common.UtilGeometry.translateRectangle(Source.Value, SourceOffset);

                    Manager2D.DrawManager.draw(Texture, DrawPosition, rect, TextureColor, Rotation, Origin, Scale, UsedSpriteEffect, Layer); 
                }
            }

            // Text is drawn independently of the texture, with the same position, color, rotation,
            // origin, scale, flip and layer, so a visual with both a texture and a font draws
            // both.
            if (Font != null) Manager2D.DrawManager.drawText(Font, Text, DrawPosition, TextureColor, Rotation, Origin, Scale, UsedSpriteEffect, Layer);
        }
        protected void checkForDrawing()
        {
            // Offset already includes Origin. For example, with body position (100,50), stored
            // offset (10,0) and origin (16,16), the result is (126,66) when
            // OriginAffectsDrawPosition is false and (110,50) when it is true.
            drawPosition = Parent.BodilyPart.Position + Offset - (OriginAffectsDrawPosition ? Origin : Vector2.Zero);
            Vector2 dPos = new Vector2(drawPosition.X, drawPosition.Y);
            // Only the visibility test uses screen coordinates; drawPosition itself stays in map
            // coordinates on map layers and is what doDraw uses.
            if (Manager2D.DrawManager.checkLayerType(Layer, DrawManager.LayerCategory.Map))
            { 
                dPos = Manager2D.ScreenManager.mapCoordToScreen(drawPosition);
            }
            // Visibility is tested with the parent body's width and height, not the texture or
            // source size, placed at the converted draw position.
            isOnScreen = Manager2D.ScreenManager.isScreenBodyOnScreen(dPos, new Vector2(Parent.BodilyPart.Body.Width, Parent.BodilyPart.Body.Height), false);
        }

        ////////////////
        // METHODS
        ////////////////

        public virtual Visual clone()
        {
            // Virtual, so a derived type can return a copy of its own kind; this version always
            // builds a plain Visual through the copy constructor.
            return new Visual(this);
        }

        /// <summary>
        /// Detemines if the visual is facing left or not.
        /// </summary>
        /// <param name="leftByDefault">Determines if visual's default image is supposed to be left or right.</param>
        /// <returns>If visual is facing left or not.</returns>
        public bool isFacingLeft(bool leftByDefault) { return (leftByDefault && UsedSpriteEffect == SpriteEffects.None) || (!leftByDefault && UsedSpriteEffect == SpriteEffects.FlipHorizontally); }
        /// <summary>
        /// Face left or right.
        /// </summary>
        /// <param name="leftByDefault">Determines if visual's default image is supposed to be left or right.</param>
        /// <param name="left">Determines if visual will face left or right.</param>
        public void faceLeft(bool leftByDefault, bool left)
        {
            // The image stays unflipped exactly when left matches leftByDefault; otherwise it is
            // mirrored. Either branch overwrites any vertical flip that was set.
            if ((leftByDefault && left) || (!leftByDefault && !left))
            {
                UsedSpriteEffect = SpriteEffects.None;
            }
            else
            {
                UsedSpriteEffect = SpriteEffects.FlipHorizontally;
            }
        }
        /// <summary>
        /// Flips the SpriteEffects if used.
        /// </summary>
        public void flipUsedSpriteEffectsHorizontally()
        {
            // Any value other than FlipHorizontally, FlipVertically included, becomes
            // FlipHorizontally, so a vertical flip is replaced rather than combined.
            if (UsedSpriteEffect == SpriteEffects.FlipHorizontally) { UsedSpriteEffect = SpriteEffects.None; }
            else { UsedSpriteEffect = SpriteEffects.FlipHorizontally; }
        }

        ////////////////
        // GETTER, SETTER
        ////////////////

        /// <summary>
        /// Texture's id.
        /// </summary>
        public int TextureId
        {
            get { return basicProperties.TextureId; }
            set { basicProperties.TextureId = value; }
        }
        /// <summary>
        /// Font's id.
        /// </summary>
        public int FontId
        {
            get { return basicProperties.FontId; }
            set { basicProperties.FontId = value; }
        }
        /// <summary>
        /// Text, used in combination with a font.
        /// </summary>
        public string Text
        {
            get { return basicProperties.Text; }
            set { basicProperties.Text = value; }
        }
        /// <summary>
        /// Determines the source rectangle of the texture.
        /// </summary>
        public Rectangle? Source
        {
            get { return basicProperties.Source; }
            set { basicProperties.Source = value; }
        }
        /// <summary>
        /// Used to draw cut foregrounds of a texture. (optional)
        /// </summary>
        public Point SourceOffset
        {
            get { return basicProperties.SourceOffset; }
            set { basicProperties.SourceOffset = value; }
        }
        /// <summary>
        /// Determines layer to draw this visual on.
        /// </summary>
        public int Layer
        {
            // Stored as an int; checkForDrawing passes it to DrawManager.checkLayerType to decide
            // whether map-to-screen conversion applies.
            get { return basicProperties.Layer; }
            set { basicProperties.Layer = value; }
        }
        /// <summary>
        /// Determines the center of the visual if drawn on the bodys location. (and acts as aanchor for rotation)
        /// </summary>
        public Vector2 Origin
        {
            get { return positionProperties.Origin; }
            set { positionProperties.Origin = value; }
        }
        /// <summary>
        /// Determines the offset from the body's position. "Origin" is a second offset, also to the body position, and is combined with this offsset.
        /// </summary>
        public Vector2 Offset
        {
            // The getter returns Origin plus the stored offset, while the setter stores the raw
            // value. Reading Offset after setting it therefore differs whenever Origin is
            // non-zero: setting (10,0) with origin (16,16) reads back (26,16).
            get { return Origin + positionProperties.Offset; }
            set { positionProperties.Offset = value; }
        }
        /// <summary>
        /// Determines the rotation (can be changed).
        /// </summary>
        public float Rotation
        {
            get { return effectProperties.Rotation; }
            set { effectProperties.Rotation = value; }
        }
        /// <summary>
        /// Determines the scale (can be changed).
        /// </summary>
        public Vector2 Scale
        {
            get { return effectProperties.Scale; }
            set { effectProperties.Scale = value; }
        }
        /// <summary>
        /// Determines the color (inlcuding transparency).
        /// </summary>
        public Microsoft.Xna.Framework.Color TextureColor
        {
            get { return effectProperties.TextureColor; }
            set { effectProperties.TextureColor = value; }
        }
        /// <summary>
        /// Enum to flip drawn texture horizontally or vertically.
        /// </summary>
        public SpriteEffects UsedSpriteEffect
        {
            get { return effectProperties.UsedSpriteEffect; }
            set { effectProperties.UsedSpriteEffect = value; }
        }
        /// <summary>
        /// Array for additional effects (can be added dynamically with this.initializeVisualEffects(visualEffect[] effects)).
        /// </summary>
        public VisualEffect[] VisualEffects
        {
            // Setting this only swaps the array; unlike initializeVisualEffects, it does not call
            // initialize on the new effects or refresh the silhouette.
            get { return effectProperties.VisualEffects; }
            set { effectProperties.VisualEffects = value; }
        }

        ////////////////
        // INNER CLASSES
        ////////////////

        /// <summary>
        /// Contains fundamental visual data.
        /// </summary>
        public class BasicProperties
        {
            /// <summary>
            /// int.MinValue marks "no texture"; Visual.init and doDraw both test for it.
            /// </summary>
            public int TextureId = int.MinValue;
            /// <summary>
            /// -1 marks "no font"; Visual.init only loads ids of zero or above.
            /// </summary>
            public int FontId = -1;
            /// <summary>
            /// Determines the source rectangle of the texture.
            /// </summary>
            public Rectangle? Source;
            /// <summary>
            /// Used to draw cut foregrounds of a texture. (optional)
            /// </summary>
            public Point SourceOffset;
            public string Text;
            public int Layer;

            /// <summary>
            /// Used only by clone, which fills every field itself.
            /// </summary>
            private BasicProperties() { }
            public BasicProperties(object layer)
            {
                init(null, null, null, null, layer);
            }
            public BasicProperties(object fontId, string text, object layer)
            {
                init(null, null, fontId, text, layer);
            }
            public BasicProperties(object textureId, object layer)
            {
                init(textureId, null, null, null, layer);
            }
            public BasicProperties(object textureId, Rectangle? source, object layer)
            {
                init(textureId, source, null, null, layer);
            }
            public BasicProperties(object textureId, Rectangle? source, object fontId, string text, object layer)
            {
                init(textureId, source, fontId, text, layer);
            }

            private void init(object textureId, Rectangle? source, object fontId, string text, object layer)
            {
                // Ids arrive boxed as object so that null can mean "not set"; a non-null value
                // must unbox to int or this throws.
                if (textureId != null) TextureId = (int)textureId;
                else TextureId = int.MinValue;

                Source = source;

                if (fontId != null) FontId = (int)fontId;
                else FontId = -1;

                // Text is never left null here, so drawText gets an empty string for visuals built
                // without text.
                if (text != null) Text = text;
                else Text = "";

                // Layer has no null default; a null layer throws when unboxed.
                Layer = (int)layer;
            }

            public BasicProperties clone()
            {
                BasicProperties p = new BasicProperties();
                p.TextureId = this.TextureId;
                p.Text = this.Text;
                // A null Source stays null in the copy.
                if (this.Source.HasValue) p.Source = new Rectangle(this.Source.Value.X, this.Source.Value.Y, this.Source.Value.Width, this.Source.Value.Height);
                p.FontId = this.FontId;
                p.Layer = this.Layer;
                p.SourceOffset = this.SourceOffset;
                return p;
            }
        }
        /// <summary>
        /// Contrains position modifiations of a visual.
        /// </summary>
        public class PositionProperties
        {
            /// <summary>
            /// Determines the offset from the body's position. "Origin" is a second offset, also to the body position, and is combined with this offsset.
            /// </summary>
            public Vector2 Offset;
            /// <summary>
            /// Determines the center of the visual if drawn on the bodys location. (and acts as aanchor for rotation)
            /// </summary>
            public Vector2 Origin;

            public PositionProperties()
            {
                Offset = Vector2.Zero;
                Origin = Vector2.Zero;
            }
            public PositionProperties(Vector2 offset, Vector2 origin)
            {
                setDefaultValues();

                Offset = offset;
                Origin = origin;
            }

            private void setDefaultValues()
            {
                Offset = Vector2.Zero;
                Origin = Vector2.Zero;
            }

            public PositionProperties clone()
            {
                // Builds a new instance from the current values, so later changes to either copy
                // do not affect the other.
                return new PositionProperties(new Vector2(this.Offset.X, this.Offset.Y), new Vector2(this.Origin.X, this.Origin.Y));
            }
        }
        /// <summary>
        /// Contains visual effect properties.
        /// </summary>
        public class EffectProperties
        {
            /// <summary>
            /// Determines the color (inlcuding transparency).
            /// </summary>
            public Color TextureColor;
            /// <summary>
            /// Determines the rotation (can be changed).
            /// </summary>
            public float Rotation;
            /// <summary>
            /// Determines the scale (can be changed).
            /// </summary>
            public Vector2 Scale;
            /// <summary>
            /// Enum to flip drawn texture horizontally or vertically.
            /// </summary>
            public SpriteEffects UsedSpriteEffect;
            /// <summary>
            /// Array for additional effects (can be added dynamically with this.initializeVisualEffects(visualEffect[] effects)).
            /// </summary>
            public VisualEffect[] VisualEffects;

            /// <summary>
            /// VisualEffects is left null by the defaults; update, draw and initializeEffects all
            /// skip a null array.
            /// </summary>
            public EffectProperties()
            {
                setDefaultValues();
            }
            public EffectProperties(Color textureColor)
            {
                setDefaultValues();

                TextureColor = textureColor;
            }
            public EffectProperties(Color textureColor, VisualEffect[] visualEffects)
            {
                setDefaultValues();

                TextureColor = textureColor;
                VisualEffects = visualEffects;
            }
            public EffectProperties(float rotation)
            {
                setDefaultValues();

                Rotation = rotation;
            }
            public EffectProperties(Vector2 scale)
            {
                setDefaultValues();

                Scale = scale;
            }
            public EffectProperties(SpriteEffects usedSpriteEffects)
            {
                setDefaultValues();

                UsedSpriteEffect = usedSpriteEffects;
            }
            public EffectProperties(VisualEffect[] visualEffects)
            {
                setDefaultValues();

                VisualEffects = visualEffects;
            }

            public EffectProperties(Color textureColor, float rotation, Vector2 scale, SpriteEffects usedSpriteEffects)
            {
                setDefaultValues();

                TextureColor = textureColor;
                Rotation = rotation;
                Scale = scale;
                UsedSpriteEffect = usedSpriteEffects;
            }
            public EffectProperties(Color textureColor, float rotation, Vector2 scale, SpriteEffects usedSpriteEffects, VisualEffect[] visualEffects)
            {
                setDefaultValues();

                TextureColor = textureColor;
                Rotation = rotation;
                Scale = scale;
                UsedSpriteEffect = usedSpriteEffects;
                VisualEffects = visualEffects;
            }

            private void setDefaultValues()
            {
                // The defaults are a white tint, no rotation, unit scale and no flip, so a visual
                // that sets only some effect values draws unchanged in the others.
                TextureColor = Color.White;
                Rotation = 0.0f;
                Scale = Vector2.One;
                UsedSpriteEffect = SpriteEffects.None;
            }
            
            public void initializeEffects(Visual holder)
            {
                if (VisualEffects != null)
                {
                    // Called from Visual.init with the holding visual, so each effect is bound to
                    // the visual that later updates and draws it.
                    foreach (VisualEffect vEffect in VisualEffects) { vEffect.initialize(holder); }
                }
            }

            public EffectProperties clone()
            {
                VisualEffect[] efxs = null;
                if (this.VisualEffects != null)
                {
                    efxs = new VisualEffect[this.VisualEffects.Length];
                    for (int i = 0; i < efxs.Length; i++)
                    {
                        // Each effect is cloned through its own clone, so the new array holds new
                        // effect objects rather than shared ones.
                        efxs[i] = this.VisualEffects[i].clone();
                    }
                }

                // The copy goes through the full constructor, so every field, the cloned effect
                // array included, is set explicitly instead of relying on defaults.
                return new EffectProperties(new Color(this.TextureColor.R, this.TextureColor.G, this.TextureColor.B, this.TextureColor.A), this.Rotation, new Vector2(this.Scale.X, this.Scale.Y), this.UsedSpriteEffect, efxs);
            }
        }
    }
}
