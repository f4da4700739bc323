/*
 * Root of a recipe XML file; each listed recipe becomes one modded game recipe.
 */
namespace BrushwoodBuddies.lib.managers.modding
{
    using System.Collections.Generic;

    public class RecipeSetModDescriptor
    {
        #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        public List<RecipeModDescriptor> Recipes;
        #endregion

    }
}
