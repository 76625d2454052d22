// The shop's inspector data: per page the item names (the buttons' texture names; an empty one
// hides the slot), titles, descriptions, prices shown and prices checked. The gold products are
// the billing SKUs that the logo scene registers.
using MF = Wars_MenuFunction;

namespace WarsHost
{
	public static partial class Scenes
	{
		/// <summary>
		/// Splits on | and keeps empty parts: "||10% extra|25% extra" gives four entries, the first
		/// two empty.
		/// </summary>
		static string[] S(string list) => list.Split('|');

		/// <summary>
		/// Each page holds four index-aligned entries per list: entry i of the name, title,
		/// description, price and check lists describes the same item.
		/// </summary>
		static void ShopData(MF.SHOPPANEL shop)
		{
			shop.textureLocation = "Main_Menu/Shop";
			shop.top = S("Gold|Boost|Item|Special");
			shop.topDisc = S("Gold|Premium|Items|Special");
			shop.gold = S("Gold100|Gold550|Gold1200|Gold2500");
			shop.goldTitle = S("100 Gold|550 Gold|1200 Gold|2500 Gold");
			shop.goldDisc = S("||10% extra|25% extra");
			shop.goldPrice = S("$0.99|$4.99|$9.99|$19.99");
			// Same strings, in the same order, as the goldCheck list that Logo gives the logo
			// scene.
			shop.goldCheck = S("gold_100|gold_550|gold_1200|gold_2500");
			shop.boost = S("Premium1|Premium7|Premium30|Premium90");
			shop.boostTitle = S("Premium 1 day|Premium 7 days|Premium 30 days|Premium 90 days");
			shop.boostDisc = S("Faster repair, more rewards, no ads|||");
			shop.boostPrice = S("5 Gold|30 Gold|100 Gold|250 Gold");
			// Whole numbers, unlike the gold page's strings.
			shop.boostCheck = new[] { 5, 30, 100, 250 };
			// The trailing | adds a fourth, empty name, so this page shows three items; its check
			// value is 0.
			shop.item = S("Dock|Destroyer|Submarine|");
			shop.itemTitle = S("New dock|Destroyer|Submarine|");
			shop.itemDisc = S("One more dock|A ship for a free dock|A ship for a free dock|");
			shop.itemPrice = S("50 Gold|80 Gold|120 Gold|");
			shop.itemCheck = new[] { 50, 80, 120, 0 };
			shop.item2 = S("DestroyerV|SubmarineV|Money1M|Money2M");
			shop.item2Title = S("Veteran destroyer|Veteran submarine|1,000,000 money|2,500,000 money");
			shop.item2Disc = S("Level 5|Level 5||");
			shop.item2Price = S("200 Gold|250 Gold|100 Gold|220 Gold");
			shop.item2Check = new[] { 200, 250, 100, 220 };
			shop.item3 = S("DestroyerE|Event||");
			shop.item3Title = S("Elite destroyer|Event ship||");
			shop.item3Disc = S("Level 10|||");
			shop.item3Price = S("500 Gold|300 Gold||");
			shop.item3Check = new[] { 500, 300, 0, 0 };
			shop.sItem = S("DockM|DestroyerM|SubmarineM|");
			shop.sItemTitle = S("New dock|Destroyer|Submarine|");
			shop.sItemDisc = S("One more dock|A ship for a free dock|A ship for a free dock|");
			shop.sItemPrice = S(" money|1000 money|2000 money|");
			shop.sItemCheck = new[] { 0, 1000, 2000, 0 };
			shop.sItem2 = S("DestroyerM2|||");
			shop.sItem2Title = S("Destroyer|||");
			shop.sItem2Disc = S("Level 3|||");
			shop.sItem2Price = S("20000 money|||");
			shop.sItem2Check = new[] { 20000, 0, 0, 0 };
		}
	}
}
