using BrushwoodBuddies.lib.managers.game;
using Xunit;

namespace BrushwoodBuddies.Tests.game
{
    public class GameRuleTests
    {
        [Fact]
        public void everyItemTypeFindsItsOwnEntryInTheItemTable()
        {
            ItemHandler items = new ItemHandler();
            foreach (ItemHandler.ItemType type in ItemHandler.ItemTypes)
            {
                Assert.Equal(type.ToString(), items.ItemsByType[(int)type].TypeName);
            }
            Assert.False(items.ItemsByType[(int)ItemHandler.ItemType.MirrorOrdinary].IsListed);
        }

        [Fact]
        public void stairsTradeAndGraveItemsCannotBeDiscarded()
        {
            TileBoard board = new TileBoard();
            Assert.False(board.canBeDiscarded((int)ItemHandler.ItemType.Upstairs));
            Assert.False(board.canBeDiscarded((int)ItemHandler.ItemType.Downstairs));
            Assert.False(board.canBeDiscarded((int)ItemHandler.ItemType.TradeCoin));
            Assert.False(board.canBeDiscarded((int)ItemHandler.ItemType.GraveBig));
            Assert.True(board.canBeDiscarded((int)ItemHandler.ItemType.Log));
        }
    }
}
