/*
 * Tracks the local game version and can fetch the newest published version over HTTP to decide
 * whether an update exists. Newest starts as a clone of the local version, and IsNewerAvailable
 * starts as false. checkForUpdate does nothing unless online checks are enabled and the Steam
 * option is off. It replaces both fields only when the download yields exactly three
 * semicolon-separated integers; any other answer leaves the earlier values in place.
 */
using LORDELOR.common;
using static LORDELOR.Game2D;
using System;

namespace BrushwoodBuddies.lib.managers.game
{
    public class VersionManager
    {
        public GameVersion CurrentLocal {
            get {
                return M.Params.Version;
            }
        }
        public GameVersion Newest;
        public bool IsNewerAvailable;

        public VersionManager() {
            // Cloned, so Newest and the local version are separate objects from the start.
            Newest = CurrentLocal.clone();
            IsNewerAvailable = false;
        }

        public void checkForUpdate() {
            if (M.Opts.CheckForUpdatesOnline && !M.Opts.Steam) {
                string debug = "";
                try {
                    string result = "";
                    string url = "http://localhost/brushwoodbuddies/main/version.php";
                    using (System.Net.WebClient client = new System.Net.WebClient()) {
                        result = client.DownloadString(url);
                    }
                    if (result != null && result.Length > 0) {
                        // For example "1;4;2" splits into main 1, balancing 4 and minor 2; a
                        // string with any other number of parts is ignored.
                        string[] versionComponents = result.Split(new char[] { ';' });
                        if (versionComponents.Length == 3) {
                            // Seeded with the local values, but Newest is built from them only
                            // when all three parses succeed, because the && stops at the first
                            // failure.
                            int main = CurrentLocal.Main;
                            int bal = CurrentLocal.Balancing;
                            int minor = CurrentLocal.Minor;
                            if (UtilFormat.tryParseInt(versionComponents[0], out main) && UtilFormat.tryParseInt(versionComponents[1], out bal) && UtilFormat.tryParseInt(versionComponents[2], out minor)) {
                                Newest = new GameVersion(main, bal, minor);
                                // Only a compareTo result of exactly -1 marks an update as
                                // available.
                                IsNewerAvailable = CurrentLocal.compareTo(Newest) == -1;
                            }
                        }
                    }
                } catch (System.Net.WebException e) {
                    debug += e.ToString();
                }
            }
        }
    }
}
