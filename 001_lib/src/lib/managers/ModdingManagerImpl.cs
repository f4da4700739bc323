/*
 * Adds the game's mod processor to the shared modding system, loads and runs mods when the options
 * allow it, and removes modded scenarios on unload. getCurrentContent lets other code fetch the
 * running scenario's mod content.
 */
using BrushwoodBuddies.lib.managers.modding;
using LORDELOR.managers;
using LORDELOR.managers.modding;
using System;

namespace BrushwoodBuddies.lib.managers
{
    public class ModdingManagerImpl : ModdingManager
    {
        public enum ProcessorImplType
        {
            BrushwoodMod
        }

        public static ProcessorImplType[] ProcessorImplTypes = (ProcessorImplType[])Enum.GetValues(typeof(ProcessorImplType));

        public ModdingManagerImpl()
        {
            
        }

        public override void initialize()
        {
            base.initialize();
        }

        public override void setupModProcessors()
        {
            base.setupModProcessors();
            registerModProcessor(new BrushmodProcessor());
        }

        /// <summary>
        /// Any exception during loading or processing is caught; it is written to the crash log
        /// only when WriteCrashLog is set.
        /// </summary>
        public override void loadMods()
        {
            try
            {
                if (M.Opts.LoadMods)
                {
                    base.loadMods();

                    // Load them
                    foreach (Mod mod in Mods)
                    {
                        mod.process();
                    }
                }
            }
            catch (Exception e)
            {
                if (M.Debug.WriteCrashLog)
                {
                    Manager2D.DebugManager.writeCrashLog(e);
                }
            }
        }

        public override void unloadMods()
        {
            base.unloadMods();
            // Iterates from the end so RemoveAt does not shift scenarios that have not been
            // checked yet.
            for (int index = M.Game.Scenarios.Scenarios.Count - 1; index >= 0; index--)
            {
                if (M.Game.Scenarios.Scenarios[index].IsModded)
                {
                    M.Game.Scenarios.Scenarios.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Returns null when there is no state or scenario, when the scenario is not modded, or
        /// when no "brushmod" mod matches its ModIdentifier.
        /// </summary>
        public BrushmodContent getCurrentContent()
        {
            if (M.Game.State != null && M.Game.State.Scenario != null && M.Game.State.Scenario.IsModded)
            {
                Mod mod = getMod("brushmod", M.Game.State.Scenario.ModIdentifier);
                if (mod != null)
                {
                    return (BrushmodContent)mod.Content;
                }
            }
            return null;
        }

    }
}
