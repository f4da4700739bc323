/*
 * Shows the main menu's achievement row: one round button per achievement, with a "state / max"
 * counter under each, and the name and description of whichever button is hovered or
 * keyboard-selected. Each update decides whether the row should be open, from the main menu's
 * state and its other sub-screens. It then fades the buttons in or out, lays them out centred on
 * Position, and finds the hovered index. The buttons are built lazily by the first show(). Both
 * update and draw look entries up in the player's AchievementManager through each button's
 * AdditionalTag, which holds the achievement enum value.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.text;
using BrushwoodBuddies.lib.managers.game;
using LORDELOR.agent;

namespace BrushwoodBuddies.lib.managers.gui {
  /// <summary>
  /// Becomes visible when the main menu is open and none of its sub-screens are.
  /// </summary>
  public class AchievementGuiManager {
    public bool IsActive;
    public bool IsVisible;

    /// <summary>
    /// Index of the keyboard-selected button, or -1 while the mouse is the primary input.
    /// </summary>
    public int CurrentMenuPointer;
    public Dynamic Fade;

    public Vector2 Position;
    public TextBlock Text;

    public List<ButtonCircle> Buttons;

    /// <summary>
    /// Index into Buttons of the button to describe this frame, or -1 for none.
    /// </summary>
    public int HoveredIndex;

    public AchievementManager Achievements {
      get {
        return M.Game.Player.Achievements;
      }
    }

    public int CurrentMenuLine {
      get {
        return M.Gui.MainMenu.CurrentMenuLine;
      }
    }

    public AchievementGuiManager() {
      Fade                = new Dynamic(Dynamic.Style.Swap, new float[] { 0.0f, 0.8f, 0.9f, 0.95f, 1.0f }, new float[] { 0.05f, 0.04f, 0.03f, 0.02f });
      Text                = new TextBlock(M.Gui.TextParsing, Color.White, 0, 6);
      Text.UseFixedSizeX  = true;
      Text.FixedSize      = new Vector2(650, 0);
      Buttons             = new List<ButtonCircle>();
      HoveredIndex        = -1;
      CurrentMenuPointer  = -1;
    }

    /// <summary>
    /// Each achievement has its own column in the sprite sheet: x = 733 + 68 * value. Value 2 gives
    /// x = 869, and the 67-pixel width leaves a one-pixel gap before the next column. The alternate
    /// source at y 652 is shown once the achievement is unlocked (see update). Tag stores the row
    /// position, and AdditionalTag stores the enum value used for entry lookups.
    /// </summary>
    private ButtonCircle createButton(int positionId, AchievementManager.AchievementType achievement) {
      return (new ButtonCircle(new Rectangle(733 + 68 * (int)achievement, 712, 67, 59), 1.0f, false) {
        AltSource = new Rectangle(733 + 68 * (int)achievement, 652, 67, 59),
        Tag = positionId,
        AdditionalTag = (int)achievement,
        ClickSoundId = -1,
        EffectPop = new Dynamic(Dynamic.Style.Swap, 1.0f, 1.0f, 1.0f)
      });
    }

    public void update(GameTime gameTime) {
      // setting last selected index if not mouse is involved
      if (!M.Input.IsMousePrimaryUse && CurrentMenuLine == 1 && !M.Gui.Messages.IsVisible) {
        // Coming from mouse use or another row, the selection starts at the first button.
        if (CurrentMenuPointer == -1) {
          CurrentMenuPointer = 0;
        }
        int input = 0;
        if (M.Input.isActive(ActionName.MenuRight)) {
          input = 1;
        } else if (M.Input.isActive(ActionName.MenuLeft)) {
          input = -1;
        }
        if (input != 0) {
          M.Sound.play(SoundName.Click);
          // Steps the pointer one button within 0..Buttons.Count-1, and plays the click only on a
          // real move.
          CurrentMenuPointer = UtilMath.rotateInt(CurrentMenuPointer, input, 0, Buttons.Count - 1);
        }
      } else if (M.Input.IsMousePrimaryUse) {
        CurrentMenuPointer = -1;
      } else if (CurrentMenuLine == 0) {
        // While the main menu's first row is focused, the pointer follows the main menu pointer.
        // It is shifted down by one when CampaignDeleteButton is hidden, then kept in 0..Count-1.
        // For example, main menu pointer 3 with the delete button hidden gives 2.
        CurrentMenuPointer = UtilMath.force(M.Gui.MainMenu.CurrentMenuPointer + (M.Gui.MainMenu.CampaignDeleteButton.Visible ? 0 : -1), 0, Buttons.Count - 1);
      }
      // update selection
      HoveredIndex = -1;
      // Any of these sub-screens being open hides the achievement row even though the main menu is
      // active.
      bool otherIsActive = M.Gui.MainMenu.CampaignBoardSelection.IsActive || M.Gui.MainMenu.ScoreBoardSelection.IsActive || M.Gui.RecipeScreen.IsActive || M.Gui.MainMenu.Options.IsActive || M.Gui.MainMenu.AreCreditsShown;
      // && binds tighter than ||, so this reads: active while the main menu is closed, or main
      // menu open with a sub-screen showing.
      if (IsActive && !M.Gui.MainMenu.IsActive || (M.Gui.MainMenu.IsActive && otherIsActive)) {
        hide();
      } else if (!IsActive && M.Gui.MainMenu.IsActive && !otherIsActive) {
        show();
      }
      Fade.update(gameTime);
      // Stays visible while fading out after hide(), so the fade can finish.
      IsVisible = IsActive || Fade.Active;
      if (IsVisible) {
        float offsetX = 20.0f;
        // Buttons[0] must exist here, which show() ensures before IsActive first becomes true.
        float width = Buttons[0].Source.Value.Width;
        // Centres the row on Position. With width 67, gap 20 and 4 buttons: totalWidth = 87 * 4 -
        // 20 = 328 and resetX = 164. The first button then sits at X - 130.5 and the last at X +
        // 130.5.
        float totalWidth = (width + offsetX) * Buttons.Count - offsetX;
        float resetX = totalWidth / 2.0f;
        Vector2 buttonPosition = Position + new Vector2((-resetX) + width / 2, 0);
        for (int buttonIterator = 0; buttonIterator < Buttons.Count; buttonIterator++) {
          Buttons[buttonIterator].setMenuSelection(CurrentMenuLine, CurrentMenuPointer);
          Buttons[buttonIterator].Position = buttonPosition + new Vector2(buttonIterator * (width + offsetX), 0);
          bool unlocked = M.Game.Player.Achievements.getOrRegisterEntry(Buttons[buttonIterator].AdditionalTag).IsUnlocked;
          Buttons[buttonIterator].IsAltSourceInUse = unlocked;
          Buttons[buttonIterator].EffectHighlightColor = unlocked ? new Color(255, 255, 255, 100) : new Color(59, 105, 255, 100);
          Buttons[buttonIterator].setAllAlpha(Fade.Current);
          Buttons[buttonIterator].update(gameTime);
          // A later matching button overrides an earlier one, so the last hovered or selected
          // index wins.
          if (Buttons[buttonIterator].InputHover.IsActive || (CurrentMenuLine == 1 && Buttons[buttonIterator].IsMenuSelected)) {
            HoveredIndex = buttonIterator;
          }
        }
        Text.CombinedAlpha = Fade.Current;
        Text.setPosition(Position + new Vector2(-300, 105));
        // With nothing hovered, the old description stays in Text, but draw skips it.
        if (HoveredIndex >= 0) {
          ButtonCircle button = Buttons[HoveredIndex];
          AchievementManager.AchievementEntry achievement = M.Game.Player.Achievements.getOrRegisterEntry(button.AdditionalTag);
          Text.setText(M.Gui.Localization.get(TextFlag.AchievementDescriptions, (int)achievement.Achievement));
        }
        Text.update(gameTime);
      }
    }

    public void draw(GameTime gameTime) {
      if (IsVisible) {
        foreach (ButtonCircle button in Buttons) {
          button.draw(gameTime);
          AchievementManager.AchievementEntry achievement = M.Game.Player.Achievements.getOrRegisterEntry(button.AdditionalTag);
          // Progress counter drawn 42 pixels below each button, faded with the row.
          M.Draw.drawTextCentered(FontName.SmallNumbers, UtilFormat.toString(achievement.State) + " / " + UtilFormat.toString(achievement.Max), button.Position + new Vector2(0, 42), Util.setAlpha(Color.White, Fade.Current), 0.0f, Vector2.One, SpriteEffects.None, 6);
        }
        // The name and description appear only for the hovered button, above and at the block set
        // in update.
        if (HoveredIndex >= 0) {
          ButtonCircle button = Buttons[HoveredIndex];
          AchievementManager.AchievementEntry achievement = M.Game.Player.Achievements.getOrRegisterEntry(button.AdditionalTag);
          M.Draw.drawText(FontName.BigText, M.Gui.Localization.get(TextFlag.AchievementNames, (int)achievement.Achievement), Position + new Vector2(-300, 60), Util.setAlpha(Color.White, Fade.Current), 0.0f, Vector2.Zero, new Vector2(0.5f), SpriteEffects.None, 6);
          Text.draw(gameTime);
        }
      }
    }

    public void show() {
      if (!IsActive) {
        IsActive = true;
        // Fade is swapped only on a real state change, because of the IsActive guard.
        Fade.swapSmart();
        // Buttons are created once and then reused on later shows; positionId counts only the
        // added buttons, so it stays contiguous.
        if (Buttons.Count == 0) {
          int positionId = 0;
          for (int achIterator=0;achIterator<Achievements.Entries.Count;achIterator++) {
            // The entry at index 3 is left out when M.Steam.IsActiveByGame is true.
            if (achIterator == 3 && M.Steam.IsActiveByGame) {
              continue;
            }
            Buttons.Add(createButton(positionId, Achievements.Entries[achIterator].Achievement));
            // MenuLine 1 is the row that keyboard navigation in update acts on.
            Buttons.Last().MenuLine = 1;
            Buttons.Last().MenuOrderIndex = positionId;
            positionId++;
          }
        }
      }
    }

    public void hide() {
      if (IsActive) {
        IsActive = false;
        Fade.swapSmart(true);
      }
    }
  }
}
