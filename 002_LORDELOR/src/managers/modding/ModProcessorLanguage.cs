namespace LORDELOR.managers.modding
{
    /// <summary>
    /// The processor of language mods: the file language_CODE.xml in the mod folder is read by LocalizationManager.load.
    /// </summary>
    public class ModProcessorLanguage : ModProcessor
    {
        public ModProcessorLanguage() : base("language", (int)ModdingManager.ProcessorBaseType.Language)
        {
        }
    }
}
