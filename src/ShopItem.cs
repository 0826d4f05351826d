/*
 * Immutable shop entry pairing an item id with its buy and sell prices; ToString renders it as
 * ShopItem(id: buy, sell), for example ShopItem(3: 50, 20).
 */
namespace Game
{
    public readonly struct ShopItem
    {
        public ShopItem(int itemId, int buyPrice, int sellPrice)
        {
            ItemId    = itemId;
            BuyPrice  = buyPrice;
            SellPrice = sellPrice;
        }

        public int ItemId    { get; }
        public int BuyPrice  { get; }
        public int SellPrice { get; }

        public override string ToString()
        {
            return "ShopItem(" + ItemId + ": " + BuyPrice + ", " + SellPrice + ")";
        }
    }
}
