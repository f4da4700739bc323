/*
 * Queues draw requests into per-layer lists during a frame, then replays them in drawAll through
 * one shared SpriteBatch, by default into an off-screen render target that spriteBatchEnd copies
 * to the back buffer with the active shader. The draw, drawText, drawDelegate and
 * spriteBatchOperation overloads convert positions from map to screen coordinates when they queue,
 * unless the layer is an Interface layer, and they drop requests for layers flagged in
 * BlockLayerDrawing. drawAll walks the layers in index order and ends and restarts the batch
 * around unbatched delegates and blend-state changes. It then clears every list, so requests last
 * one frame. initializeSpriteBatch and initialize must run before drawing, and the layers and
 * drawTasks must be set up.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using LORDELOR;
using LORDELOR.common;
using LORDELOR.managers.draw;
using LORDELOR.managers.draw.particle;
using System.IO;

////////////////////////////////////////////////////////////////////////////////
namespace LORDELOR.managers {

	public class DrawManager {
		/// <summary>
		/// Callback held by a DrawExtern request and invoked while drawAll replays that request's
		/// layer.
		/// </summary>
		public delegate void DrawDelegate();

		/// <summary>
		/// Map layers go through ScreenManager.mapCoordToScreen in convert; Interface layers keep
		/// the caller's coordinates.
		/// </summary>
		public enum LayerCategory { Map, Interface }

		/// <summary>
		/// Indexed by layer number; entries not set by initializeLayers keep the enum default, Map.
		/// </summary>
		protected LayerCategory[] layerCategories;

		private int debugLayer;
		private int offScreenLayer;
		public int DebugLayer { get { return debugLayer; } }
		public int OffScreenLayer { get { return offScreenLayer; } }

		public int LayerCount;
		/// <summary>
		/// One list per layer, replayed in array order; with Deferred sorting, later layers and
		/// later requests in a list are drawn on top.
		/// </summary>
		protected List<Drawable>[] drawTasks;

		/// <summary>
		/// When a layer's flag is true, the queueing methods return at once, so its requests are
		/// discarded rather than postponed.
		/// </summary>
		public bool[] BlockLayerDrawing;

		public Color BackgroundColor { get { return Resolution.BackgroundColor; } set { Resolution.BackgroundColor = value; } }

		protected static SpriteBatch spriteBatch;
		protected SpriteSortMode spriteSortMode;
		protected BlendState blendState;
		/// <summary>
		/// True between an early End of the batch and the Begin that restarts it, so a run of
		/// ExternNoBatch requests causes only one restart.
		/// </summary>
		private bool waitingForSpriteBatchRestart;
		private RenderTarget2D renderTarget;//the game is drawed in here
		protected bool useRenderTarget;
		/// <summary>
		/// Assigned the render target itself in spriteBatchEnd; RenderTarget2D derives from
		/// Texture2D, so this is a reference and not a copy.
		/// </summary>
		protected Texture2D renderTexture;//the render target will be converted into the teture if ativated

		// Reference Managers
		public TextureHandler Textures;
		public FontManager Fonts;
		public ParticleHandler Particles;
		public ShaderSet Shaders;

		public bool IsUsingChineseLanguageFix { get; set; }

		// Screenshot
		public bool ScreenshotThisTurn;
		/// <summary>
		/// Decremented once for each frame that takes a screenshot; capture stops when it drops to
		/// zero or below.
		/// </summary>
		public int ScreenshotCount;// if this is larger than 0 the n screenshots will be made

		// language code key, resource file suffix value. 
		// Most languages don't need specific fonts because they use ISO-latin characters, but CN,JP,KO and perhaps AR and RU need it (correct me if needed)
		public Dictionary<string, string> LanguageCodeToFileSuffix;

		////////////////////////////////////////////////////////////////////////////////

		protected DrawManager() {
		}

		/// <summary>
		/// reset runs last because it builds the render target from ScreenManager.WindowSize and
		/// the graphics device, so both must exist before initialize is called.
		/// </summary>
		public virtual void initialize(Game2D gameRef) {
			LanguageCodeToFileSuffix = new Dictionary<string, string>();

			ScreenshotThisTurn = false;
			BackgroundColor = Color.Black;

			//initialize the game screen render class
			useRenderTarget = true;

			// Deferred keeps submission order, which the layer ordering in drawAll depends on.
			spriteSortMode = SpriteSortMode.Deferred;
			// Frame-wide default; BatchOperation requests replace it only until the end of
			// drawAll.
			blendState = BlendState.NonPremultiplied;

			waitingForSpriteBatchRestart = false;

			IsUsingChineseLanguageFix = false;

			// load basic shader effect placing this class. 
			initializeShader();
			reset();
		}

		#region Layers
		/// <summary>
		/// Every index in interfaceLayers must be below totalLayerCount, or the assignment throws
		/// IndexOutOfRangeException. drawTasks is not created here.
		/// </summary>
		protected void initializeLayers(int[] interfaceLayers, int totalLayerCount, int debugLayer, int offScreenLayer) {
			this.debugLayer = debugLayer;
			this.offScreenLayer = offScreenLayer;
			layerCategories = new LayerCategory[totalLayerCount];

			for (int i = 0; i < interfaceLayers.Length; i++) {
				layerCategories[interfaceLayers[i]] = LayerCategory.Interface;
			}
			BlockLayerDrawing = new bool[totalLayerCount];

			LayerCount = totalLayerCount;
		}
		#endregion

		/// <summary>
		/// Static and shared by all instances; Game2D.graphics must already hold a device.
		/// </summary>
		public static void initializeSpriteBatch() {
			spriteBatch = new SpriteBatch(Game2D.graphics.GraphicsDevice);
		}

		private void initializeShader() {
			doInitializeShader();
		}

		#region unwanted to virtual method
		/// <summary>
		/// Subclass hook called from initialize before reset creates the render target.
		/// </summary>
		protected virtual void doInitializeShader() {
		}
		#endregion

		public virtual void onExit(GameTime gameTime) {
		}

		public virtual void update(GameTime gameTime) {

			if (Shaders != null) {
				Shaders.update(gameTime);
			}

			if (Particles != null) {
				Particles.update(gameTime);
			}
		}

		/// <summary>
		/// Particles draw first, so any requests they queue land in this frame's lists before
		/// drawAll replays them.
		/// </summary>
		public virtual void draw(GameTime gameTime) {

			if (Particles != null) {
				Particles.draw(gameTime);
			}

			drawAll();
		}

		#region draw
		protected virtual void drawAll() {
			waitingForSpriteBatchRestart = false;
			BlendState frameBlendState = blendState;
			// Clears whatever target is bound at this point; the render target is bound and
			// cleared to BackgroundColor in spriteBatchStart just after.
			Game2D.graphics.GraphicsDevice.Clear(Color.Black);

			//Start the sprite batch
			spriteBatchStart(spriteBatch, true, true, true);

			//for every layer for every command draw
			foreach (List<Drawable> layerTasks in drawTasks) {

				foreach (Drawable drawable in layerTasks) {

					// The restart is delayed until a request that needs the batch arrives. It
					// passes false for every flag, so the target stays bound and what is already
					// drawn is not cleared.
					if (waitingForSpriteBatchRestart) {
						if (drawable.DrawType != Drawable.Type.ExternNoBatch) {
							spriteBatchStart(spriteBatch, false, false, false);
							waitingForSpriteBatchRestart = false;
						}
					}

					if (drawable.DrawType == Drawable.Type.String) {
						DrawStringParams drawing = (DrawStringParams)drawable;

						Vector2 position;
						Vector2 origin;
						// With no rotation and unit scale, the origin is folded into the position
						// and snapped once. For example, Position (10.5, 5) and Origin (4, 2) give
						// (6.5, 3), which UtilMath.round snaps, and then the origin is zero.
						if (drawing.Rotation == 0 && drawing.Scale == Vector2.One) {
							position = UtilMath.round(drawing.Position - drawing.Origin);
							origin = Vector2.Zero;
						} else {
							position = UtilMath.round(drawing.Position);
							origin = UtilMath.round(drawing.Origin);
						}

						spriteBatch.DrawString(
							drawing.Font,
							drawing.Text,
							position,
							drawing.Color,
							drawing.Rotation,
							origin,
							drawing.Scale,
							drawing.SpriteEffects,
							1f);

					} else if (drawable.DrawType == Drawable.Type.Texture) {
						DrawTextureParams drawing = (DrawTextureParams)drawable;

						Vector2 position;
						Vector2 origin;
						if (drawing.Rotation == 0 && drawing.Scale == Vector2.One) {
							position = UtilMath.round(drawing.Position - drawing.Origin);
							origin = Vector2.Zero;
						} else {
							position = UtilMath.round(drawing.Position);
							origin = UtilMath.round(drawing.Origin);
						}

						// The rectangle overload has no scale parameter; Destination sets both the
						// placement and the size.
						if (!drawing.Destination.HasValue) {
							spriteBatch.Draw(
								drawing.Texture,
								position,
								drawing.Source,
								drawing.Color,
								drawing.Rotation,
								origin,
								drawing.Scale,
								drawing.SpriteEffects,
								1f);
						} else {
							spriteBatch.Draw(
								drawing.Texture,
								drawing.Destination.Value,
								drawing.Source,
								drawing.Color,
								drawing.Rotation,
								origin,
								drawing.SpriteEffects,
								1f);
						}

					} else if (drawable.DrawType == Drawable.Type.Extern) {
						((DrawExtern)drawable).DrawDelegateMethod();

					} else if (drawable.DrawType == Drawable.Type.ExternNoBatch) {
						// Ends the batch only if it is still open, calls the delegate with no
						// batch active, and leaves the restart to the next batched request or to
						// the end of the frame.
						DrawExtern drawing = (DrawExtern)drawable;

						// Restart the batch
						if (!waitingForSpriteBatchRestart) {
							this.spriteBatchEnd(spriteBatch, false);
						}

						// Call Draw
						drawing.DrawDelegateMethod();

						// Mark the batch to be restarted
						waitingForSpriteBatchRestart = true;

					} else if (drawable.DrawType == Drawable.Type.BatchOperation) {
						// Restart the batch with the queued blend state
						if (!waitingForSpriteBatchRestart) {
							// The new blend state takes effect only when the batch restarts. It
							// stays for the rest of this layer and for all later layers until
							// another BatchOperation.
							this.spriteBatchEnd(spriteBatch, false);
						}
						blendState = ((DrawBatchOperation)drawable).BlendState;
						waitingForSpriteBatchRestart = true;
					}
				}
			}
			// the queued blend states last for this frame only
			blendState = frameBlendState;
			// Restart the batch
			if (waitingForSpriteBatchRestart) {
				this.spriteBatchStart(spriteBatch, false, false, false);
			}

			//end the spritebatch process
			spriteBatchEnd(spriteBatch, true);

			//Clear the tasks
			foreach (List<Drawable> layerTasks in drawTasks) {
				// Lists are emptied after rendering, so callers must queue their requests again
				// every frame.
				layerTasks.Clear();
			}
		}

		/// <summary>
		/// Queued like a draw request, so its position among the other requests decides which draws
		/// use the new blend state.
		/// </summary>
		public void spriteBatchOperation(BlendState blendState, int layer) {
			if (BlockLayerDrawing[layer]) return;

			drawTasks[layer].Add(new DrawBatchOperation(blendState));
		}

		#region Draw Textures
		/// <summary>
		/// The origin is half the source size, so position marks the sprite's centre; a 32x16
		/// source gives origin (16, 8). With a null source, the origin is zero and the sprite is
		/// not centred.
		/// </summary>
		public void drawCentered(
			object textureId,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 scale,
			int layer) {

			this.draw(
				Textures.get((int)textureId),
				position,
				source,
				color,
				rotation,
				source == null ? Vector2.Zero : new Vector2(source.Value.Width / 2f, source.Value.Height / 2f),
				scale,
				SpriteEffects.None,
				layer);
		}

		public void drawCentered(
			object textureId,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 scale,
			SpriteEffects spriteEffects,
			int layer) {

			this.draw(
				Textures.get((int)textureId),
				position,
				source,
				color,
				rotation,
				source == null ? Vector2.Zero : new Vector2(source.Value.Width / 2f, source.Value.Height / 2f),
				scale,
				spriteEffects,
				layer);
		}

		//Texture
		public void draw(
			object textureId,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			int layer) {

			// The object overloads unbox textureId with (int); a boxed value that is not
			// int-compatible throws InvalidCastException.
			this.draw(
				Textures.get((int)textureId),
				position,
				source,
				color,
				rotation,
				origin,
				scale,
				SpriteEffects.None,
				layer);
		}

		public void draw(
			int textureId,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			int layer) {

			this.draw(
				Textures.get(textureId),
				position,
				source,
				color,
				rotation,
				origin,
				scale,
				SpriteEffects.None,
				layer);
		}

		public void draw(
			Texture2D texture,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			int layer) {

			this.draw(texture, position, source, color, rotation, origin, scale, SpriteEffects.None, layer);
		}

		public void draw(
			object textureId,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			SpriteEffects spriteEffects,
			int layer) {

			this.draw(
				Textures.get((int)textureId),
				position,
				source,
				color,
				rotation,
				origin,
				scale,
				spriteEffects,
				layer);
		}

		public void draw(
			int textureId,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			SpriteEffects spriteEffects,
			int layer) {
			this.draw(
				Textures.get(textureId),
				position,
				source,
				color,
				rotation,
				origin,
				scale,
				spriteEffects,
				layer);
		}

		/// <summary>
		/// All texture overloads end here. The position is converted for the layer when the request
		/// is queued, not when it is drawn, and Destination is left null.
		/// </summary>
		public void draw(
			Texture2D texture,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			SpriteEffects spriteEffects,
			int layer) {

			if (BlockLayerDrawing[layer]) return;

			drawTasks[layer].Add(new DrawTextureParams(
				texture,
				convert(position, layer),
				null,
				source,
				color,
				rotation,
				origin,
				scale,
				spriteEffects));
		}
		#endregion

		#region Silhouettes
		public void drawSilhouette(
			object textureId,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			int layer) {

			this.draw(
				Textures.getSilhouette((int)textureId),
				position,
				source,
				color,
				rotation,
				origin,
				scale,
				SpriteEffects.None,
				layer);
		}

		public void drawSilhouette(
			int textureId,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,

			int layer) {

			this.draw(
				Textures.getSilhouette(textureId),
				position,
				source,
				color,
				rotation,
				origin,
				scale,
				SpriteEffects.None,
				layer);
		}

		public void drawSilhouette(
			object textureId,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			SpriteEffects spriteEffects,
			int layer) {

			this.draw(
				Textures.getSilhouette((int)textureId),
				position,
				source,
				color,
				rotation,
				origin,
				scale,
				spriteEffects,
				layer);
		}

		public void drawSilhouette(
			int textureId,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			SpriteEffects spriteEffects,
			int layer) {
			this.draw(
				Textures.getSilhouette(textureId),
				position,
				source,
				color,
				rotation,
				origin,
				scale,
				spriteEffects,
				layer);
		}

		/// <summary>
		/// Queues four silhouette copies offset diagonally by size; size 2 gives offsets (±2, ±2).
		/// It checks this instance's BlockLayerDrawing but queues through Manager2D.DrawManager.
		/// The sprite itself must be queued afterwards to appear on top.
		/// </summary>
		public void drawBorder4(
			float size,
			int textureId,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			SpriteEffects spriteEffects,
			int layer) {

			if (BlockLayerDrawing[layer]) return;

			Vector2[] directions = {
				new Vector2(-1,-1),
				new Vector2(-1, 1),
				new Vector2( 1,-1),
				new Vector2( 1, 1)
			};

			for (int i = 0; i < directions.Length; i++) {
				Manager2D.DrawManager.draw(
					Manager2D.DrawManager.Textures.getSilhouette(textureId),
					position + (new Vector2(size)) * directions[i],
					source,
					color,
					rotation,
					origin,
					scale,
					spriteEffects,
					layer);
			}
		}

		/// <summary>
		/// Eight neighbour offsets; the centre copy is left out, so only the outline is queued.
		/// </summary>
		public void drawBorder9(
			float size,
			int textureId,
			Vector2 position,
			Rectangle? source,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			SpriteEffects spriteEffects,
			int layer) {

			if (BlockLayerDrawing[layer]) return;

			Vector2[] directions = {
				new Vector2(-1,-1),
				new Vector2( 0,-1),
				new Vector2( 1,-1),

				new Vector2(-1, 0),
				new Vector2( 1, 0),

				new Vector2(-1, 1),
				new Vector2( 0, 1),
				new Vector2( 1, 1)
			};

			for (int i = 0; i < directions.Length; i++) {
				Manager2D.DrawManager.draw(
					Manager2D.DrawManager.Textures.getSilhouette(textureId),
					position + (new Vector2(size)) * directions[i],
					source,
					color,
					rotation,
					origin,
					scale,
					spriteEffects,
					layer);
			}
		}
		#endregion

		#region Draw Text
		public void drawText(object fontId, string text, Vector2 position, Color color, int layer) {

			drawText(Fonts.get((int)fontId), text, position, color, layer);
		}

		public void drawText(int fontId, string text, Vector2 position, Color color, int layer) {

			drawText(Fonts.get(fontId), text, position, color, layer);
		}

		/// <summary>
		/// Rounded at queue time, with no rotation, zero origin and unit scale.
		/// </summary>
		public void drawText(SpriteFont font, string text, Vector2 position, Color color, int layer) {
			if (BlockLayerDrawing[layer]) return;

			position = UtilMath.round(convert(position, layer));

			drawTasks[layer].Add(new DrawStringParams(
				font,
				text,
				position,
				color,
				0,
				Vector2.Zero,
				Vector2.One,
				SpriteEffects.None)
				);
		}

		public void drawText(
			object fontId,
			string text,
			Vector2 position,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			SpriteEffects spriteEffects,
			int layer) {

			drawText(Fonts.get((int)fontId), text, position, color, rotation, origin, scale, spriteEffects, layer);
		}

		public void drawText(
			int fontId,
			string text,
			Vector2 position,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			SpriteEffects spriteEffects,
			int layer) {

			drawText(Fonts.get(fontId), text, position, color, rotation, origin, scale, spriteEffects, layer);
		}

		public void drawText(
			SpriteFont font,
			string text,
			Vector2 position,
			Color color,
			float rotation,
			Vector2 origin,
			Vector2 scale,
			SpriteEffects spriteEffects,
			int layer) {
			// Both the converted position and the origin are rounded here, so drawAll works on
			// values that are already snapped.
			if (BlockLayerDrawing[layer]) return;

			position = UtilMath.round(convert(position, layer));
			origin = UtilMath.round(origin);
			drawTasks[layer].Add(new DrawStringParams(
				font,
				text,
				position,
				color,
				rotation,
				origin,
				scale,
				spriteEffects)
				);
		}
		#endregion

		#region Draw Text Centered
		public void drawTextCentered(object fontId, string text, Vector2 position, Color color,
			float rotation, Vector2 scale, SpriteEffects spriteEffects,
			int layer, int borderSize = 0, Color borderColor = new Color()) {

			drawTextCentered(Fonts.get((int)fontId), text, position, color, rotation, scale, spriteEffects,
				layer, borderSize, borderColor);
		}

		public void drawTextCentered(int fontId, string text, Vector2 position, Color color,
			float rotation, Vector2 scale, SpriteEffects spriteEffects, int layer) {

			drawTextCentered(Fonts.get(fontId), text, position, color, rotation, scale, spriteEffects, layer, 0, new Color());
		}

		/// <summary>
		/// The border loop includes x = y = 0, so nine copies are queued even with borderSize 0.
		/// The default borderColor is all zeros, alpha 0 included. Centring relies on the origin
		/// TextFontDescriptor supplies.
		/// </summary>
		public void drawTextCentered(SpriteFont font, string text, Vector2 position, Color color,
			float rotation, Vector2 scale, SpriteEffects spriteEffects,
			int layer, int borderSize = 0, Color borderColor = new Color()) {

			// draw border if needed
			for (int x = -1; x <= 1; x++) {
				for (int y = -1; y <= 1; y++) {
					drawTextDescriptor(
						new TextFontDescriptor(font, text),
						position + new Vector2(x * borderSize, y * borderSize),
						borderColor,
						rotation,
						scale,
						layer);
				}
			}

			// draw centered text
			drawTextDescriptor(
				new TextFontDescriptor(font, text),
				position,
				color,
				rotation,
				scale,
				layer);
		}
		#endregion

		#region Text Descriptors
		public void drawTextDescriptor(TextFontDescriptor descriptor, Vector2 position, Color color, float rotation, int layer) {
			drawTextDescriptor(descriptor, position, color, rotation, Vector2.One, layer);
		}

		/// <summary>
		/// The origin comes from the descriptor rather than from the caller, and is rounded like
		/// the position.
		/// </summary>
		public void drawTextDescriptor(TextFontDescriptor descriptor, Vector2 position, Color color, float rotation, Vector2 scale, int layer) {
			if (BlockLayerDrawing[layer]) return;

			position = UtilMath.round(convert(position, layer));
			Vector2 origin = UtilMath.round(descriptor.Origin);
			drawTasks[layer].Add(new DrawStringParams(
				descriptor.Font,
				descriptor.Text,
				position,
				color,
				rotation,
				origin,
				scale,
				SpriteEffects.None));
		}
		#endregion

		#region Draw Extern
		/// <summary>
		/// withinSpriteBatch is handed to DrawExtern. drawAll runs Extern requests inside the open
		/// batch and ends the batch around ExternNoBatch requests.
		/// </summary>
		public void drawDelegate(DrawDelegate drawDelegate, bool withinSpriteBatch, int layer) {
			if (BlockLayerDrawing[layer]) return;

			drawTasks[layer].Add(new DrawExtern(drawDelegate, withinSpriteBatch));
		}
		#endregion
		#endregion

		#region Sprite Batch

		/// <summary>
		/// beginning signals Resolution.BeginDraw, resetRenderTarget binds the off-screen target,
		/// and clear fills it. drawAll sets all three only for the first start of a frame.
		/// </summary>
		protected virtual void spriteBatchStart(SpriteBatch spriteBatch, bool beginning, bool resetRenderTarget, bool clear) {
			//sets the screen signals
			if (beginning) Resolution.BeginDraw();
			//start the sprite batch
			if (useRenderTarget) {
				// Always call first
				if (resetRenderTarget)
					Game2D.graphics.GraphicsDevice.SetRenderTarget(renderTarget);

				// The shader is not applied here on the render-target path; spriteBatchEnd applies
				// it when it copies the target to the screen.
				spriteBatch.Begin(
					spriteSortMode,
					blendState,
					SamplerState.PointClamp,
					DepthStencilState.None,
					RasterizerState.CullNone,
					null,
					Resolution.getTransformationMatrix());

				if (clear)
					Game2D.graphics.GraphicsDevice.Clear(BackgroundColor);

			} else {
				spriteBatch.Begin(
					spriteSortMode,
					blendState,
					SamplerState.PointClamp,
					DepthStencilState.Default,
					RasterizerState.CullNone,
					(Shaders != null) ? Shaders.ActiveShaderEffect : null,
					Resolution.getTransformationMatrix());

				// Without a render target, the back buffer is cleared on every start, restarts
				// included.
				Game2D.graphics.GraphicsDevice.Clear(BackgroundColor);
			}
		}

		/// <summary>
		/// Only renderScene with a render target performs the final copy and screenshot work;
		/// otherwise only End is called.
		/// </summary>
		protected virtual void spriteBatchEnd(SpriteBatch spriteBatch, bool renderScene) {
			//end the spritebatch process
			spriteBatch.End();
			if (renderScene && useRenderTarget) {

				//saves screenManager class
				ScreenManager screenManager = Manager2D.ScreenManager;
				//chenge the rendering target
				Game2D.graphics.GraphicsDevice.SetRenderTarget(null);
				Game2D.graphics.GraphicsDevice.Clear(Color.Black);

				//set the render scene as a 2d texture
				renderTexture = renderTarget;

				// Screenshot was activated
				bool wasMouseVisible = Game2D.Instance.IsMouseVisible;
				RenderTarget2D screenshotRenderTarget = null;
				if (ScreenshotThisTurn) {
					Game2D.Instance.IsMouseVisible = false;
					// Sized to RealScreenSize, so the copied frame is captured in the screenshot
					// target instead of going to the back buffer.
					screenshotRenderTarget = new RenderTarget2D(Game2D.graphics.GraphicsDevice,
						screenManager.RealScreenSize.X,
						screenManager.RealScreenSize.Y);
					Game2D.graphics.GraphicsDevice.SetRenderTarget(screenshotRenderTarget);
				}

				//start the spritebatch process
				spriteBatch.Begin(
					spriteSortMode,
					blendState,
					null,
					null,
					null,
					(Shaders != null) ? Shaders.ActiveShaderEffect : null);

				//start drawing the full buffer result
				spriteBatch.Draw(
					renderTexture,
					(Manager2D.ScreenManager.UseRenderOffset) ?
					Manager2D.ScreenManager.RenderOffset : Vector2.Zero,
					Color.White);

				spriteBatch.End();

				// After saving, the captured image is drawn to the back buffer so the frame still
				// appears on screen. renderScreenshot has already unbound the screenshot target.
				if (ScreenshotThisTurn) {
					Texture2D screenshotTexture = screenshotRenderTarget;
					renderScreenshot(screenshotTexture);
					spriteBatch.Begin(spriteSortMode, blendState);
					spriteBatch.Draw(screenshotTexture, Vector2.Zero, Color.White);
					spriteBatch.End();

					Game2D.Instance.IsMouseVisible = wasMouseVisible;
					ScreenshotCount--;
				}
				// makeScreenshot(3) saves on three frames in a row with suffixes _3, _2 and _1;
				// the count then reaches 0 and capture stops.
				if (ScreenshotCount <= 0) {
					ScreenshotThisTurn = false;
				}
			}
		}
		#endregion

		#region Screenshot
		/// <summary>
		/// Does nothing if the folder is missing. The file name is the rounded number of seconds
		/// since Util.TimestampStart, plus the remaining count when it is above zero.
		/// </summary>
		private void renderScreenshot(Texture2D tex) {
			string screenshotsPath = Manager2D.Opts.getOrCreateUserDataPath("screenshots");

			if (Directory.Exists(screenshotsPath)) {

				Point size = Manager2D.ScreenManager.RealScreenSize;
				TimeSpan diff = DateTime.Now - Util.TimestampStart;
				string filename = "screenshot_" + UtilMath.roundToDouble(diff.TotalSeconds).ToString() +
					((ScreenshotCount > 0) ? "_" + UtilFormat.toString(ScreenshotCount) : "") + ".png";
				// The path is joined by plain concatenation, so the folder path must already end
				// in a separator.
				Stream s = File.Create(screenshotsPath + filename);
				// Convert from render target
				Game2D.graphics.GraphicsDevice.SetRenderTarget(null);
				tex.SaveAsPng(s, size.X, size.Y);
				s.Close();
			}
		}
		#endregion

		#region Chinese Language Font Fix

		public void resetLanguage(string languageCode) {
			// Contains is case-sensitive, so only a code that has the lowercase text "chinese"
			// sets the flag.
			IsUsingChineseLanguageFix = languageCode.Contains("chinese");

			string languageCodeName = "";
			// A code with no entry is passed to loadFonts unchanged as the suffix.
			if (LanguageCodeToFileSuffix.TryGetValue(languageCode, out languageCodeName)) {
				Fonts.loadFonts(languageCodeName);
			} else {
				Fonts.loadFonts(languageCode);
			}
		}
		#endregion

		public void makeScreenshot() {
			makeScreenshot(1);
		}

		/// <summary>
		/// Shots are taken starting with the next frame whose spriteBatchEnd renders the scene.
		/// </summary>
		public void makeScreenshot(int screenshotCount) {
			ScreenshotThisTurn = true;
			this.ScreenshotCount = screenshotCount;
		}

		/// <summary>
		/// A render target's size is fixed when it is created, so a changed WindowSize takes effect
		/// only after reset. Nothing is built when useRenderTarget is false.
		/// </summary>
		public void reset() {
			// reset simple render target
			if (useRenderTarget) {
				renderTarget = new RenderTarget2D(Game2D.graphics.GraphicsDevice,
					Manager2D.ScreenManager.WindowSize.X,
					Manager2D.ScreenManager.WindowSize.Y,
					false,
					Game2D.graphics.GraphicsDevice.DisplayMode.Format,
					DepthFormat.Depth24);
			}
		}

		public bool checkLayerType(int layer, LayerCategory type) {
			return layerCategories[layer] == type;
		}

		/// <summary>
		/// Called by every queueing method, so a request's coordinate space depends on the layer it
		/// is queued on.
		/// </summary>
		public Vector2 convert(Vector2 position, int layer) {

			if (layerCategories[layer] != LayerCategory.Interface) {
				return Manager2D.ScreenManager.mapCoordToScreen(position);
			} else {
				return position;
			}
		}
	}
}
