/*
 * Maps controller, mouse and keyboard hint kinds to rectangles on one sprite sheet and draws them.
 * The constructor fills Sources, partly by hand and partly as rows of equal frames laid out to the
 * right of a base frame. It then derives an origin for each rectangle and creates one shared
 * TextBlock. The single-hint overload draws one icon. The text overloads pass down to the longest
 * one, which puts the text on the shared TextBlock and draws it in the same call.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.managers.gui.text;
using Microsoft.Xna.Framework.Input;
using LORDELOR.common;

namespace LORDELOR.managers.gui.old
{
    public class ControlHintHandler
    {
        public enum HintType
        {
            Y, B, A, X, LT, RT, LB, RB, DPad, DPadUp, DPadRight, DPadDown, DPadLeft, Back, Start,
            BackShortText, StartShortText, BackLongText, StartLongText,
            Thumb, ThumbUp, ThumbRight, ThumbDown, ThumbLeft, ThumbPress, ThumbUpWithArrow, ThumbRightWithArrow, ThumbDownWithArrow, ThumbLeftWithArrow,
            LThumb, LThumbUp, LThumbRight, LThumbDown, LThumbLeft, LThumbPress, LThumbUpWithArrow, LThumbRightWithArrow, LThumbDownWithArrow, LThumbLeftWithArrow,
            RThumb, RThumbUp, RThumbRight, RThumbDown, RThumbLeft, RThumbPress, RThumbUpWithArrow, RThumbRightWithArrow, RThumbDownWithArrow, RThumbLeftWithArrow,
            Mouse, MouseLeft, MouseRight, MouseMiddle, Key, KeyDelete, Shift, Control
        }

        /// <summary>
        /// The enum's count sizes Sources, and each value's declaration position is its array
        /// index. The numeric ranges in calculateSources depend on that order.
        /// </summary>
        public static HintType[] HintTypes = (HintType[])Enum.GetValues(typeof(HintType));

        public Texture2D UsedTexture;
        public char Replacement;
        public Rectangle[] Sources;
        public Vector2[] Origins;

        public TextBlock Text;

        public ControlHintHandler(Texture2D controlTexture, char replacement, int fontId)
        {
            UsedTexture = controlTexture;
            Replacement = replacement;
            // Sources must be filled before calculateOrigins reads them.
            calculateSources();
            calculateOrigins();

            // One TextBlock serves every text drawHint call, so each call overwrites the previous
            // text.
            Text = new TextBlock(Manager2D.GuiManager.TextParsing, Color.White, fontId, 0);
            Text.IsBoxCentered = true;
        }

        private void calculateSources()
        {
            Sources = new Rectangle[HintTypes.Length];
            // The top row of the sheet holds face buttons, triggers and bumpers at fixed pixel
            // positions.
            Sources[(int)HintType.Y] = new Rectangle(0, 0, 50, 45);
            Sources[(int)HintType.B] = new Rectangle(52, 0, 50, 45);
            Sources[(int)HintType.A] = new Rectangle(104, 0, 50, 45);
            Sources[(int)HintType.X] = new Rectangle(156, 0, 50, 45);
            Sources[(int)HintType.LT] = new Rectangle(208, 0, 29, 41);
            Sources[(int)HintType.RT] = new Rectangle(239, 0, 29, 41);
            Sources[(int)HintType.LB] = new Rectangle(270, 0, 49, 20);
            Sources[(int)HintType.RB] = new Rectangle(270, 22, 49, 20);
            Sources[(int)HintType.Back] = new Rectangle(226, 46, 33, 26);
            Sources[(int)HintType.Start] = new Rectangle(261, 46, 33, 26);
            Sources[(int)HintType.BackShortText] = new Rectangle(226, 74, 33, 39);
            Sources[(int)HintType.StartShortText] = new Rectangle(261, 74, 33, 39);
            Sources[(int)HintType.BackLongText] = new Rectangle(226, 120, 78, 26);
            Sources[(int)HintType.StartLongText] = new Rectangle(226, 148, 86, 26);

            Sources[(int)HintType.DPad] = new Rectangle(0, 47, 37, 37);
            // This fills DPadUp to DPadLeft, indices 9 to 12, with the four frames to the right of
            // the DPad frame. Each later row call fills the four values after its base value in
            // the same way, so reordering the enum breaks the mapping.
            calculateSourceRow(Sources[(int)HintType.DPad], 9, 12);

            Sources[(int)HintType.Thumb] = new Rectangle(0, 85, 45, 45);
            calculateSourceRow(Sources[(int)HintType.Thumb], 20, 23);
            Sources[(int)HintType.ThumbPress] = new Rectangle(0, 131, 45, 45);
            calculateSourceRow(Sources[(int)HintType.ThumbPress], 25, 28);
            Sources[(int)HintType.LThumb] = new Rectangle(0, 178, 68, 45);
            calculateSourceRow(Sources[(int)HintType.LThumb], 30, 33);
            Sources[(int)HintType.RThumb] = new Rectangle(0, 224, 68, 45);
            calculateSourceRow(Sources[(int)HintType.RThumb], 40, 43);

            Sources[(int)HintType.LThumbPress] = new Rectangle(0, 270, 68, 45);
            calculateSourceRow(Sources[(int)HintType.LThumbPress], 35, 38);
            Sources[(int)HintType.RThumbPress] = new Rectangle(0, 316, 68, 45);
            calculateSourceRow(Sources[(int)HintType.RThumbPress], 45, 48);

            //   <SubTexture name="Mouse" x="0" y="359" width="29" height="36" />
            Sources[(int)HintType.Mouse] = new Rectangle(0, 359, 29, 36);
            //   <SubTexture name="MouseLeft" x="30" y="359" width="29" height="36" />
            Sources[(int)HintType.MouseLeft] = new Rectangle(30, 359, 29, 36);
            //   <SubTexture name="MouseRight" x="60" y="359" width="29" height="36" />
            Sources[(int)HintType.MouseRight] = new Rectangle(60, 359, 29, 36);
            //   <SubTexture name="MouseMiddle" x="90" y="359" width="29" height="36" />
            Sources[(int)HintType.MouseMiddle] = new Rectangle(90, 359, 29, 36);
            //   <SubTexture name="Key" x="0" y="395" width="48" height="45" />
            Sources[(int)HintType.Key] = new Rectangle(0, 395, 48, 45);
            //   <SubTexture name="KeyDelete" x="49" y="395" width="48" height="45" />
            Sources[(int)HintType.KeyDelete] = new Rectangle(49, 395, 48, 45);
            //   <SubTexture name="Shift" x="931" y="395" width="97" height="45" />
            Sources[(int)HintType.Shift] = new Rectangle(931, 395, 97, 45);
            //   <SubTexture name="Control" x="0" y="533" width="48" height="45" />
            Sources[(int)HintType.Control] = new Rectangle(0, 533, 48, 45);
        }

        private void calculateSourceRow(Rectangle initialSource, int from, int to)
        {
            // Writes to - from + 1 frames, each one base width further right with no gap. E.g.
            // DPad (0, 47, 37, 37) gives x = 37, 74, 111 and 148 for indices 9 to 12.
            for (int i = 0; i <= to - from; i++)
            {
                Sources[from + i] = new Rectangle(initialSource.X + (i + 1) * initialSource.Width, initialSource.Y, initialSource.Width, initialSource.Height);
            }
        }

        private void calculateOrigins()
        {
            Origins = new Vector2[Sources.Length];
            for (int i = 0; i < Origins.Length; i++)
            {
                // Each origin is derived from its source rectangle by UtilMath.half and serves as
                // the pivot for position and scale in drawHint.
                Origins[i] = UtilMath.half(Sources[i]);
            }
        }

        public void drawHint(HintType hint, Vector2 position, float scale, float alpha, int layer)
        {
            // A white tint with the given alpha keeps the sheet's colors and changes only opacity;
            // rotation is 0 and scale is uniform.
            Manager2D.DrawManager.draw(UsedTexture,
                position,
                Sources[(int)hint],
                new Color(1f, 1f, 1f, alpha),
                0,
                Origins[(int)hint],
                new Vector2(scale),
                SpriteEffects.None,
                layer);
        }

        public void drawHint(HintType hint, SpriteFont font, string text, Color textColor, Vector2 position, float scale, float alpha, int layer)
        {
            // Wraps the single hint in an array and passes it down to the array overload.
            drawHint(new HintType[] { hint }, font, text, textColor, position, scale, alpha, layer);
        }

        public void drawHint(HintType[] hints, SpriteFont font, string text, Color textColor, Vector2 position, float scale, float alpha, int layer)
        {
            // Supplies a fully transparent background and zero padding as defaults.
            drawHint(hints, font, text, new Color(0, 0, 0, 0), textColor, Vector2.Zero, position, scale, alpha, layer);
        }

        public void drawHint(HintType[] hints, SpriteFont font, string text, Color backgroundColor, Color textColor, Vector2 padding, Vector2 position, float scale, float alpha, int layer)
        {
            // paddingAsSize defaults to false.
            drawHint(hints, font, text, backgroundColor, textColor, padding, false, position, scale, alpha, layer);
        }

        public void drawHint(HintType[] hints, SpriteFont font, string text, Color backgroundColor, Color textColor, Vector2 padding, bool paddingAsSize, Vector2 position, float scale, float alpha, int layer)
        {
            // Layer and alpha are set before the text, so this call's values apply to it.
            Text.Layer = layer;
            Text.ForegroundAlpha = alpha;
            Text.setText(position, text);
            // update and draw run at once with a null GameTime, so the text is drawn during this
            // call rather than in a later frame.
            Text.update(null);
            Text.draw(null);
        }
    }
}
