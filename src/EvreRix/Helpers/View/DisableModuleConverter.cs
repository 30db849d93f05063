using SharedSources;

namespace EvreRix.Helpers.View
{
    public class DisableModuleConverter
    {
        /// <summary>
        /// False for the modules that every installation needs (PublicConstants.UNDISABABLE_MODULES),
        /// compared ignoring case.
        /// </summary>
        public static bool CheckCanDisableModule(RemoteModule module)
        {
            return module != null && System.Array.IndexOf(PublicConstants.UNDISABABLE_MODULES, module.Name.ToLower()) < 0;
        }
    }
}
