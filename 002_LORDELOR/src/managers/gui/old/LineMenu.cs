/*
 * Shows a toggleable vertical menu of named lines, each of which may hold a list of options, and
 * moves a highlight through them from input actions. Subclasses supply Lines by overriding
 * initializeLines, which the constructor calls, and may override enter. While the menu is visible,
 * handleInputs moves the current line with up/down, cycles that line's option with left/right, and
 * calls enter when an enter action exists. update clears every line's Navigated flag, so the flag
 * marks option changes made since the previous update.
 */
using System;
using LORDELOR.agent;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.managers.gui.old
{
    public class LineMenu : InterfaceElement
    {
       
        public int ActionToggleId;

        /* index   0  1     2    3    4     */
        /* desc.   Up,Right,Down,Left,Enter */
        /* if array is sizeof 4 there is no Enter action */
        public int[] ActionUpRightDownLeftEnterIds;

        public float SpaceBetweenLines;

        public Color NormalColor, HighlightColor;

        /// <summary>
        /// Left null unless initializeLines assigns it, in which case update, doDraw and navigation
        /// throw NullReferenceException.
        /// </summary>
        public Line[] Lines;

        public int CurrentLine;

        public bool HasEnter = false;

        public LineMenu(Vector2 position, object fontId, int layer, float spaceBetweenLines, Color normalColor, Color highlightColor, int actionToggleId, int[] actionUpRightDownLeftEnterIds)
            : base("linemenu", null, new BodilyInterface(position.X, position.Y, 1, 1), new Visual(new Visual.BasicProperties( fontId, "", layer )))
        {
            this.SpaceBetweenLines = spaceBetweenLines;
            this.NormalColor = normalColor;
            this.HighlightColor = highlightColor;
            this.ActionToggleId = actionToggleId;
            this.ActionUpRightDownLeftEnterIds = actionUpRightDownLeftEnterIds;
            this.CurrentLine = 0;
            // Five or more ids enable Enter; with fewer than four ids, handleInputs indexes past
            // the array while the menu is visible.
            this.HasEnter = ActionUpRightDownLeftEnterIds.Length >= 5;

            // Runs inside this constructor, before any subclass constructor body, so an override
            // can rely only on field initializers and the fields set above.
            initializeLines();
        }

        protected virtual void initializeLines()
        {
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            foreach (var line in Lines)
            {
                line.Navigated = false;
            }
        }

        public override void doDraw(GameTime gameTime)
        {
            base.doDraw(gameTime);

            for (int i = 0; i < Lines.Length; i++)
            {
                drawLine(Lines[i].Name, i);
            }   
        }

        protected void drawLine(String text, int line)
        {
            Vector2 position = new Vector2(BodilyPart.Position.X, BodilyPart.Position.Y + line * SpaceBetweenLines);
            // The measured size drives a backing strip of the white pixel tinted black at 0.8
            // alpha, scaled to the text width plus 10 and starting 5 to the left, which leaves 5
            // pixels of margin on each side.
            Vector2 textSize = UtilText.measure(VisualPart.Font, text);

            /* background */
            Manager2D.DrawManager.draw(Manager2D.DrawManager.Textures.WhitePixel, new Vector2(position.X - 5, position.Y), null, new Color(0f, 0f, 0f, 0.8f), 0, Vector2.Zero, new Vector2(textSize.X + 10, textSize.Y), SpriteEffects.None, VisualPart.Layer);

            /* text */
            Manager2D.DrawManager.drawText(VisualPart.Font, text, position, ( line == CurrentLine ) ? HighlightColor : NormalColor, VisualPart.Layer );
        }

        public override void handleInputs(GameTime gameTime)
        {
            if (Manager2D.InputManager.isActive(ActionToggleId))
            {
                this.Visible = !this.Visible;
            }

            if (Visible)
            {
                // Up is checked first, so when up and down are both active only up applies.
                if (Manager2D.InputManager.isActive(ActionUpRightDownLeftEnterIds[0]))
                {
                    navigateMenu(-1);
                }
                else if (Manager2D.InputManager.isActive(ActionUpRightDownLeftEnterIds[2]))
                {
                    navigateMenu(+1);
                }

                if (Manager2D.InputManager.isActive(ActionUpRightDownLeftEnterIds[3]) || Manager2D.InputManager.isActive(ActionUpRightDownLeftEnterIds[1]))
                {
                    // When left and right are both active, right wins.
                    bool plus = Manager2D.InputManager.isActive(ActionUpRightDownLeftEnterIds[1]);
                    navigateSubMenu(plus ? + 1 : -1 );
                }

                if (HasEnter && Manager2D.InputManager.isActive(ActionUpRightDownLeftEnterIds[4]))
                {
                    enter();
                }
            }
        }

        public virtual void enter()
        {
        }

        public void navigateMenu(int offset)
        {
            // The offset and the bounds 0 and Lines.Length-1 are passed to UtilMath.rotateInt.
            this.CurrentLine = UtilMath.rotateInt(this.CurrentLine, offset, 0, this.Lines.Length-1);
        }

        public void navigateSubMenu(int offset)
        {
            this.Lines[this.CurrentLine].navigateMenu(offset);
        }

        public class Line
        {
            public String Name;

            public String[] Options;
            public int CurrentOption;
            /// <summary>
            /// Set by navigateMenu and cleared by LineMenu.update.
            /// </summary>
            public bool Navigated;

            public Line(String name)
            {
                this.Name = name;
                this.CurrentOption = 0;
                this.Navigated = false;
            }

            public Line(String name, String[] options)
            {
                this.Name = name;
                this.Options = options;
                this.CurrentOption = 0;
                this.Navigated = false;
            }

            public void navigateMenu(int offset)
            {
                // A line without options ignores left/right and leaves Navigated unchanged.
                if (this.Options != null)
                {
                    this.CurrentOption = UtilMath.rotateInt(this.CurrentOption, offset, 0, this.Options.Length - 1);
                    this.Navigated = true;
                }
            }
        }
    }
}
