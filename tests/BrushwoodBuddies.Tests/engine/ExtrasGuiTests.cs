using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.common;
using LORDELOR.managers;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.text;
using LORDELOR.managers.input;
using Microsoft.Xna.Framework;
using Xunit;

namespace BrushwoodBuddies.Tests.engine
{
    /// <summary>GUI elements of the engine the game does not use.</summary>
    public class ExtrasGuiTests
    {
        public ExtrasGuiTests() { ExtrasGame.join(); }

        private class Entry : IListingElement
        {
            public string ListingTitle { get; set; }
            public bool equal(IListingElement other) { return other.ListingTitle == ListingTitle; }
        }

        private class Handler : IListingHandler
        {
            public List<string> Added = new List<string>(), Removed = new List<string>();
            public void notifyElementAdded(IListingElement element) { Added.Add(element.ListingTitle); }
            public void notifyElementRemoved(IListingElement element) { Removed.Add(element.ListingTitle); }
        }

        [Fact]
        public void categoryListingSelectsOneElementAndStacksOpenCategories()
        {
            var handler = new Handler();
            Rectangle box = new Rectangle(0, 0, 100, 20);
            var listing = new CategoryListing(new[] { "A", "B" }, 0, 10f, 20f, 5f, 0, Color.White, 0, box, Color.White, Vector2.Zero, Vector2.Zero, box, Color.White,
                handler, 0, Color.White, new Point(100, 20), 2f, 0, box, Color.White, Color.Yellow, Vector2.Zero, null, -1);
            foreach (string title in new[] { "a1", "a2" }) listing.addElement(0, new Entry { ListingTitle = title });
            listing.addElement(1, new Entry { ListingTitle = "b1" });
            Assert.Equal(new[] { "a1", "a2", "b1" }, handler.Added);
            listing.Listings[0].moveElement(1, 0);

            ListingElement b1 = listing.getElementByData(new Entry { ListingTitle = "b1" });
            listing.navigateToElement(b1);
            Assert.True(listing.SelectedElement == b1 && !listing.Listings[0].Visible);

            ListingElement a1 = listing.Listings[0].Elements[1];
            listing.Listings[0].select(a1);
            Assert.True(listing.SelectedElement == a1 && !b1.IsSelected);
            listing.Listings[0].select(a1); // a second click unselects
            Assert.Null(listing.SelectedElement);

            listing.CategoryButtons[0].IsSelected = true;
            listing.update(ExtrasGame.ms(16));
            Assert.Equal(new Vector2(10, 25), listing.Listings[0].Position);
            Assert.Equal(new Vector2(10, 25 + 22), a1.OriginPosition);
            Assert.Equal(new Vector2(0, 25 + 42 + 5), listing.CategoryButtons[1].OriginPosition); // below the open list of A

            listing.navigateToElement(a1);
            listing.removeSelectedElement();
            Assert.Equal(new[] { "a1" }, handler.Removed);
        }

        [Fact]
        public void labeledSelectorStepsThroughItsStates()
        {
            var arrow = new Button(0, Vector2.Zero, new Point(10, 10), 0) { Source = new Rectangle(0, 0, 10, 10), AltSource = new Rectangle(10, 0, 10, 10) };
            var selector = new LabeledSelector(arrow, arrow, 0, new[] { "easy", "hard_mode", "expert" }, Vector2.Zero, 20, 0);
            selector.RightButton.click();
            Assert.Equal("Hard Mode", selector.Text);
            selector.modify(5);
            Assert.Equal("expert", selector.CurrentState);
            selector.update(ExtrasGame.ms(16));
            Assert.Equal(new Rectangle(10, 0, 10, 10), selector.RightButton.Source); // greyed: no further state to the right
            for (int i = 0; i < 3; i++) selector.LeftButton.click();
            Assert.Equal("Easy", selector.Text);
        }

