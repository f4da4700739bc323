/*
 * A clickable GUI element that draws a textured background, an optional icon, a highlight
 * silhouette and a text block, and turns mouse input into delegate callbacks. Each update rebuilds
 * the mouse regions when position or size has changed, runs the base update, rebuilds the text
 * block when ReparseText is set, and then syncs the pop and highlight effects and the tooltip.
 * checkInputs applies one blocked state to all six inputs before the base class evaluates them,
 * then dispatches to the click, hold and hover handlers, which fire the matching callbacks and
 * restart effects. A single pop multiplier, Current + (Current - 1) * PopFactor, scales the
 * background, the icon and the text together.
 */
using System;
using System.Collections.Generic;
using LORDELOR.common;
using LORDELOR.managers;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using LORDELOR.managers.gui.text;
using LORDELOR.managers.sound;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace LORDELOR.managers.gui
{
	public class Button : Element, IElementDrawable, IElementTexture, IElementText, IElementTooltip, IElementFocusable
	{
		public delegate void ClickMethod (Element sender);
		public delegate void HoldMethod (Element sender);
		public delegate void HoverMethod (Element sender);
		public delegate void HoverEnterMethod (Element sender);
		public delegate void HoverLeaveMethod (Element sender);
		public delegate void TooltipShowMethod (Element sender);

		/// <summary>
		/// True as soon as any registered input is active; with an empty Inputs list it is false.
		/// </summary>
		public bool HasInteraction
		{
			get
			{
				foreach (PlayerInput item in Inputs)
				{
					if (item.IsActive)
					{
						return true;
					}
				}
				return false;
			}
		}

		// Reaction methods
		public ClickMethod OnLeftClick;
		/// <summary>
		/// Each callback receives this button as sender; the dispatch methods below skip any
		/// callback left null.
		/// </summary>
		public ClickMethod OnRightClick;
		public HoldMethod OnHold;
		public HoverMethod OnHover;
		public HoverEnterMethod OnHoverEnter;
		public HoverLeaveMethod OnHoverLeave;
		public TooltipShowMethod OnTooltipShow;

		// Control variables
		public bool IsIgnoringInput;

		// For clearer Input values assignment
		public PlayerInput InputClick;
		public PlayerInput InputClickRight;
		public PlayerInput InputHold;
		public PlayerInput InputHover;
		public PlayerInput InputHoverEnter;
		public PlayerInput InputHoverLeave;

		// Special input parameter assignment
		public Point4 InputAreaGrow;

		// Ids for container/manager-provided additional resources
		public int ClickSoundId;
		// Effect variables
		public Dynamic EffectPop;
		/// <summary>
		/// Worked example: at the pop peak Current is 1.1, so PopFactor 1 gives 1.1 + 0.1 * 1 =
		/// 1.2, and PopFactor 0 gives just 1.1.
		/// </summary>
		public float PopFactor; // How much bigger than max. of Effect should the true maximum value be?

		/// <summary>
		/// When false, the silhouette alpha is forced to zero unless IsSelected overrides it in
		/// draw.
		/// </summary>
		public bool HasEffectHighlight;
		public Dynamic EffectHighlight;
		/// <summary>
		/// Tint of the silhouette; its own alpha is multiplied into the final silhouette alpha.
		/// </summary>
		public Color EffectHighlightColor;

		// Drawing properties
		public Vector2 Position
		{
			get
			{
				return position;
			}
			// The value is rounded to whole pixels first, and the text and input areas are flagged
			// stale only on a real change, so reassigning the same spot each frame costs nothing.
			set
			{
				Vector2 newValue = value.round ();
				if (newValue != position)
				{
					position = newValue;
					ReparseText = true;
					RefreshInputAreas = true;
				}
			}
		}

		public Point Size
		{
			get
			{
				return size;
			}
			// Unlike Position, this marks the input areas stale on every assignment, even an
			// unchanged one.
			set
			{
				size = value;
				RefreshInputAreas = true;
			}
		}

		/// <summary>
		/// Position offset by Origin; setting it goes through Position, so rounding and dirty flags
		/// still apply. With Origin (10,5), OriginPosition (100,100) gives Position (110,105).
		/// </summary>
		public Vector2 OriginPosition
		{
			get
			{
				return Position - Origin;
			}
			set
			{
				Position = value + Origin;
			}
		}

		public Color Color { get; set; }
		public float Rotation { get; set; }
		public Vector2 Scale { get; set; }
		public SpriteEffects SpriteEffects { get; set; }
		public bool Visible { get; set; }

		protected int layer;
		public int Layer
		{
			get
			{
				return layer;
			}
			// parseText builds the text block on Layer, so a layer change forces a rebuild.
			set
			{
				layer = value;
				ReparseText = true;
			}
		}

		public int TextureId { get; set; }
		public Rectangle? Source { get; set; }
		public Rectangle? AltSource { get; set; }

		bool isAltSourceInUse;
		public bool IsAltSourceInUse
		{
			get
			{
				return isAltSourceInUse;
			}
			// Assigning does not touch the field; swapSources flips it only when both Source and
			// AltSource have values, otherwise the assignment has no effect.
			set
			{
				if (value != isAltSourceInUse)
				{
					swapSources ();
				}
			}
		}

		public Rectangle? HoverSource { get; set; }
		/// <summary>
		/// When true, draw uses HoverSource instead of Source while the hover input is active.
		/// </summary>
		public bool UseHoverSource;

		public UtilFlags.DrawType DrawType { get; set; }
		public bool IgnoreSourceDrawing { get; set; }

		// Icon
		public bool IsIconShown;
		public Rectangle IconSource;
		public int IconTextureId;
		public Color IconColor;
		public Vector2 IconOffset;
		public Vector2 IconScale;

		// Text drawing properties
		protected int fontId;
		public int FontId { get { return fontId; } set { fontId = value; ReparseText = true; } }

		protected string text;
		public string Text { get { return this.text; } set { this.text = value; ReparseText = true; } }

		/// <summary>
		/// update consumes this flag: it clears it and calls parseText once.
		/// </summary>
		public bool ReparseText { get; set; }
		public bool IsTextLocalized { get; set; }
		public int TextLocalizationFlag { get; set; }
		public int TextLocalizationId { get; set; }

		/// <summary>
		/// Rebuilt by parseText; it is null when FontId is negative or Text is null, and then no
		/// text is updated or drawn.
		/// </summary>
		public TextBlock textBlock;
		public Vector2 TextOffset;
		public bool IsTextShown;

		// Tooltip properties
		public TextBlock Tooltip { get; set; }
		public bool IsTooltipActive { get; set; }
		public bool IsTooltipDrawn { get; set; }
		public Vector2 TooltipOffset { get; set; }

		// Selection properties
		public bool IsSelected; // Highlights the button without any interaction
		/// <summary>
		/// Silhouette alpha fraction used while IsSelected, replacing the hover highlight value.
		/// </summary>
		public float SelectionEffectAlpha;

		// Gameplay stuff
		public int GlobalBlockIndex;
		public bool IsIgnoringGlobalBlock;
		/// <summary>
		/// The default 0.3 makes getFinalScale multiply by 1.3 while focused.
		/// </summary>
		public float FocusScale; // How much bigger does it get when focused? 1f = 100% bigger, 0f = no change

		public bool IsFocused { get; set; }
		public int FocusOrderIndex { get; set; }
		
		/// <summary>
		/// The base constructor sets position, then init fills every default.
		/// </summary>
		public Button (int textureId,
		               Vector2 position,
		               int layer)
			: base (position)
		{
			init (textureId, layer);
		}

		public Button (int textureId,
		               Vector2 position,
		               Point size,
		               int layer)
			: base (position, size)
		{
			init (textureId, layer);
		}

		/// <summary>
		/// Callbacks are copied as the same delegate instances, so both buttons invoke the same
		/// handlers. Selection, IsIgnoringInput and IgnoreSourceDrawing are reset to defaults
		/// rather than copied.
		/// </summary>
		public Button (Button other)
			: base (other)
		{
			RefreshInputAreas = true;
			IsIgnoringInput = false;
			IsSelected = false;
			SelectionEffectAlpha = 0.1f;

			OnLeftClick = other.OnLeftClick;
			OnRightClick = other.OnRightClick;
			OnHold = other.OnHold;
			OnHover = other.OnHover;
			OnHoverEnter = other.OnHoverEnter;
			OnHoverLeave = other.OnHoverLeave;
			OnTooltipShow = other.OnTooltipShow;

			Visible = other.Visible;
			Color = other.Color.clone ();
			Rotation = other.Rotation;
			Scale = other.Scale;
			SpriteEffects = other.SpriteEffects;
			// Layer, FontId and Text go through their setters, which raise ReparseText. The copy
			// therefore builds its own text block on its first update instead of sharing other's
			// textBlock.
			Layer = other.Layer;
			TextureId = other.TextureId;
			if (other.Source.HasValue)
			{
				Source = other.Source.Value.clone ();
			}
			if (other.AltSource.HasValue)
			{
				AltSource = other.AltSource.Value.clone ();
			}
			if (other.HoverSource.HasValue)
			{
				HoverSource = other.HoverSource.Value.clone ();
			}
			UseHoverSource = other.UseHoverSource;
			IgnoreSourceDrawing = false;
			DrawType = other.DrawType;

			IsIconShown = other.IsIconShown;
			IconSource = other.IconSource;
			IconColor = other.IconColor.clone ();
			IconTextureId = other.IconTextureId;
			IconOffset = other.IconOffset.clone ();
			IconScale = other.IconScale.clone ();

			FontId = other.FontId;
			Text = other.Text;
			TextOffset = other.TextOffset.clone ();
			IsTextShown = other.IsTextShown;
			IsTextLocalized = other.IsTextLocalized;
			TextLocalizationFlag = other.TextLocalizationFlag;
			TextLocalizationId = other.TextLocalizationId;

			// Tooltip is left null on the copy when other has none.
			if (other.Tooltip != null)
			{
				Tooltip = other.Tooltip.clone ();
			}
			IsTooltipActive = other.IsTooltipActive;
			IsTooltipDrawn = other.IsTooltipDrawn;
			TooltipOffset = other.TooltipOffset;

			ClickSoundId = other.ClickSoundId;
			InputAreaGrow = other.InputAreaGrow.clone ();
			GlobalBlockIndex = other.GlobalBlockIndex;
			IsIgnoringGlobalBlock = other.IsIgnoringGlobalBlock;
			
			HasEffectHighlight = other.HasEffectHighlight;
			EffectHighlightColor = other.EffectHighlightColor.clone ();

			FocusOrderIndex = other.FocusOrderIndex;
			FocusScale = other.FocusScale;
		}

		void init (int textureId,
		           int layer)
		{
			// Raised so the first update builds the real input regions.
			RefreshInputAreas = true;
			Visible = true;
			Color = Color.White;
			Rotation = 0;
			Scale = Vector2.One;
			SpriteEffects = SpriteEffects.None;
			Layer = layer;
			TextureId = textureId;
			Source = null;
			AltSource = null;
			FontId = -1;
			Text = "";
			// The Layer, FontId and Text setters above raised this flag; it is cleared because
			// FontId -1 means parseText would produce no text block anyway.
			ReparseText = false;
			TextOffset = Vector2.Zero;
			IsTextShown = true;
			ClickSoundId = -1;
			IsTooltipActive = true;
			IsTooltipDrawn = true;
			InputAreaGrow = new Point4 (0, 0, 0, 0);
			TooltipOffset = new Vector2 (30, 30);
			IsIconShown = false;
			IconColor = Color.White;
			// The icon defaults to the button's own texture and to the current Scale
			// (Vector2.One).
			IconTextureId = TextureId;
			IconOffset = Vector2.Zero;
			IconScale = Scale;
			GlobalBlockIndex = -1;
			IsIgnoringGlobalBlock = false;
			HasEffectHighlight = true;
			SelectionEffectAlpha = 0.1f;

			IsFocused = false;
			FocusOrderIndex = -1;
			// FocusOrderIndex -1 and FocusScale 0.3 are the defaults until a focus owner sets
			// them.
			FocusScale = 0.3f;
		}

		protected override void registerInputs ()
		{
			base.registerInputs ();
			// Left and right click use press lock, while hold has no press lock and repeats
			// through a delayed-repetition modifier.
			InputClick = new PlayerInput (buttonOwner: 0,
			                              inputMouse: new InputMouse (PlayerInput.UsePressLock.IsPressLocked, InputMouse.MouseEvent.LeftClick),
			                              doesRepeat: true
			                              );
			InputClickRight = new PlayerInput (buttonOwner: 0,
			                                   inputMouse: new InputMouse (PlayerInput.UsePressLock.IsPressLocked, InputMouse.MouseEvent.RightClick),
			                                   doesRepeat: true
			                                   );
			InputHold = new PlayerInput (buttonOwner: 0,
			                             inputMouse: new InputMouse (PlayerInput.UsePressLock.DoesNotUsePressLock, InputMouse.MouseEvent.LeftClick),
			                             modificator: new InputModificatorDelayedRepetition (500, 150),
			                             doesRepeat: true
			                             );
			// The hover inputs start with an empty RegionBox; update replaces it with the button's
			// area once RefreshInputAreas is set.
			InputHover = new PlayerInput (buttonOwner: 0,
			                              inputMouse: new InputMouse (PlayerInput.UsePressLock.DoesNotUsePressLock,
			                                                          new RegionBox (0, 0, 0, 0),
			                                                          true,
			                                                          InputMouse.MouseEvent.Hover),
			                              doesRepeat: true
			                              );
			InputHoverEnter = new PlayerInput (buttonOwner: 0,
			                                   inputMouse: new InputMouse (PlayerInput.UsePressLock.DoesNotUsePressLock,
			                                                               new RegionBox (0, 0, 0, 0),
			                                                               true,
			                                                               InputMouse.MouseEvent.HoverEnter),
			                                   doesRepeat: true
			                                   );
			// All six inputs go into Inputs, which HasInteraction and the region refresh in update
			// iterate.
			InputHoverLeave = new PlayerInput (buttonOwner: 0,
			                                   inputMouse: new InputMouse (PlayerInput.UsePressLock.DoesNotUsePressLock,
			                                                               new RegionBox (0, 0, 0, 0),
			                                                               true,
			                                                               InputMouse.MouseEvent.HoverLeave),
			                                   doesRepeat: true
			                                   );

			// Add the inputs to the Inputs list
			Inputs = new List<PlayerInput> { InputClick, InputClickRight, InputHold, InputHover, InputHoverEnter, InputHoverLeave };
		}

		protected override void registerEffects()
		{
			base.registerEffects ();
			PopFactor = 1f;
			// The pop runs 1 to 1.1 and back to 1. click restarts it, and with PopFactor 1 its
			// peak multiplier is 1.2.
			EffectPop = new Dynamic (Dynamic.Style.Single,
			                  new float[] { 1f, 1.1f, 1f },
			                  64);
			// The highlight ramps 0 to 0.2; update holds it at End while hovered.
			EffectHighlight = new Dynamic (Dynamic.Style.Single,
			                        new float[] { 0f, 0.2f }, // If sequence contains more than two values, repetition occurs
			                        200);
			EffectHighlightColor = new Color (255, 50, 50);
			Effects = new List<Dynamic> { EffectPop, EffectHighlight };
		}

		/// <summary>
		/// The tooltip gets a fixed width and zero fixed height. It starts hidden, and
		/// hoverEnterTooltip shows it.
		/// </summary>
		public void initializeTooltip (TextParser parserReference,
		                               TextBackground tooltipBackground,
		                               int tooltipFontId,
		                               float tooltipFadeFactor,
		                               int tooltipWidth,
		                               int tooltipLayer)
		{
			Tooltip = new TextBlock (parserReference, Color.White, tooltipBackground, tooltipFontId, tooltipLayer);
			Tooltip.UseFixedSizeX = true;
			Tooltip.FixedSize = new Vector2 (tooltipWidth, 0);
			Tooltip.Fade.ProgressFactor = tooltipFadeFactor;
			Tooltip.hide ();
		}

		/// <summary>
		/// Writes the field directly, bypassing the Text setter, and parses at once, so ReparseText
		/// stays untouched.
		/// </summary>
		public void reloadLocalization ()
		{
			if (IsTextLocalized)
			{
				text = Manager2D.GuiManager.Localization.get (TextLocalizationFlag, TextLocalizationId);
				parseText ();
			}
		}

		/// <summary>
		/// The text is laid out within Size and centred on Position plus TextOffset. For example,
		/// Position (100,50) with a used half size of (20,8) places the block at (80,42).
		/// </summary>
		public void parseText ()
		{
			// Update text object
			if (FontId >= 0 && Text != null)
			{
				textBlock = new TextBlock (Manager2D.GuiManager.TextParsing, FontId, Layer);
				textBlock.setText (new Vector2 (Size.X, Size.Y), Text);
				textBlock.setPosition (Position - textBlock.UsedHalfSize + TextOffset);
			}
			else
			{
				textBlock = null;
			}
		}

		/// <summary>
		/// With zero alpha the whole update is skipped: input regions, text, effects and tooltip
		/// all stay frozen.
		/// </summary>
		public override void update (GameTime gameTime)
		{
			if (Color.A > 0)
			{
				if (RefreshInputAreas)
				{
					RefreshInputAreas = false;
					foreach (PlayerInput item in Inputs)
					{
						// InputAreaGrow widens the box with A on top, B on the right, C at the
						// bottom and D on the left. Position (100,100), Origin (50,20),
						// OriginScale (1,1), Size (100,40) and grow (2,3,4,5) give the box x 45, y
						// 78, w 108, h 46.
						item.updateAreaData (new RegionBox (UtilMath.round (Position.X - Origin.X * OriginScale.X - InputAreaGrow.D),
						                                    UtilMath.round (Position.Y - Origin.Y * OriginScale.Y - InputAreaGrow.A),
						                                    Size.X + InputAreaGrow.D + InputAreaGrow.B,
						                                    Size.Y + InputAreaGrow.A + InputAreaGrow.C));
					}
				}

				base.update (gameTime);

				if (ReparseText)
				{
					ReparseText = false;
					parseText ();
				}
				// Update text
				if (textBlock != null)
				{
					// The text is rescaled only when the pop value changed, using the same
					// multiplier as the background but without the focus scale.
					if (EffectPop.CurrentChanged)
					{
						textBlock.overwriteScale (Scale * new Vector2 (EffectPop.Current + (EffectPop.Current - 1) * PopFactor), true);
					}
					textBlock.update (gameTime);
				}
				// While hovered the highlight is pinned at its end value. Once hover ends it snaps
				// to zero only after the running animation finishes, so the restart from
				// hoverLeave can play out.
				if (InputHover.IsActive)
				{
					EffectHighlight.Current = EffectHighlight.End;
				}
				else if (!InputHover.IsActive && !EffectHighlight.Active)
				{
					EffectHighlight.Current = 0;
				}
				if (Tooltip != null)
				{
					// The tooltip follows the cursor plus TooltipOffset and is clamped on screen
					// by ScreenManager.forceOnScreen. It is updated every frame, even while
					// hidden.
					Tooltip.setPosition (Manager2D.ScreenManager.forceOnScreen (Manager2D.GuiManager.CursorPosition + TooltipOffset,
					                                        Tooltip.UsedSize, 
					                                        new Point (50, 50)));
					Tooltip.update (gameTime);
				}
			}
		}

		protected override void checkInputs ()
		{
			// Blocked when invisible or when the global block index is blocked. All six inputs get
			// this flag before base.checkInputs evaluates them.
			bool blocked = !Visible || (!IsIgnoringGlobalBlock && Manager2D.InputManager.isBlockedGlobally (GlobalBlockIndex));
			InputClick.Blocked = blocked;
			InputClickRight.Blocked = blocked;
			InputHold.Blocked = blocked;
			InputHover.Blocked = blocked;
			InputHoverEnter.Blocked = blocked;
			InputHoverLeave.Blocked = blocked;
			base.checkInputs ();
			// Nothing fires on the first run. IsIgnoringInput suppresses only these callbacks; the
			// tooltip handling below still runs. Several handlers can fire in one call, in this
			// fixed order.
			if (!firstRun && !IsIgnoringInput)
			{
				if (InputClick.IsActive)
				{
					click ();
				}
				if (InputClickRight.IsActive)
				{
					clickRight ();
				}
				if (InputHold.IsActive)
				{
					hold ();
				}
				if (InputHover.IsActive)
				{
					hover ();
				}
				if (InputHoverEnter.IsActive)
				{
					hoverEnter ();
				}
				if (InputHoverLeave.IsActive)
				{
					hoverLeave ();
				}
			}
			if (!firstRun && IsTooltipActive)
			{
				if (InputHoverEnter.IsActive)
				{
					hoverEnterTooltip ();
				}
				if (InputHoverLeave.IsActive)
				{
					hoverLeaveTooltip ();
				}
			}
		}

		/// <summary>
		/// Nothing is drawn when invisible or fully transparent, and that includes the tooltip.
		/// </summary>
		public override void draw (GameTime gameTime)
		{
			if (Visible)
			{
				if (Color.A > 0)
				{
					base.draw (gameTime);
					Rectangle? actualSource = Source;
					if (UseHoverSource)
					{
						if (InputHover.IsActive)
						{
							actualSource = HoverSource;
						}
					}

					Vector2 finalScale = getFinalScale ();

					// DrawType None skips the background but still draws the icon and the
					// silhouette.
					if (DrawType == UtilFlags.DrawType.Normal || DrawType == UtilFlags.DrawType.None)
					{
						if (DrawType == UtilFlags.DrawType.Normal && !IgnoreSourceDrawing)
						{
							// Draw default
							Manager2D.DrawManager.draw ( // Draw the background of the button
						                            texture: Manager2D.DrawManager.Textures.get (TextureId),
						                            position: Position,
						                            source: actualSource,
						                            color: Color,
						                            rotation: Rotation,
						                            origin: Origin,
						                            scale: finalScale,
						                            spriteEffects: SpriteEffects,
						                            layer: Layer);
						}

						// Draw icon if shown
						if (IsIconShown)
						{
							// The icon follows the pop multiplier but not the focus scale.
							Vector2 finalIconScale = IconScale * new Vector2 (EffectPop.Current + (EffectPop.Current - 1) * PopFactor);
							Manager2D.DrawManager.draw ( // Draw icon
						                            texture: Manager2D.DrawManager.Textures.get (IconTextureId),
						                            position: Position + IconOffset,
						                            source: IconSource,
						                            color: IconColor,
						                            rotation: Rotation,
						                            origin: Origin,
						                            scale: finalIconScale,
						                            spriteEffects: SpriteEffects,
						                            layer: Layer);
						}

						// Draw silhouette
						if (Manager2D.DrawManager.Textures.hasSilhouette (TextureId))
						{
							// Alpha example: with color alpha 255, not selected, highlight Current
							// 0.2 and button alpha 255, the result is 0.2. When selected it is
							// SelectionEffectAlpha, 0.1 by default, with the button alpha not
							// applied.
							Manager2D.DrawManager.draw (
						                        texture: Manager2D.DrawManager.Textures.getSilhouette (TextureId),
						                        position: Position,
						                        source: actualSource,
						                        color: EffectHighlightColor.setAlpha (EffectHighlightColor.A / 255f * (IsSelected ? SelectionEffectAlpha : (IsIgnoringInput || !HasEffectHighlight ? 0f : EffectHighlight.Current) * (Color.A / 255f))),
						                        rotation: Rotation,
						                        origin: Origin,
						                        scale: finalScale,
						                        spriteEffects: SpriteEffects,
						                        layer: Layer);
						}
					}
					else if (DrawType == UtilFlags.DrawType.Filling)
					{
						// Filling reads actualSource.Value, so Source (or HoverSource while
						// hovered) must have a value here. The box size is Size times the final
						// scale.
						UtilDraw.drawBox3x3 (Position,
						                           new Point ((int)(Size.X * finalScale.X), (int)(Size.Y * finalScale.Y)),
						                           finalScale,
						                           Color,
						                           TextureId,
						                           new Vector2 (actualSource.Value.X, actualSource.Value.Y),
						                           new Point (actualSource.Value.Width, actualSource.Value.Height),
						                           Layer);
					}

					if (textBlock != null && IsTextShown)
					{
						textBlock.draw (gameTime);
					}
					drawTooltip (gameTime);
				}
			}
		}

		/// <summary>
		/// Example: Scale (1,1), pop Current 1.1, PopFactor 1 and focused with FocusScale 0.3 give
		/// 1.2 * 1.3 = 1.56.
		/// </summary>
		protected virtual Vector2 getFinalScale ()
		{
			return Scale * new Vector2 (EffectPop.Current + (EffectPop.Current - 1) * PopFactor) * (IsFocused ? 1f + FocusScale : 1f);
		}

		/// <summary>
		/// The tooltip draws only while hovered, when it is both active and drawn, when the button
		/// is not fully transparent, and when GuiManager allows tooltips on the tooltip's layer.
		/// </summary>
		public void drawTooltip (GameTime gameTime)
		{
			if (Tooltip != null && IsTooltipDrawn &&
			    IsTooltipActive && InputHover.IsActive)
			{
				// Draw tooltip only if allowed
				if (Color.A > 0 && Manager2D.GuiManager.tooltipsAllowed(Tooltip.Layer))
				{
					Tooltip.draw (gameTime);
				}
			}
		}

		/// <summary>
		/// The callback runs first, then the pop restarts, then the click sound plays unless
		/// ClickSoundId is negative (-1 by default).
		/// </summary>
		public void click ()
		{
			if (OnLeftClick != null)
			{
				OnLeftClick (this);
			}
			// Reset pop effect
			EffectPop.reset (true);
			if (ClickSoundId >= 0)
			{
				Manager2D.SoundManager.play (ClickSoundId);
			}
		}

		/// <summary>
		/// Same sequence as click, with the right-click callback.
		/// </summary>
		public void clickRight ()
		{
			if (OnRightClick != null)
			{
				OnRightClick (this);
			}
			// Reset pop effect
			EffectPop.reset (true);
			if (ClickSoundId >= 0)
			{
				Manager2D.SoundManager.play (ClickSoundId);
			}
		}

		/// <summary>
		/// Called from checkInputs while the hold input is active.
		/// </summary>
		public void hold ()
		{
			if (OnHold != null)
			{
				OnHold (this);
			}
		}

		/// <summary>
		/// Called from checkInputs on each check while the hover input is active.
		/// </summary>
		public void hover ()
		{
			if (OnHover != null)
			{
				OnHover (this);
			}
		}

		/// <summary>
		/// Skipped on both the first and second runs. The highlight restarts with the current hover
		/// state, which then decides whether update pins it or lets it fade.
		/// </summary>
		public void hoverEnter ()
		{
			if (!firstRun && !secondRun)
			{
				if (OnHoverEnter != null)
				{
					OnHoverEnter (this);
				}
				EffectHighlight.restart (true, InputHover.IsActive);
			}
		}

		/// <summary>
		/// Skipped on the first and second runs. OnTooltipShow runs before the tooltip is shown.
		/// </summary>
		public void hoverEnterTooltip ()
		{
			if (Tooltip != null && !firstRun && !secondRun)
			{
				if (OnTooltipShow != null)
				{
					OnTooltipShow (this);
				}
				Tooltip.show ();
			}
		}

		/// <summary>
		/// Unlike hoverEnter, this is skipped only on the first run.
		/// </summary>
		public void hoverLeave ()
		{
			if (!firstRun)
			{
				if (OnHoverLeave != null)
				{
					OnHoverLeave (this);
				}
				EffectHighlight.restart (true, InputHover.IsActive);
			}
		}

		/// <summary>
		/// Skipped on the first run or when there is no tooltip.
		/// </summary>
		public void hoverLeaveTooltip ()
		{
			if (Tooltip != null && !firstRun)
			{
				Tooltip.hide ();
			}
		}

		/// <summary>
		/// Swaps only when the requested source differs from the one in use, so repeated calls with
		/// the same argument do nothing.
		/// </summary>
		public void swapToSource (bool toAltSource)
		{
			if ((toAltSource && !IsAltSourceInUse) || // Wanted to switch TO alt source AND already using normal source
			    (!toAltSource && IsAltSourceInUse)) // Wanted to switch TO default source AND already using alt source
			{
				swapSources ();
			}
		}

		/// <summary>
		/// Does nothing unless both sources have values; then Source and AltSource trade places and
		/// the in-use flag flips.
		/// </summary>
		public void swapSources ()
		{
			if (Source.HasValue)
			{
				if (AltSource.HasValue)
				{
					// Do swap
					Rectangle oldSource = Source.Value.clone ();
					Source = AltSource.Value;
					AltSource = oldSource.clone ();
					isAltSourceInUse = !isAltSourceInUse;
				}
			}
		}

		/// <summary>
		/// Goes through the copy constructor, so the clone shares callbacks and rebuilds its text
		/// block on first update.
		/// </summary>
		public override Element clone ()
		{
			return new Button (this);
		}

		public override string ToString ()
		{
			return "Button:" + Id + " at {X:" + Position.X + ",Y:" + Position.Y + "}";
		}

		/// <summary>
		/// The text alpha is set only when a text block currently exists.
		/// </summary>
		public void setAllAlpha (float alpha)
		{
			Color = Color.setAlpha (alpha);
			IconColor = IconColor.setAlpha (alpha);
			if (textBlock != null)
			{
				textBlock.CombinedAlpha = alpha;
			}
		}
	}
}
