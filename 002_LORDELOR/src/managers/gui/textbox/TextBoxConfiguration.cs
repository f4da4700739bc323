/*
 * Holds the visual and timing settings of a text box: a background color or fill texture, the
 * progress interval and whether it can be skipped, position, padding, transparency and draw
 * layers. The short constructor fills in defaults of a black background, no texture, position
 * (100,100), padding 10 and full opacity, and clone copies every field into a new instance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;

namespace LORDELOR.managers.gui.textbox {
	public class TextBoxConfiguration {
		// Encapsulated member variables...
			public bool  ProgressSkipable;
			public Color BackgroundColor;
			public Texture2D BackgroundFillTexture;
			public Point BackgroundFillTextureSquareSize;
			public int ProgressInterval;
			public Vector2 Position;
			public int   Padding;
			public float Transparency;
			public int   BackgroundLayer, TextLayer;
		
		/// <summary>
		/// Only the two layers are required; every other field takes the default assigned below.
		/// </summary>
		public TextBoxConfiguration(int backgroundLayer, int textLayer) {
			
	    // Initialisation member variables...
	    	ProgressSkipable = false;
	    	BackgroundColor = new Color(0, 0, 0);
	    	BackgroundFillTexture = null;
	    	BackgroundFillTextureSquareSize = Point.Zero;
	    	ProgressInterval = 0;
	    	Position = new Vector2(100, 100);
	    	Padding = 10;
	    	Transparency = 1.0f;
	    	BackgroundLayer = backgroundLayer;
	    	TextLayer = textLayer;
			
		}

		public TextBoxConfiguration(bool progressSkipable, Color backgroundColor, Texture2D backgroundFillTexture, Point backgroundFillTextureSquareSize, int progressInterval, Vector2 position, int padding, float transparency, int backgroundLayer, int textLayer) {
			
	    // Initialisation member variables...
			ProgressSkipable = progressSkipable;
			BackgroundColor = backgroundColor;
			BackgroundFillTexture = backgroundFillTexture;
			BackgroundFillTextureSquareSize = backgroundFillTextureSquareSize;
			ProgressInterval = progressInterval;
			Position = position;
			Padding = padding;
			Transparency = transparency;
			BackgroundLayer = backgroundLayer;
			TextLayer = textLayer;

		}
		
		/// <summary>
		/// Every field is a value type except the texture, whose object is shared between the copy
		/// and the original.
		/// </summary>
		public TextBoxConfiguration clone() {
			return new TextBoxConfiguration(ProgressSkipable, BackgroundColor, BackgroundFillTexture, BackgroundFillTextureSquareSize, ProgressInterval, Position, Padding, Transparency, BackgroundLayer, TextLayer);
		}
	}
}