        [Fact]
        public void hoveredElementsShowTheirTooltipsAndHideThemOnLeaving()
        {
            TextParser parser = Manager2D.GuiManager.TextParsing;
            Vector2 at = new Vector2(100, 100);
            var annotated = new AnnotatedElement(at, new Point(40, 40), parser, 0, 0, null, 200, 0.1f);
            Rectangle square = new Rectangle(0, 0, 40, 40);
            var icon = new AnnotatedIcon(0, square, 0) { Position = at };
            var label = new AnnotatedLabel(0, 0) { Position = at, Text = "Label" };
            var labeled = new LabeledIcon(0, 0, 0) { Position = at, Source = square, Text = "x" };
            var filling = new FillingIcon(0, 0, square, Color.Gray, square, Color.Red, Rectangle.Empty, UtilFlags.Direction.Up, 0) { Position = at };
            icon.initializeTooltip(parser, null, 0, 0.1f, 200, 0);
            label.initializeTooltip(parser, null, 0, 0.1f, 200, 0);
            labeled.initializeTooltip(parser, null, 0, 0.1f, 200, 0);
            filling.initializeTooltip(parser, null, 0, 0.1f, 200, 0);
            var tooltips = new (Element, Func<TextBlock>)[] { (annotated, () => annotated.Tooltip), (icon, () => icon.Tooltip), (label, () => label.Tooltip), (labeled, () => labeled.Tooltip), (filling, () => filling.Tooltip) };

            foreach (var (element, tooltip) in tooltips)
            {
                var shown = new List<bool>();
                foreach (Vector2 mouse in new[] { -at, -at, at + Vector2.One, -at })
                {
                    MouseHandler.MousePosition = mouse;
                    element.update(ExtrasGame.ms(16));
                    shown.Add(tooltip().IsActive);
                }
                Assert.Equal(new[] { false, false, true, false }, shown);
            }
        }

        [Fact]
        public void arrangerLinesUpItsElementsWithGaps()
        {
            var arranger = new Arranger(new Vector2(10, 10), Arranger.ArrangementType.Vertical, 5f, 0);
            Element small = new Element(Vector2.Zero, new Point(20, 10)), big = new Element(Vector2.Zero, new Point(30, 30)), last = new Element(Vector2.Zero, new Point(10, 5));
            foreach (Element e in new[] { small, big, last }) arranger.Add(e);
            Assert.Equal(new[] { new Vector2(10, 10), new Vector2(10, 25), new Vector2(10, 60) }, arranger.Select(e => e.Position));

            arranger.Arrangement = Arranger.ArrangementType.Horizontal;
            arranger.Remove(small);
            arranger.setPosition(new Vector2(0, 0));
            Assert.Equal(new[] { new Vector2(0, 0), new Vector2(35, 0) }, arranger.Select(e => e.Position));
            Assert.Equal(new Point(45, 30), arranger.Size);
        }

        [Fact]
        public void fillingIconFillsFromItsStartingEdge()
        {
            var expected = new Dictionary<UtilFlags.Direction, Rectangle> { { UtilFlags.Direction.Right, new Rectangle(0, 0, 10, 20) }, { UtilFlags.Direction.Left, new Rectangle(30, 0, 10, 20) },
                { UtilFlags.Direction.Down, new Rectangle(0, 0, 40, 5) }, { UtilFlags.Direction.Up, new Rectangle(0, 15, 40, 5) } };
            foreach (var direction in expected.Keys)
            {
                var icon = new FillingIcon(0, 0, new Rectangle(0, 0, 40, 20), Color.Gray, new Rectangle(40, 0, 40, 20), Color.Red, Rectangle.Empty, direction, 0);
                Assert.Equal(0, icon.CurrentFullSource.Width * icon.CurrentFullSource.Height); // starts empty
                icon.Progress = 0.25f;
                Assert.Equal(expected[direction], icon.CurrentFullSource);
                Assert.Equal(40 * 20 * 3 / 4, icon.CurrentEmptySource.Width * icon.CurrentEmptySource.Height);
            }
        }
    }
}
