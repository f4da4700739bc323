using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;

namespace LORDELOR.managers.gui.old
{
    /// <summary>
    /// A text that slides from its position by the target offset (speed in pixels per update) and
    /// disappears when it arrives; with fade out it fades on the way.
    /// </summary>
    public class OldSlideText
    {
        public bool Visible;
        public bool UseFadeOut;
        public string Text;
        public Color TextColor;
        public int FontId;
        public Vector2 StartPosition, Position, TargetOffset;
        public float Speed;
        public int Layer;

        public OldSlideText(bool useFadeOut, string text, Color color, int fontId, Vector2 position, Vector2 targetOffset, float speed, int layer)
        {
            UseFadeOut = useFadeOut;
            Text = text;
            TextColor = color;
            FontId = fontId;
            StartPosition = position;
            Position = position;
            TargetOffset = targetOffset;
            Speed = speed;
            Layer = layer;
        }

        public void show()
        {
            Position = StartPosition;
            Visible = true;
        }

        public void update(GameTime gameTime)
        {
            Vector2 way = StartPosition + TargetOffset - Position;
            if (way.Length() <= Speed)
            {
                Position += way;
                Visible = false;
            }
            else
            {
                Position += Vector2.Normalize(way) * Speed;
            }
        }

        public void draw(GameTime gameTime)
        {
            if (Visible)
            {
                float alpha = UseFadeOut ? (StartPosition + TargetOffset - Position).Length() / TargetOffset.Length() : 1;
                Manager2D.DrawManager.drawTextCentered(FontId, Text, Position, Util.setAlpha(TextColor, TextColor.A / 255f * alpha), 0, Vector2.One, SpriteEffects.None, Layer);
            }
        }
    }
}
