/*
 * Per-board tutorial text for the first campaign. setTutorial picks the text for BoardIndex from
 * the mouse or gamepad text set; it runs on board creation and again whenever the primary input
 * switches. update places the text box left of the board. When the box would start off-screen, it
 * stays hidden until the mouse nears the left edge or ShowTutorialFull is held, then slides in.
 * draw shows a hint icon and label in its place while the box is off-screen.
 */
using LORDELOR;
using LORDELOR.common;
using LORDELOR.managers.draw;
using LORDELOR.managers.gui.text;
using LORDELOR.managers.input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrushwoodBuddies.lib.managers.gui
{
    public class TutorialManager
    {
        /// <summary>
        /// The current onscreen tutorial displayed. -1 if none.
        /// </summary>
        public int TutorialIndex;
        public Vector2 Position;
        public TextBlock Text;
        public Dynamic Slide;
        public Dynamic HintShake;

        /// <summary>
        /// The largest left overshoot plus slide zone seen while the box sticks out. It is reset to
        /// 0 once the box fits.
        /// </summary>
        public float LeftOver;

        /// <summary>
        /// Last update's input mode, used to detect a switch.
        /// </summary>
        public bool WasInGamepadMode;

        public TutorialManager()
        {
            TutorialIndex = -1;
            Position = Vector2.Zero;
            Text = new TextBlock(M.Gui.TextParsing, Color.White, new TextBackground3x3(new Point4(20, 20, 20, 20), 9, new Vector2(508, 459), new Point(34, 34)), 6, 6);
            Text.UseFixedSizeX = true;
            Text.FixedSize = new Vector2(350, 0);
            Slide = new Dynamic(Dynamic.Style.In, new float[] { 0.0f, 0.8f, 0.9f, 0.95f, 1.0f }, new float[] { 0.05f, 0.03f, 0.02f, 0.01f });
            // Repeats between -1 and 1. draw multiplies it by 3, so the hint bobs up and down by 3
            // pixels.
            HintShake = new Dynamic(Dynamic.Style.Repeated, new float[] { -1f, -0.95f, -0.9f, 0.9f, 0.95f, 1.0f }, new float[] { 0.002f, 0.01f, 0.025f, 0.01f, 0.002f });
            HintShake.ProgressFactor = 16.0f;
            HintShake.activate();
            LeftOver = 0;
            WasInGamepadMode = false;
        }

        /// <summary>
        /// Sets the tutorial text for the newly created board.
        /// </summary>
        public void notifyBoardCreation()
        {
            setTutorial();
        }

        private void setTutorial()
        {
            // Starts with no tutorial, so any other scenario or an out-of-range board leaves it
            // off.
            TutorialIndex = -1;

            if (M.Game.State.ScenarioTypeIndex == (int)game.ScenarioHandler.ScenarioType.Campaign1)
            {
                int boardId = M.Game.State.BoardIndex;

                TextFlag flagToUse = TextFlag.TutorialTextsMouse;
                if (M.Input.IsGamepadPrimaryUse)
                {
                    flagToUse = TextFlag.TutorialTextsGamepad;
                }

                int tutorialTextCount = M.Gui.Localization.getEntryCount(flagToUse);
                // Board ids are 1-based: board 1 uses entry 0, and boards beyond the entry count
                // get no tutorial.
                if (boardId >= 1 && boardId <= tutorialTextCount)
                {
                    TutorialIndex = boardId - 1;

                    var text = M.Gui.Localization.get(flagToUse, TutorialIndex);
                    // no tutorial in case there is no text for this input mode
                    if (text == null || text.Length == 0)
                    {
                        TutorialIndex = -1;
                        return;
                    }

                    Text.setText(text);
                }
            }
        }

        public void update(GameTime gameTime)
        {
            var isGamepad = M.Input.IsGamepadPrimaryUse;
            // The comparison happens before WasInGamepadMode is stored. Because it starts false, a
            // first update in gamepad mode also reloads the text.
            if (isGamepad != WasInGamepadMode)
            {
                setTutorial();
            }
            WasInGamepadMode = isGamepad;

            if (TutorialIndex >= 0)
            {
                Slide.update(gameTime);
                HintShake.update(gameTime);

                Text.update(gameTime);

                // default: middle left
                Vector2 target = new Vector2(M.Map.Board.Tiles.Tiles[0].BodilyPart.Position.X / 2 - Text.UsedSize.X / 2 - 40, M.Screen.RealScreenSizeHalf.Y - Text.UsedSize.Y / 2) + new Vector2(0, 0);
                float zone = M.Params.TutorialSlideZone;
                if (M.Gui.IsIngameInteractionAllowed)
                {
                    bool keepShowing = false;
                    // check if it should slide out of the way
                    if (target.X < 0)
                    {
                        bool slideTriggered = (!isGamepad && MouseHandler.MousePosition.X <= zone)
                            || (isGamepad && M.Input.isActive(ActionName.ShowTutorialFull));
                        if (slideTriggered)
                        {
                            // Only starts when idle and not fully shown. A reversed slide is
                            // swapped forward, otherwise it restarts from the beginning.
                            if (!Slide.Active && Slide.Current < 1)
                            {
                                if (Slide.IsSwapped)
                                {
                                    Slide.swap(true);
                                }
                                else
                                {
                                    Slide.reset(true);
                                }
                            }
                            // stop deactivation
                            keepShowing = true;
                        }
                    }
                    // ... or back
                    if (!keepShowing
                        && ((!isGamepad && MouseHandler.MousePosition.X > zone)
                        || (isGamepad && !M.Input.isActive(ActionName.ShowTutorialFull))))
                    {
                        // Slides back only after the slide-in has finished and is not already
                        // reversed.
                        if (Slide.IsEnded && !Slide.IsSwapped)
                        {
                            Slide.swap(true);
                        }
                    }
                }

                if (target.X < 0)
                {
                    // Continuing the example with zone 50: LeftOver becomes 115. At Slide 1 the
                    // box moves to -65 + 165 = 100; at Slide 0 it stays at -65, fully transparent.
                    LeftOver = LeftOver.max(-target.X + zone);
                    target += new Vector2(Slide.Current * (LeftOver + zone), 0);
                    // The text alpha also follows the craft button's fade-in.
                    Text.CombinedAlpha = Slide.Current * M.Gui.IngameMenu.CraftButton.FadeIn.Current;
                }
                else
                {
                    LeftOver = 0.0f;
                    Text.CombinedAlpha = M.Gui.IngameMenu.CraftButton.FadeIn.Current;
                }

                Text.setPosition(target);
            }
        }

        public void draw(GameTime gameTime)
        {
            // Trailer mode suppresses drawing only. update still runs.
            if (TutorialIndex >= 0 && !M.Params.TrailerVersion)
            {
                Text.draw(gameTime);

                // The hint fades opposite to the slide (alpha 1 - Slide). Its icon matches the
                // current input mode, and the tilted label sits 33 pixels below it.
                if (Text.Position.X < 0)
                {
                    var hintPos = new Vector2(10, Text.Position.Y + Text.UsedSize.Y / 2 - 30);
                    M.Draw.draw(
                        TextureName.Interface,
                        hintPos + new Vector2(0, HintShake.Current * 3),
                        new Rectangle?(
                            (M.Input.IsGamepadPrimaryUse
                                ? new Rectangle(932, 772, 49, 49)
                                : new Rectangle(497, 562, 49, 49))
                        ),
                        new Color(1f, 1f, 1f, 1.0f - Slide.Current),
                        0.0f,
                        Vector2.Zero,
                        Vector2.One,
                        Text.Layer);
                    var textDescr = new TextFontDescriptor(
                        0,
                        M.Gui.Localization.get(TextFlag.Labels, 16));
                    M.Draw.drawTextCentered(
                        textDescr.Font,
                        textDescr.Text,
                        hintPos + new Vector2(textDescr.Bounds.X / 2 - 6, 33),
                        new Color(1f, 1f, 1f, 1.0f - Slide.Current),
                        -0.02f * UtilMath.Rotation360,
                        Vector2.One,
                        SpriteEffects.None,
                        Text.Layer,
                        2,
                        new Color(18, 24, 33)
                        );
                }
            }
        }
    }
}
