using System.Collections.Generic;
using System.Linq;
using LORDELOR.agent;
using LORDELOR.common;
using LORDELOR.managers;
using LORDELOR.managers.draw;
using LORDELOR.managers.gui.old;
using LORDELOR.managers.gui.textbox;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BrushwoodBuddies.Tests.engine
{
    /// <summary>Old interface elements, text boxes, conversations, intro and control hints the game does not use.</summary>
    public class ExtrasOldGuiTests
    {
        public ExtrasOldGuiTests() { ExtrasGame.join(); }

        private static VisualFill3x3 fill()
        {
            return new VisualFill3x3(new Visual.BasicProperties(0, 0), new VisualFill3x3.FillProperties(Vector2.Zero, new Point(8, 8), Color.Black, 1));
        }

        private static InterfaceElement box(int width, int height)
        {
            return new InterfaceElement("box", null, new BodilyInterface(0, 0, width, height), null);
        }

        [Fact]
        public void dialogCentersOnTheScreenAndEnterPressesItsFirstButton()
        {
            var buttons = new Dialog.ButtonDescriptor(null, new Point(80, 30), 10, 0, new Visual(new Visual.EffectProperties(), 0), null, null, -1, -1);
            var dialog = new Dialog("dialog", null, 200, fill(), 3, new List<InterfaceElement> { box(300, 100) }, new[] { "Yes", "No" }, Manager2D.DrawManager.Fonts.get(0), false, buttons);
            Point screen = Manager2D.ScreenManager.RealScreenSize; // 300 x (100 + 40)
            Assert.Equal(new Vector2(screen.X / 2 - 150, screen.Y / 2 - 70), dialog.BodilyPart.Position);

            InputTests.press();
            InputTests.press(Keys.Enter);
            dialog.handleInputs(ExtrasGame.ms(16));
            InputTests.press();
            Assert.Equal(0, dialog.ClickedButton);
        }

        [Fact]
        public void oldElementsLayOutTheirContentAndSlideTextsRunOut()
        {
            InterfaceElement[] cells = { box(20, 10), box(20, 10), box(20, 10) };
            new ContainerMatrix("matrix", cells, new Vector2(10, 10), UtilFlags.Direction.Down, 2, 5f);
            Assert.Equal(new[] { new Vector2(10, 10), new Vector2(35, 10), new Vector2(10, 25) }, cells.Select(c => c.BodilyPart.Position));
            cells = new[] { box(20, 10), box(20, 10), box(20, 30), box(20, 10), box(20, 10) };
            new ContainerMatrix("matrix", cells, Vector2.Zero, UtilFlags.Direction.Down, 2, 5f);
            Assert.Equal(new[] { new Vector2(0, 15), new Vector2(0, 50) }, new[] { cells[2].BodilyPart.Position, cells[4].BodilyPart.Position }); // each row as high as its highest cell

            var label = new LabelLine(0, 0, new Rectangle(0, 0, 24, 24), new Point(8, 8), new Vector2(50, 50), "Hello", Color.White, new Point4(2, 3, 4, 5), 0);
            label.update(ExtrasGame.ms(16));
            Vector2 text = Manager2D.DrawManager.Fonts.get(0).MeasureString("Hello");
            Assert.Equal(new Point((int)text.X + 8, (int)text.Y + 6), label.BodilyPart.Size);

            var slides = new OldSlideTextHandler(0, new Vector2(0, -30), 10f, 0);
            slides.addSlideText(new Vector2(100, 100), "+5");
            slides.update(ExtrasGame.ms(16));
            Assert.Equal(new Vector2(100, 90), slides.SlideTexts[0].Position);
            for (int i = 0; i < 2; i++) slides.update(ExtrasGame.ms(16));
            Assert.Empty(slides.SlideTexts); // arrived and gone
        }

        [Fact]
        public void textConversationRevealsItsBoxesAndFollowsItsHierarchy()
        {
            SpriteFont font = Manager2D.DrawManager.Fonts.get(0);
            var boxes = Enumerable.Range(0, 3).Select(i => new TextBox(i, new List<TextSection> { new TextSection("Hello", Color.White, font, 200, 0, 0, 0, false, true, false) },
                fill(), Vector2.Zero, Point.Zero, 0, null, null)).ToList();
            var conversation = new TextConversation(7, boxes, new List<HierarchieEntry> { new HierarchieEntry(0, 1), new HierarchieEntry(1, 2) }, true);
            conversation.applyConfiguration(new TextConfiguration(new TextBoxConfiguration(false, Color.Navy, null, new Point(8, 8), 10, new Vector2(40, 60), 4, 1f, 0, 1),
                new TextSectionConfiguration(Color.Yellow, font, 120, 0, 0, 2, false, true, false)));
            Assert.Equal(new Vector2(40, 60), boxes[2].Position);
            Assert.Equal(120, boxes[2].textSections[0].SectionWidth);
            var log = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                conversation.assignDelegationToTextBox(i, (TextBox.DelegateAppeared)((c, b) => log.Add("+" + b.TextboxId)));
                conversation.assignDelegationToTextBox(i, (TextBox.DelegateClosed)((c, b, option) => log.Add("-" + b.TextboxId)));
            }

            conversation.show();
            conversation.update(ExtrasGame.ms(20));
            Assert.Equal(0.4f, boxes[0].Progress, 3);
            Assert.Equal("He", boxes[0].textSections[0].CurrentProgressText);
            conversation.checkOkay(); // not skipable after the configuration: waits for the text
            Assert.Empty(log);
            conversation.update(ExtrasGame.ms(30));
            Assert.Equal("Hello", boxes[0].textSections[0].CurrentProgressText);
            conversation.checkOkay();
            Assert.Equal(new[] { "+1", "-0" }, log);

            conversation.ProgressSkipable = true;
            conversation.checkOkay(); // skips the reveal of the second box
            Assert.True(boxes[1].IsFullyProgressed);
            for (int i = 0; i < 3; i++) conversation.checkOkay();
            Assert.Equal(new[] { "+1", "-0", "+2", "-1", "-2" }, log);
            Assert.False(conversation.Visible); // the last box ends it

            boxes[0].updateText(new List<TextSection> { new TextSection("Bye", Color.White, font, 200, 0, 0, 0, false, true, false) });
            boxes[0].reset(true);
            boxes[0].update(ExtrasGame.ms(20));
            Assert.Equal("By", boxes[0].textSections[0].CurrentProgressText); // a new text is revealed as the first
        }

        [Fact]
        public void controlHintsDrawTheirPieceOfTheSheet()
        {
            var hints = new ControlHintHandler(null, '#', 0);
            DrawManager draw = Manager2D.DrawManager;
            var queue = new DrawTests.QueueDrawManager();
            try
            {
                Manager2D.DrawManager = queue;
                hints.drawHint(ControlHintHandler.HintType.DPadRight, new Vector2(5, 5), 2f, 0.5f, 0);
            }
            finally
            {
                Manager2D.DrawManager = draw;
            }
            var drawn = (DrawTextureParams)Assert.Single(queue.Queue);
            Assert.Equal(new Rectangle(74, 47, 37, 37), drawn.Source); // the second of the D-pad row
            Assert.Equal(new Vector2(18.5f), drawn.Origin);
        }
    }
}
