/*
 * Sets up all drawing content for the game on top of the base DrawManager. During initialize it
 * registers language directory suffixes, texture atlases, fonts and particle emitters, then
 * creates the draw layers and one draw-task list per LayerType, and sets the background colour.
 * doInitializeShader loads a single effect but leaves shading switched off, and draw selects no
 * shader each frame before handing over to the base draw. emitDustAt takes one shared emitter and
 * fires it twice in mirrored directions, so it changes that emitter's settings on every call.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.managers.draw;
using LORDELOR.managers.draw.particle;
using LORDELOR.managers;
using LORDELOR;

namespace BrushwoodBuddies.lib.managers
{



	/// <summary>
	/// Manage all Textures and SpriteBatch for drawings.
	/// </summary>
	public class DrawManagerImpl : DrawManager
	{
		//--------FIELDS---------
		public Rectangle[] FogSourceSet = 
		{
			new Rectangle(1336, 0, 132, 30),
			new Rectangle(1336, 30, 122, 18),
			new Rectangle(1336, 48, 133, 20),
			new Rectangle(1336, 68, 125, 19),
			new Rectangle(1336, 87, 123, 24),
			new Rectangle(1336, 111, 137, 23),
			new Rectangle(1336, 134, 142, 16),
			new Rectangle(1336, 150, 106, 21),
			new Rectangle(1336, 171, 111, 29),
			new Rectangle(1479, 0, 158, 31),
			new Rectangle(1479, 31, 142, 22),
			new Rectangle(1479, 53, 111, 24),
			new Rectangle(1479, 77, 97, 27),
			new Rectangle(1479, 104, 92, 21),
			new Rectangle(1479, 125, 119, 31),
			new Rectangle(1479, 156, 124, 23)
		};
		
		/// <summary>
		/// Source rectangles into an atlas, like FogSourceSet above, which stacks its frames in two
		/// columns at x 1336 and 1479 with each y equal to the previous y plus height (0+30=30,
		/// 30+18=48). Here the first seven clouds sit side by side at y 30, each x being the
		/// previous x plus width (0+248=248, 248+251=499), and the last two start at y 25.
		/// </summary>
		public Rectangle[] CloudSourceSet = 
		{
			new Rectangle(0,  30, 248, 134),
			new Rectangle(248,  30, 251, 158),
			new Rectangle(499,  30, 215, 149),
			new Rectangle(714,  30, 191, 109),
			new Rectangle(905,  30, 155, 101),
			new Rectangle(1060,  30, 225, 108),
			new Rectangle(1285,  30, 209, 115),
			new Rectangle(1503,  25, 227, 126),
			new Rectangle(1730,  25, 224, 118)
		};

		/// <summary>
		/// create new instance of this class.
		/// </summary>
		public DrawManagerImpl()
			: base()
		{ }
		
		/// <summary>
		/// init all local content for this gamemode
		/// use this for textures and other content loaded by ContentManager
		/// If you load a textureatlas in your manager constructor, this will result in errors!
		/// </summary>
		/// <param name="gameRef">reference to the game, can be used to access passthrough content</param>
		public override void initialize(Game2D gameRef)
		{
			//call the LORDELOR initializer to set the SpriteBatch and ContentManager
			base.initialize(gameRef);

			//add supported languages suffixes and their directory name
			LanguageCodeToFileSuffix.Add("japanese", "japanese");
			// Keys are language codes and values are the directory suffixes used to find localized
			// files.
			LanguageCodeToFileSuffix.Add("simplified_chinese", "chinese");
			// Both Chinese variants map to the same "chinese" suffix, so they load the same
			// localized assets.
			LanguageCodeToFileSuffix.Add("traditional_chinese", "chinese");

			//the textures
			Textures = new TextureHandler(gameRef, "images", new TextureHandler.IdTexture[]
			{
				new TextureHandler.IdTexture(TextureName.Cursor, "cursor", false),
				new TextureHandler.IdTexture(TextureName.Tiles, "tiles", false),
				new TextureHandler.IdTexture(TextureName.TileDecorations, "tile_decorations", false),
				new TextureHandler.IdTexture(TextureName.TileDecorations2, "tile_decorations_2", false),
				new TextureHandler.IdTexture(TextureName.FloorDecorations, "floor_decorations", false),
				new TextureHandler.IdTexture(TextureName.MovingDecorations, "moving_decorations", false),
				new TextureHandler.IdTexture(TextureName.Items, "items", true),
				new TextureHandler.IdTexture(TextureName.Creatures, "creatures", true),
				new TextureHandler.IdTexture(TextureName.Interface, "interface", true)
			}, TextureName.WhitePixel);

			// Seven fonts are loaded from the "fonts" directory. Color.White and FontName.Normal
			// are passed after the list, and Normal is also the first font listed.
			Fonts = new FontManager("fonts", new FontManager.IdFont[]
			{
				new FontManager.IdFont(FontName.Normal, "Normal"),
				new FontManager.IdFont(FontName.Numbers, "Numbers"),
				new FontManager.IdFont(FontName.SmallNumbers, "SmallNumbers"),
				new FontManager.IdFont(FontName.BigNumbers, "BigNumbers"),

				new FontManager.IdFont(FontName.BigText, "BigText"),
				new FontManager.IdFont(FontName.MediumText, "MediumText"),
				new FontManager.IdFont(FontName.TutorialText, "TutorialText"),

			}, Color.White, FontName.Normal);

			// Each entry pairs a ParticleEmitterName with an emitter built from three parts. The
			// ParticleType gives a texture and a source rectangle, plus a frame count and
			// per-frame times for animated strips. The EmitterType gives amount, chance, time,
			// lifespan, velocity, acceleration, colour, scale, rotation and displacement ranges.
			// The last part is the layer the particles are drawn on. Dust, Crafting and
			// WalkingDust share the 8-frame strip at (327,452), 17x17, at 100 per frame, which is
			// 800 in total. Discard, BurstTravelBubble and Score share the 2x2 rectangle at
			// (0,309) and the same velocity ranges. Discard adds a colour range, and Score emits
			// 10 instead of 50 on Interface_1.
			Particles = new ParticleHandler(new ParticleHandler.IdParticleEmitter[]
				{
					//WhitePixel
					new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Something,
					new ParticleEmitter(
						new ParticleType(TextureName.WhitePixel, null),
						new EmitterType(
							new EmitterType.EmittingAmount(1),
							new EmitterType.EmittingChance(1f),
							new EmitterType.EmittingTime(),
							new EmitterType.EmittingLifespan(5000, true),
							new EmitterType.EmittingVelocity(new Vector2(-1, -1), new Vector2(1, -1)),
							new EmitterType.EmittingAcceleration(new Vector2(0, 0.01f)),
							new EmitterType.EmittingColor(),
							new EmitterType.EmittingScale(2, 3),
							new EmitterType.EmittingRotation(0, LORDELOR.common.UtilMath.Rotation360),
							new EmitterType.EmittingDisplacement(new Vector2(-10, 0), new Vector2(10, 0))

						),
						LayerType.Main)),

					//Sparkle
					new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Sparkle,
					new ParticleEmitter(
						new ParticleType(TextureName.Interface, new Rectangle(0, 300, 9, 9)),
						new EmitterType(
							new EmitterType.EmittingAmount(5),
							new EmitterType.EmittingChance(1f),
							new EmitterType.EmittingTime(500),
							new EmitterType.EmittingLifespan(1500, false),
							new EmitterType.EmittingVelocity(new Vector2(0f, -0.8f), new Vector2(0, -1)),
							new EmitterType.EmittingAcceleration(new Vector2(0, 0.005f)),
							new EmitterType.EmittingColor(),
							new EmitterType.EmittingScale(),
							new EmitterType.EmittingRotation(),
							new EmitterType.EmittingDisplacement(new Vector2(-80, 0), new Vector2(80, 90))
						),
						LayerType.Main)),

					
					//Dust
					new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Dust,
					new ParticleEmitter(
						new ParticleType(TextureName.Interface, new Rectangle(327, 452, 17, 17), 8, new int[]{100,100,100,100,100,100,100,100}),
						new EmitterType(
							new EmitterType.EmittingAmount(3),
							new EmitterType.EmittingChance(1f),
							new EmitterType.EmittingTime(500),
							new EmitterType.EmittingLifespan(1000,false),
							new EmitterType.EmittingVelocity(new Vector2(-2.5f, 0), new Vector2(-1f, 0)),
							new EmitterType.EmittingAcceleration(new Vector2(0.04f, 0), new Vector2(0.05f, 0)),
							new EmitterType.EmittingColor(),
							new EmitterType.EmittingScale(),
							new EmitterType.EmittingRotation(0, LORDELOR.common.UtilMath.Rotation360),
							new EmitterType.EmittingDisplacement()
						),
						LayerType.Main)),
						
					//Discard
					new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Discard,
					new ParticleEmitter(
						new ParticleType(TextureName.Interface, new Rectangle(0, 309, 2, 2)),
						new EmitterType(
							new EmitterType.EmittingAmount(50),
							new EmitterType.EmittingChance(1f),
							new EmitterType.EmittingTime(),
							new EmitterType.EmittingLifespan(1000,false),
							new EmitterType.EmittingVelocity(new Vector2(-12, -12), new Vector2(12, 12)),
							new EmitterType.EmittingAcceleration(new Vector2(-0.2f, -0.05f), new Vector2(0.2f, 0.05f)),
							new EmitterType.EmittingColor(new Color(255,11,177), new Color(183,29,255)),
							new EmitterType.EmittingScale(2,2),
							new EmitterType.EmittingRotation(0, LORDELOR.common.UtilMath.Rotation360),
							new EmitterType.EmittingDisplacement(new Vector2(-10, -10), new Vector2(20, 20))
						),
						LayerType.Main)),

					//Crafting
					new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Crafting,
					new ParticleEmitter(
						new ParticleType(TextureName.Interface, new Rectangle(327, 452, 17, 17), 8, new int[]{100,100,100,100,100,100,100,100}),
						new EmitterType(
							new EmitterType.EmittingAmount(3),
							new EmitterType.EmittingChance(1f),
							new EmitterType.EmittingTime(),
							new EmitterType.EmittingLifespan(1500,false),
							new EmitterType.EmittingVelocity(new Vector2(0, 0), new Vector2(0, 0)),
							new EmitterType.EmittingAcceleration(new Vector2(0,-0.02f), new Vector2(0, -0.01f)),
							new EmitterType.EmittingColor(),
							new EmitterType.EmittingScale(),
							new EmitterType.EmittingRotation(0, LORDELOR.common.UtilMath.Rotation360),
							new EmitterType.EmittingDisplacement(new Vector2(-20, -20), new Vector2(30, 30))
						),
						LayerType.Main)),

					//BurstTravelBubble
					new ParticleHandler.IdParticleEmitter(ParticleEmitterName.BurstTravelBubble,
					new ParticleEmitter(
						new ParticleType(TextureName.Interface, new Rectangle(0, 309, 2, 2)),
						new EmitterType(
							new EmitterType.EmittingAmount(50),
							new EmitterType.EmittingChance(1f),
							new EmitterType.EmittingTime(),
							new EmitterType.EmittingLifespan(1000,false),
							new EmitterType.EmittingVelocity(new Vector2(-12, -12), new Vector2(12, 12)),
							new EmitterType.EmittingAcceleration(new Vector2(-0.2f, -0.05f), new Vector2(0.2f, 0.05f)),
							new EmitterType.EmittingColor(),
							new EmitterType.EmittingScale(2,2),
							new EmitterType.EmittingRotation(0, LORDELOR.common.UtilMath.Rotation360),
							new EmitterType.EmittingDisplacement(new Vector2(-10, -10), new Vector2(20, 20))
						),
						LayerType.Main)),

					//Happy
					new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Happy,
					new ParticleEmitter(
						new ParticleType(TextureName.Interface, new Rectangle(0, 398, 9, 8)),
						new EmitterType(
							new EmitterType.EmittingAmount(5),
							new EmitterType.EmittingChance(),
							new EmitterType.EmittingTime(),
							new EmitterType.EmittingLifespan(1500, false),
							new EmitterType.EmittingVelocity(new Vector2(0f, -0.8f), new Vector2(0, -1)),
							new EmitterType.EmittingAcceleration(new Vector2(0, 0.0075f)),
							new EmitterType.EmittingColor(),
							new EmitterType.EmittingScale(),
							new EmitterType.EmittingRotation(),
							new EmitterType.EmittingDisplacement(new Vector2(-25, -50), new Vector2(40, 0))
						),
						LayerType.Main)),

					//Sad
					new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Sad,
					new ParticleEmitter(
						new ParticleType(TextureName.Interface, new Rectangle(9, 398, 17, 17)),
						new EmitterType(
							new EmitterType.EmittingAmount(5),
							new EmitterType.EmittingChance(),
							new EmitterType.EmittingTime(),
							new EmitterType.EmittingLifespan(1500, false),
							new EmitterType.EmittingVelocity(new Vector2(0f, -0.8f), new Vector2(0, -1)),
							new EmitterType.EmittingAcceleration(new Vector2(0, 0.0075f)),
							new EmitterType.EmittingColor(),
							new EmitterType.EmittingScale(),
							new EmitterType.EmittingRotation(),
							new EmitterType.EmittingDisplacement(new Vector2(-25, -50), new Vector2(40, 0))
						),
						LayerType.Main)),
						
					//WalkingDust
					new ParticleHandler.IdParticleEmitter(ParticleEmitterName.WalkingDust,
					new ParticleEmitter(
						new ParticleType(TextureName.Interface, new Rectangle(327, 452, 17, 17), 8, new int[]{100,100,100,100,100,100,100,100}),
						new EmitterType(
							new EmitterType.EmittingAmount(1),
							new EmitterType.EmittingChance(0.02f ),
							new EmitterType.EmittingTime(500),
							new EmitterType.EmittingLifespan(1000,false),
							new EmitterType.EmittingVelocity(new Vector2(0, 0), new Vector2(0, 0)),
							new EmitterType.EmittingAcceleration(new Vector2(0.01f, 0), new Vector2(0.02f, 0)),
							new EmitterType.EmittingColor(new Color(79,66,94)),
							new EmitterType.EmittingScale(0.75f),
							new EmitterType.EmittingRotation(0, LORDELOR.common.UtilMath.Rotation360),
							new EmitterType.EmittingDisplacement()
						),
						LayerType.Tiles)),

					//CursorSparkle
					new ParticleHandler.IdParticleEmitter(ParticleEmitterName.CursorSparkle,
					new ParticleEmitter(
						new ParticleType(TextureName.Interface, new Rectangle(0, 300, 9, 9)),
						new EmitterType(
							new EmitterType.EmittingAmount(5),
							new EmitterType.EmittingChance(),
							new EmitterType.EmittingTime(),
							new EmitterType.EmittingLifespan(1000,false),
							new EmitterType.EmittingVelocity(new Vector2(-0.75f, -0.75f), new Vector2(0.5f, 0.75f)),
							new EmitterType.EmittingAcceleration(new Vector2(0, 0.001f)),
							new EmitterType.EmittingColor(new Color(255,255,118)),
							new EmitterType.EmittingScale(0.75f,0.75f),
							new EmitterType.EmittingRotation(),
							new EmitterType.EmittingDisplacement(new Vector2(0, 0), new Vector2(0, 0))
						),
						LayerType.Main)),

					//Leaves
					new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Leaves,	
					new ParticleEmitter(
						new ParticleType(TextureName.Interface, new Rectangle(26, 398, 16, 10)),
						new EmitterType(
							new EmitterType.EmittingAmount(70),
							new EmitterType.EmittingChance(),
							new EmitterType.EmittingTime(),
							new EmitterType.EmittingLifespan(9000,false),
							new EmitterType.EmittingVelocity(new Vector2(-6f,-1.75f), new Vector2(-1,0)),
							new EmitterType.EmittingAcceleration(new Vector2(0.001f, 0.005f), new Vector2(0.002f, 0.01f)),
							new EmitterType.EmittingColor(new Color(71,52,85), new Color(85,52,71)),
							new EmitterType.EmittingScale(0.75f,1f),
							new EmitterType.EmittingRotation(0, LORDELOR.common.UtilMath.Rotation360),
							new EmitterType.EmittingDisplacement(new Vector2(0,-500), new Vector2(0,500))
						),
						LayerType.Sky_1)),

					//Score
					new ParticleHandler.IdParticleEmitter(ParticleEmitterName.Score,
					new ParticleEmitter(
						new ParticleType(TextureName.Interface, new Rectangle(0, 309, 2, 2)),
						new EmitterType(
							new EmitterType.EmittingAmount(10),
							new EmitterType.EmittingChance(1f),
							new EmitterType.EmittingTime(),
							new EmitterType.EmittingLifespan(1000,false),
							new EmitterType.EmittingVelocity(new Vector2(-12, -12), new Vector2(12, 12)),
							new EmitterType.EmittingAcceleration(new Vector2(-0.2f, -0.05f), new Vector2(0.2f, 0.05f)),
							new EmitterType.EmittingColor(),
							new EmitterType.EmittingScale(2,2),
							new EmitterType.EmittingRotation(0, LORDELOR.common.UtilMath.Rotation360),
							new EmitterType.EmittingDisplacement(new Vector2(-10, -10), new Vector2(20, 20))
						),
						LayerType.Interface_1)),
				});

			//add all the LayerTypes to be drawn
			initializeLayers(new int[]{ 
				(int)LayerType.Tiles,
				(int)LayerType.Main,
				(int)LayerType.Main2,
				(int)LayerType.Main_Top
				}, System.Enum.GetValues(typeof(LayerType)).Length, 10, 9);

			//add layer for DrawableTasks, one for each LayerType
			drawTasks = new List<LORDELOR.managers.draw.Drawable>[System.Enum.GetValues(typeof(LayerType)).Length];

            // The array is sized from the count of LayerType values, the same count passed to
            // initializeLayers, so there is one task list per layer type.
            for (int i = 0; i < drawTasks.Length; i++)
			{
				// A new array of lists holds only nulls, so every slot must get its own empty list
				// before tasks can be added to it.
				drawTasks[i] = new List<LORDELOR.managers.draw.Drawable>();
			}

			// Colour with RGB 38, 34, 43, set as the background colour.
			BackgroundColor = new Color(38,34,43);
		}

		/// <summary>
		/// create all shader of this manager.
		/// </summary>
		protected override void doInitializeShader()
		{
			//intit the ShaderSet
			Shaders = new ShaderSet(new Shader[]
				{
					new Shader(Game2D.content.Load<Effect>("effects/dummy")),
				});

			// Turning the set off here means shaders stay inactive even though one is loaded and
			// selected on the next line.
			Shaders.Active = false;

            // Dummy is selected as the current shader while the set is inactive. The Dummy effect
            // is the only one loaded into the set.
            Shaders.activateShader(ShaderType.Dummy);
		}


		/// <summary>
		/// draws all visible stuff.
		/// </summary>
		/// <param name="gameTime">the time gone by</param>
		public override void draw(GameTime gameTime)
		{
			// No shader is selected at the start of every frame, before the base draw runs, so the
			// Dummy selection made in doInitializeShader is not what the frame draws with.
			Shaders.activateShader(ShaderType.No);

			//main draw call
			base.draw(gameTime);
		}

		/// <summary>
		/// emit dust at position, slightly displaced left and right
		/// </summary>
		/// <param name="position">position</param>
		/// <param name="offset">slightly displacement to the left and right</param>
		public void emitDustAt(Vector2 position, float offset, bool small)
		{
			// Dust belongs with creatures, so when the debug flag hides creatures, no dust is
			// emitted at all. The emitter's sign settings are then left as they were.
			if (!M.Debug.IsHidingCreatures)
			{
				//get the emitter to use
				ParticleEmitter emitter = M.Draw.Particles.getEmitter((int)(small ? ParticleEmitterName.WalkingDust : ParticleEmitterName.Dust));

				//emit to the right
				emitter.EmitterType.Velocity.changeSignX(1);
				// Velocity and acceleration get opposite X signs for the right-hand burst. With
				// WalkingDust, for example, the acceleration range 0.01 to 0.02 is signed against
				// the direction of travel. The emitter is shared, so these settings must be made
				// before each emitAt, not once.
				emitter.EmitterType.Acceleration.changeSignX(-1);

				// The right-hand burst starts offset to the right, for example position (100,50)
				// with offset 8 emits at (108,50). small picks WalkingDust, which has a 0.02
				// chance on the Tiles layer, over Dust, which emits 3 with chance 1 on Main.
				emitter.emitAt(position + new Vector2(offset, 0));

				//emit to the left
				emitter.EmitterType.Velocity.changeSignX(-1);
				// The signs are mirrored for the left-hand burst. They stay this way on the shared
				// emitter after the method returns, until the next call sets them again.
				emitter.EmitterType.Acceleration.changeSignX(1);

				// The mirrored burst starts at position minus the offset, so (100,50) with offset
				// 8 gives (92,50), and the two bursts are symmetric around the given point.
				emitter.emitAt(position - new Vector2(offset, 0));
			}

		}
	}


}
