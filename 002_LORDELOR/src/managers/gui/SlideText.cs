/*
 * Animates one text label that drifts along a direction, fades and rescales over time, and marks
 * itself invalid once its time runs out or its fade or scale reaches zero. Each update drains the
 * remaining duration, advances the optional Dynamic curves, pushes their current values into the
 * TextBlock and then updates the block, so draw renders the new state.
 */
using Microsoft.Xna.Framework;
using LORDELOR.managers.gui.text;
using LORDELOR.common;

namespace LORDELOR.managers.gui {
    public class SlideText {
		public bool IsValid;
		public TextBlock Text;
		public Vector2 Position, Direction;
		public int MaxDuration;
		public int DurationLeft;
		public Dynamic Speed, Fade, Scale;
		
		public SlideText(string text, Color foregroundColor, Color borderColor, int borderSize, int fontId, int layer, Vector2 position, Vector2 direction, int maxDuration, Dynamic speed, Dynamic fade, Dynamic scale) {
			Text = new TextBlock(Manager2D.GuiManager.TextParsing, foregroundColor, fontId, layer);
			Text.IsBoxCentered = true;
			// A border is set up only for a positive borderSize; zero or a negative size leaves
			// the text without one.
			if (borderSize > 0) {
				Text.HasDrawnBorderForTexts = true; Text.HasDrawnBorderForIcons = true;
				Text.DrawnBorderColor = borderColor; Text.DrawnBorderSize = borderSize;
			}
			Text.setText(text);
			Text.setPosition(position);
			// DurationLeft counts down in milliseconds from MaxDuration.
			Position = position; Direction = direction; MaxDuration = maxDuration; DurationLeft = MaxDuration;
			Speed = speed; Fade = fade; Scale = scale;
			IsValid = true;
			// Each of speed, fade and scale may be null; a null curve is skipped here and in every
			// update.
			if (Speed != null) { Speed.activate(); }
			if (Fade != null) { Fade.activate(); }
			if (Scale != null) { Scale.activate(); }
		}

		public void update(GameTime gameTime) {
			// Elapsed time is truncated to whole milliseconds, so a 16.67 ms frame subtracts 16.
			DurationLeft -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
			if (DurationLeft <= 0) { DurationLeft = 0; IsValid = false; }
			if (Speed != null) {
				Speed.update(gameTime);
				var f = Speed.Current;
				// Position moves by Direction times Speed.Current on each update call, so the
				// speed is per update and not per second; for example, Direction (0,-1) with speed
				// 2 moves the text 2 units in negative Y every update, and a non-positive speed
				// leaves it where it is.
				if (f > 0) {
					Position += Direction * f;
					Text.setPosition(Position);
				}
			}
			if (Fade != null) {
				Fade.update(gameTime);
				Text.CombinedAlpha = Fade.Current;
				if (Fade.Current == 0) {
					IsValid = false;
				}
			}
			if (Scale != null) {
				Scale.update(gameTime);
				Text.overwriteScale(new Vector2(Scale.Current), false);
				if (Scale.Current == 0) {
					IsValid = false;
				}
			}
			Text.update(gameTime);
		}
		
		public void draw(GameTime gameTime) {
			Text.draw(gameTime);
		}
	}
}
