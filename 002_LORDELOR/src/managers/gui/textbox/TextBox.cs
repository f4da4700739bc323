/*
 * Shows a stack of text sections inside a padded background box and reveals their characters one
 * by one as game time passes. Text is replaced through the updateText overloads, which recompute
 * the total character count and box size, resize the bodily and visual parts, and then call reset
 * to rebuild the reveal state. Each update call advances a single character pointer across all
 * sections, and updateProgress maps that pointer onto each section's own progress. Once the text
 * is fully revealed, sections with several variants can be switched or rotated, and evaluateOption
 * hands the current variant indices to an option evaluator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;

using LORDELOR;
using LORDELOR.common;
using LORDELOR.managers.gui.old;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;

namespace LORDELOR.managers.gui.textbox
{
    public class TextBox : InterfaceElement
    {
        /// <summary>
        /// Turning the box visible while it is progressable rewinds the reveal pointer to zero.
        /// show writes the backing field directly, so it skips this rewind.
        /// </summary>
        public bool _Visible {
            get {
                return _visible;
            }
            set {
                _visible = value;
                if (progressable && _visible) {
                    progressCharPointer = 0;
                }
            }
        }
        public Vector2 Position {
            get {
                return BodilyPart.Position;
            }
            set {
                BodilyPart.Position = value;
            }
        }
        public int TextLayer {
            get {
                return textLayer;
            }
        }
        /// <summary>
        /// Fraction of all characters revealed so far. For example, 30 of 120 characters gives
        /// 0.25.
        /// </summary>
        public float Progress {
            get {
                return (float)progressCharPointer / textLength;
            }
        }
        public bool IsFullyProgressed {
            get {
                return (progressCharPointer == textLength);
            }
        }
        public int ProgressInterval {
            get {
                return _progressIntervall;
            }
            set {
                // Values below 1 are raised to 1, so each revealed character costs at least one
                // millisecond in update.
                _progressIntervall = (value > 0 ? value : 1);
            }
        }
        public bool Progressable {
            get {
                return progressable;
            }
        }
        public float Transparency {
            get {
                return VisualPart.TextureColor.A / 255f;
            }
            set {
                // The byte channels are divided by 255 because this Color constructor takes
                // floats. The background alpha goes through UtilMath.force(value, 0, 1), but the
                // sections receive value as given. update overwrites the section alphas each frame
                // with the background alpha anyway.
                VisualPart.TextureColor = new Color(VisualPart.TextureColor.R / 255f, VisualPart.TextureColor.G / 255f, VisualPart.TextureColor.B / 255f, UtilMath.force(value, 0, 1));
                foreach (TextSection section in textSections) {
                    section.ForegroundColor = new Color(section.ForegroundColor.R / 255f, section.ForegroundColor.G / 255f, section.ForegroundColor.B / 255f, value);
                }
            }
        }
        public int Width {
            get {
                return _width;
            }
        }
        public int Height {
            get {
                return _height;
            }
        }
        public bool HasOptions {
            get {
                return (optionEvaluator != null);
            }
        }
        /// <summary>
        /// Lists, in section order, the ids of sections that have a non-negative id and more than
        /// one variant.
        /// </summary>
        public int[] OptionIds {
            get {
                List<int> result = new List<int>();
                foreach (TextSection section in textSections) {
                    if (section.Id >= 0 && section.VariantCount > 1) {
                        result.Add(section.Id);
                    }
                }
                return result.ToArray();
            }
        }
        public int TextboxId {
            get {
                return textboxId;
            }
        }
        private bool _visible;

        private int textLayer;
        private int _progressIntervall;
        private bool progressable;
        /// <summary>
        /// Number of characters revealed across all sections combined, running from 0 to
        /// textLength.
        /// </summary>
        private int progressCharPointer;
        /// <summary>
        /// Pointer value last pushed into the sections. A value of -1 forces updateProgress to
        /// rewrite every partial section.
        /// </summary>
        private int cachedProgressCharPointer;
        /// <summary>
        /// Milliseconds accumulated in update that have not yet been spent on revealing a
        /// character.
        /// </summary>
        private int progressSpeedCounter;
        public List<TextSection> textSections;
        /// <summary>
        /// Sum of TrueTextLength over textSections, recomputed by updateText.
        /// </summary>
        private int textLength;
        public Point Padding;
        private int _width;
        private int _height;

        /// <summary>
        /// Section ids used by rotateVariantOfSections and evaluateOption. When it is built by
        /// default, any slot whose section has a negative id stays 0.
        /// </summary>
        private int[] defaultSelectionSet;
        private OptionEvaluator optionEvaluator;

        private int textboxId;

        // delegates
        public DelegateAppeared AppearingCall;
        /// <summary>
        /// These delegates are stored here but never invoked within this class.
        /// </summary>
        public DelegateClosed ClosingCall;
        public delegate void DelegateAppeared(TextConversation conversation, TextBox textBox);
        public delegate void DelegateClosed(TextConversation conversation, TextBox textBox, int optionId);


        /// <summary>
        /// This is the only constructor that assigns textboxId and the delegates. The other
        /// constructors pass the textboxId field, which still holds its default of 0 at that point.
        /// </summary>
        public TextBox(int id, List<TextSection> sections, LORDELOR.agent.VisualFill3x3 visual, Vector2 position,
                       Point padding, int textLayer, DelegateAppeared appearingCall, DelegateClosed closingCall) :
                base("textbox_" + id.ToString(), null, new LORDELOR.agent.BodilyInterface(position.X, position.Y, 1, 1), visual)
        {
            init(sections, padding, textLayer, null, null, appearingCall, closingCall, id);
        }
        public TextBox(string name, List<TextSection> sections, LORDELOR.agent.VisualFill3x3 visual, Vector2 position,
                       Point padding, int textLayer) :
                base(name, null, new LORDELOR.agent.BodilyInterface(position.X, position.Y, 1, 1), visual)
        {
            init(sections, padding, textLayer, null, null, null, null, textboxId);
        }
        public TextBox(string name, List<TextSection> sections, LORDELOR.agent.Visual visual, Vector2 position,
                       Point padding, int textLayer) :
                base(name, null, new LORDELOR.agent.BodilyInterface(position.X, position.Y, 1, 1), visual)
        {
            init(sections, padding, textLayer, null, null, null, null, textboxId);
        }
        public TextBox(string name, TextSection text, LORDELOR.agent.VisualFill3x3 visual, Vector2 position,
                       Point padding, int textLayer) :
                base(name, null, new LORDELOR.agent.BodilyInterface(position.X, position.Y, 1, 1), visual)
        {
            init(new List<TextSection> { text}, padding, textLayer, null, null, null, null, textboxId);
        }
        /// <summary>
        /// progressable stays false until updateText returns, so the reset inside updateText does
        /// no progress work during construction. The selection set must be built before updateText,
        /// because both read the sections.
        /// </summary>
        private void init(List<TextSection> sections, Point padding, int textLayer,
                          int[] defaultSelectionSet, OptionEvaluator optionEvaluator,
                          DelegateAppeared appearingCall, DelegateClosed closingCall, int id)
        {
            _Visible = false;
            textboxId = id;
            AppearingCall = appearingCall;
            ClosingCall = closingCall;

            this.textLayer = textLayer;
            this.Padding = padding;
            if (defaultSelectionSet != null) {
                this.defaultSelectionSet = defaultSelectionSet;
            }
            else {
                // One slot per section, filled from sections that have a non-negative id.
                this.defaultSelectionSet = new int[sections.Count];
                for (int i = 0; i < this.defaultSelectionSet.Length; i++) {
                    if (sections.ElementAt(i).Id >= 0) {
                        this.defaultSelectionSet[i] = sections.ElementAt(i).Id;
                    }
                }
            }
            this.optionEvaluator = optionEvaluator;

            updateText(sections);
            progressable = true;
        }


        /// <summary>
        /// The casts require the box to have been built with a VisualFill3x3 visual. Setting
        /// Transparency also updates the current sections' alpha before each section applies the
        /// configuration itself.
        /// </summary>
        public void applyConfiguration(TextConfiguration config)
        {
            ((LORDELOR.agent.VisualFill3x3)VisualPart).BackgroundColor = config.BackgroundColor;
            VisualPart.Texture = config.BackgroundFillTexture;
            ((LORDELOR.agent.VisualFill3x3)VisualPart).BackgroundFillTextureSquareSize = config.BackgroundFillTextureSquareSize;
            ProgressInterval = config.ProgressInterval;
            Position = config.Position;
            VisualPart.Layer = config.BackgroundLayer;
            textLayer = config.TextLayer;
            Transparency = config.Transparency;
            foreach (TextSection section in textSections) {
                section.applyConfiguration(config);
            }
        }

        /// <summary>
        /// Rebuilds the global pointer from the sections' own progress instead of restarting it.
        /// For example, sections at progress 5 and 3 give a pointer of 8. The sections are then
        /// zeroed, and updateProgress reapplies the pointer. The cached value of -1 makes sure
        /// partial sections get rewritten.
        /// </summary>
        public void reset(bool visible)
        {
            _Visible = visible;
            if (progressable) {
                progressSpeedCounter = 0;
                progressCharPointer = 0;
                foreach (TextSection section in textSections) {
                    progressCharPointer += section.Progress;
                    section.Progress = 0;
                }
                cachedProgressCharPointer = -1;
                updateProgress();
            }
        }

        /// <summary>
        /// Nothing happens while the box is hidden, so neither the reveal nor the drawing state
        /// advances.
        /// </summary>
        public override void update(GameTime gameTime)
        {
            if (_Visible) {
                base.update(gameTime);
                foreach (TextSection section in textSections) {
                    // Each frame, the section text alpha follows the background's alpha, or 255
                    // when there is no visual part.
                    section.ForegroundColor = new Color(section.ForegroundColor.R, section.ForegroundColor.G, section.ForegroundColor.B,
                                                        (VisualPart == null ? 255 : VisualPart.TextureColor.A));
                }

                if (progressable && progressCharPointer < textLength) {
                    // Fractional milliseconds are dropped by the int cast. For example, with an
                    // interval of 20 ms and 50 ms elapsed, the loop reveals 2 characters and
                    // carries 10 ms over. Time stops accumulating once the text is complete.
                    progressSpeedCounter += (int)(gameTime.ElapsedGameTime.TotalMilliseconds);
                    while (progressSpeedCounter >= ProgressInterval &&
                           progressCharPointer < textLength) {

                        progressSpeedCounter -= ProgressInterval;
                        progressCharPointer++;
                        updateProgress();
                    }
                }
            }
        }

        /// <summary>
        /// Walks the sections with a running end offset. Sections that end at or before the pointer
        /// are marked complete, and the others get the pointer minus their start offset. For
        /// example, with lengths 10 and 20 and a pointer of 14, the first section is complete and
        /// the second gets progress 4.
        /// </summary>
        private void updateProgress()
        {
            if (progressable) {
                int totalLength = 0;
                foreach (TextSection section in textSections) {
                    totalLength += section.TrueTextLength;
                    if (progressCharPointer >= totalLength) {
                        section.setFullyProgressed();
                    }
                    else if (cachedProgressCharPointer != progressCharPointer) {
                        section.Progress = progressCharPointer - (totalLength - section.TrueTextLength);
                    }
                }
                cachedProgressCharPointer = progressCharPointer;
            }
        }

        /// <summary>
        /// Reveals everything at once. The millisecond counter and the cached pointer are left
        /// untouched.
        /// </summary>
        public void setFullyProgressed()
        {
            foreach (TextSection section in textSections) {
                section.setFullyProgressed();
            }
            progressCharPointer = textLength;
        }

        /// <summary>
        /// The background is drawn first by the base call. Sections are then stacked downward from
        /// Position plus Padding, each one offset by the heights of the sections above it.
        /// </summary>
        public override void doDraw(GameTime gameTime)
        {
            if (_Visible) {
                base.doDraw(gameTime);
                Vector2 pos = new Vector2(Padding.X, Padding.Y);
                foreach (TextSection section in textSections) {
                    section.draw(gameTime, Position + pos, TextLayer);
                    pos = new Vector2(pos.X, pos.Y + section.SectionHeight);
                }
            }
        }

        /// <summary>
        /// With no sections, one is created in white using the standard font and a width of 200.
        /// Otherwise the first section's colour, font and paddings are copied, passing SectionWidth
        /// plus SectionPaddingLeft as the width. Only that second path calls show, which reveals
        /// the new text immediately.
        /// </summary>
        public void updateText(string text)
        {
            if (textSections.Count == 0) {
                updateText(new List<TextSection> { new TextSection(text, Color.White, Manager2D.DrawManager.Fonts.StandardFont, 200) });
            }
            else {
                TextSection firstSection = textSections.First();
                updateText(new TextSection(text, firstSection.ForegroundColor, firstSection.Font,
                                           firstSection.SectionWidth + firstSection.SectionPaddingLeft, firstSection.SectionPaddingTop,
                                           firstSection.SectionPaddingLeft));
                show();
            }
        }
        public void updateText(TextSection section)
        {
            // The centering is taken from the current first section, so at least one section must
            // already exist, since First throws on an empty list.
            updateText(new List<TextSection> { section }, textSections.First().Centered, true);
        }
        public void updateText(List<TextSection> sections)
        {
            updateText(sections, false, false);
        }
        /// <summary>
        /// Rebuilds the existing textSections list in place. Any outside reference to the public
        /// list therefore sees the new contents.
        /// </summary>
        public void updateText(List<TextSection> sections, bool centered, bool overwriteCentering)
        {
            // Progress is switched off during the rebuild and restored just before reset, which
            // then works on the new sections and length.
            bool wasProgressable = progressable;
            progressable = false;
            if (textSections == null) {
                textSections = new List<TextSection>();
            }
            else {
                textSections.Clear();
            }
            textLength = 0;
            int heightSum = 0, widthMax = 0;
            foreach (var section in sections) {
                if (overwriteCentering) {
                    section.Centered = centered;
                }
                textSections.Add(section);
                textLength += section.TrueTextLength;
                heightSum += section.SectionHeight;
                widthMax = (section.SectionWidth > widthMax ? section.SectionWidth : widthMax);
            }
            // Size is twice the padding plus the widest section and the summed heights. For
            // example, padding (8,6), widths 100 and 140, and heights 20 and 30 give a 156 by 62
            // box.
            _width = Padding.X * 2 + widthMax;
            _height = Padding.Y * 2 + heightSum;
            BodilyPart.Size = new Point(_width, _height);
            if (VisualPart != null) {
                VisualPart.initializeTextures(_width, _height);
            }
            progressable = wasProgressable;
            reset(_Visible);
        }

        /// <summary>
        /// Variant changes only apply once the text is fully revealed. sectionIndex must lie within
        /// textSections.
        /// </summary>
        public void changeVariantTo(int sectionIndex, int variantIndex)
        {
            if (IsFullyProgressed) {
                TextSection section = textSections.ElementAt(sectionIndex);
                if (section != null) {
                    section.changeVariantTo(variantIndex);
                }
            }
        }
        public void changeVariantToFirst(int sectionIndex)
        {
            if (IsFullyProgressed) {
                TextSection section = textSections.ElementAt(sectionIndex);
                if (section != null) {
                    section.changeVariantToFirst();
                }
            }
        }
        public void changeVariantToLast(int sectionIndex)
        {
            if (IsFullyProgressed) {
                TextSection section = textSections.ElementAt(sectionIndex);
                if (section != null) {
                    section.changeVariantToLast();
                }
            }
        }
        public void changeVariantToNext(int sectionIndex)
        {
            if (IsFullyProgressed) {
                TextSection section = textSections.ElementAt(sectionIndex);
                if (section != null) {
                    section.changeVariantToNext();
                }
            }
        }
        public void changeVariantToPrevious(int sectionIndex)
        {
            if (IsFullyProgressed) {
                TextSection section = textSections.ElementAt(sectionIndex);
                if (section != null) {
                    section.changeVariantToPrevious();
                }
            }
        }
        public void changeVariantToRelative(int sectionIndex, int variantOffset)
        {
            if (IsFullyProgressed) {
                TextSection section = textSections.ElementAt(sectionIndex);
                if (section != null) {
                    section.changeVariantToRelative(variantOffset);
                }
            }
        }
        /// <summary>
        /// Applies the same variant index to every section, again only once the text is fully
        /// revealed.
        /// </summary>
        public void changeVariantToOfAll(int variantIndex)
        {
            if (IsFullyProgressed) {
                foreach (TextSection section in textSections) {
                    section.changeVariantTo(variantIndex);
                }
            }
        }
        /// <summary>
        /// Rotates the sections named in defaultSelectionSet.
        /// </summary>
        public void rotateVariantOfSections(bool rotateLeft)
        {
            if (IsFullyProgressed) {
                rotateVariantOfSections(defaultSelectionSet, rotateLeft);
            }
        }
        /// <summary>
        /// Shifts variant indices one step around the selected sections, taken in textSections
        /// order, and needs at least two of them. For example, with variants [A,B,C], rotating left
        /// gives [B,C,A]. Rotating right gives [C,A,B]. Each step moves one section to the other
        /// end, so after Count steps the list is back in its original order.
        /// </summary>
        public void rotateVariantOfSections(int[] sectionIds, bool rotateLeft)
        {
            if (IsFullyProgressed) {
                List<TextSection> selection = getAllTextSectionInSelectionSet(sectionIds);
                if (selection.Count >= 2) {
                    int carryOver = (rotateLeft ? selection.First().VariantIndex : selection.Last().VariantIndex);
                    for (int i = 0; i < selection.Count; i++) {
                        if (rotateLeft) {
                            TextSection section = selection.Last();
                            int newCarryOver = section.VariantIndex;
                            section.VariantIndex = carryOver;
                            carryOver = newCarryOver;
                            selection.RemoveAt(selection.Count - 1);
                            selection.Insert(0, section);
                        }
                        else {
                            TextSection section = selection.First();
                            int newCarryOver = section.VariantIndex;
                            section.VariantIndex = carryOver;
                            carryOver = newCarryOver;
                            selection.RemoveAt(0);
                            selection.Insert(selection.Count, section);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sections with a negative id are never selected. The order follows textSections, not
        /// sectionIds.
        /// </summary>
        private List<TextSection> getAllTextSectionInSelectionSet(int[] sectionIds)
        {
            List<TextSection> result = new List<TextSection>();
            foreach (TextSection section in textSections) {
                if (section.Id >= 0 && sectionIds.Contains(section.Id)) {
                    result.Add(section);
                }
            }
            return result;
        }

        /// <summary>
        /// The array length matches defaultSelectionSet. Slots without a matching section stay 0,
        /// and OptionIds is passed alongside the indices.
        /// </summary>
        public void evaluateOption()
        {
            if (optionEvaluator != null && defaultSelectionSet != null) {
                List<TextSection> selection = getAllTextSectionInSelectionSet(defaultSelectionSet);
                int[] currentVariantIndices = new int[defaultSelectionSet.Length];
                for (int i = 0; i < currentVariantIndices.Length && i < selection.Count; i++) {
                    currentVariantIndices[i] = selection.ElementAt(i).VariantIndex;
                }
                optionEvaluator.evaluate(currentVariantIndices, OptionIds);
            }
        }
        /// <summary>
        /// Reports false until the text is fully revealed, even if the evaluator is active.
        /// </summary>
        public bool evaluatedOptionIsActive()
        {
            if (optionEvaluator == null || !IsFullyProgressed) {
                return false;
            }
            else {
                return optionEvaluator.Active;
            }
        }
        /// <summary>
        /// Returns -1 when there is no evaluator.
        /// </summary>
        public int evaluatedOptionId()
        {
            if (optionEvaluator == null) {
                return -1;
            }
            else {
                return optionEvaluator.Option;
            }
        }


        /// <summary>
        /// Sets the backing field directly, bypassing the _Visible setter's rewind, and then
        /// reveals all text at once.
        /// </summary>
        public override void show()
        {
            base.show();
            _visible = true;
            setFullyProgressed();
        }
    }
}
