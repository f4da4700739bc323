/*
 * Caches the name and small avatar of one Steam user, read from SteamFriends on creation and on
 * every refresh. After each refresh the profile is passed to the handler's OnSteamProfileRefresh
 * delegate, if one is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR;
using LORDELOR.common;

namespace LORDELOR.managers.steam { 
  public class SteamProfile {

    //PUBLIC VARIABLES

    public Steamworks.CSteamID SteamID;
    public ulong ID;
    public string Name;
    public Texture2D Avatar;

    //CONSTRUCTORS

    public SteamProfile(Steamworks.CSteamID steamID) {
      this.SteamID = steamID;
      this.ID = steamID.m_SteamID;
      this.Name = "";
      this.Avatar = null;

      // Because refresh runs in the constructor, OnSteamProfileRefresh fires before
      // SteamProfileHandler.notify adds this profile to its list, and Manager2D.SteamManager must
      // already exist.
      this.refresh();
    }

    //PUBLIC METHODS

    public void refresh() {
      //Updates internal profile information

      //Update name
      string resultFriendName = Steamworks.SteamFriends.GetFriendPersonaName(SteamID);
      // A null name keeps the previous one.
      if (resultFriendName != null) {
        this.Name = resultFriendName;
      }

      //Update avatar
      int resultAvatarId = Steamworks.SteamFriends.GetSmallFriendAvatar(SteamID);

      uint avatarWidth = 0;
      uint avatarHeight = 0;

      // When the size cannot be read, the previous Avatar is kept.
      if (Steamworks.SteamUtils.GetImageSize(resultAvatarId, out avatarWidth, out avatarHeight)) {
        // Four RGBA bytes per pixel; a 32x32 avatar needs 4096 bytes.
        byte[] imageBytes = new byte[avatarWidth*avatarHeight*4];

        if (Steamworks.SteamUtils.GetImageRGBA(resultAvatarId, imageBytes, (int)(avatarWidth * avatarHeight * 4))) {
          this.Avatar = new Texture2D(Game2D.graphics.GraphicsDevice, (int)avatarWidth, (int)avatarHeight);

          Color[] imageColors = new Color[avatarWidth * avatarHeight];

          // Each group of 4 bytes becomes one Color, so bytes i to i+3 fill pixel i/4.
          for (int i = 0; i + 3 < imageBytes.Length; i+=4) {
            imageColors[i/4] = new Color(
              (int)imageBytes[i], (int)imageBytes[i + 1], (int)imageBytes[i + 2], (int)imageBytes[i + 3]);
          }

          this.Avatar.SetData<Color>(imageColors);
        }
      }

      //Notify parent manager through a delegate
      if (Manager2D.SteamManager.Profiles.OnSteamProfileRefresh != null) {
        Manager2D.SteamManager.Profiles.OnSteamProfileRefresh.Invoke(this);
      }
    }
  }
}
