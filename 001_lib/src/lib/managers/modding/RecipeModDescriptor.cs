/*
 * One recipe read from XML; the item flags in Incomes, Protections and each outcome's Outcome
 * become item ids through the item map.
 */
namespace BrushwoodBuddies.lib.managers.modding
{
    using System.Collections.Generic;

    public class RecipeModDescriptor
    {
        #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

        public bool IsProtoRecipe;

        public List<string> Incomes;

        public List<RecipeOutcomeModDescriptor> Outcomes;

        public List<string> Protections;

        #endregion
        public class RecipeOutcomeModDescriptor
        {
            #region Properties –––––––––––––––––––––––––––––––––––––––––––––––––––––∙

            public string Outcome;
            /// <summary>
            /// Weight of this outcome in the recipe's crafting sample group.
            /// </summary>
            public int Tokens;

            #endregion

        }

    }
}
