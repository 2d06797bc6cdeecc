/*
 * Checks buying, selling, appraisal and remodeling by touches in the shop, then reads money, the
 * bag and the window mode. Shop fills the bag with clones from the item table, marks ids with "-"
 * as not appraised, sorts the bag so list indexes follow the sorted order, and enters the shop.
 * Item returns the first bag entry with an id, or null. Every game starts with 1000 money, so the
 * asserted amounts give the prices, e.g. 1000 - 80 = 920 for 1001.
 */
using System.Linq;
using Xunit;

// The shop (shared/JOBS.md "Shop"): from the town, by touches.
public class ShopTests
{
	// A town game with these items in the bag (ids of DataItem.json; "-" before an id: not appraised).
	static Play Shop(params string[] ids)
	{
		Play play = Play.Town();
		foreach (string id in ids) {
			// getClone keeps the jg change off the table's own item.
			ItemData it = DataBase.getItemDataId(id.TrimStart('-')).getClone();
			if (id.StartsWith("-")) it.jg = 0;
			play.player.addItemData(it);
		}
		// Sorted once, so that list0 and list1 name fixed items.
		play.gm.sortItemData(play.player.itemData);
		return play.Touch("shop");
	}

	static ItemData Item(Play play, string id)
	{
		return play.player.itemData.FirstOrDefault(it => it != null && it.id == id);
	}

	[Fact]
	public void BuyingAWeaponAndAnItemPaysAndPutsThemInTheBag()
	{
		Play play = Shop().Touch("buyweapon").Touch("list0");
		Assert.Contains("Wooden rod", play.screen);
		play.Touch("button_buy");
		Assert.Equal("TwnShpBim", play.gm.windowMode);
		Assert.Equal(920, play.player.money);
		Assert.NotNull(Item(play, "1001"));

		play.Touch("button_cancel").Touch("buyitem").Touch("list0").Touch("button_buy");
		// The item costs 20: money goes from 920 to 900.
		Assert.Equal(900, play.player.money);
		Assert.NotNull(Item(play, "5001"));
	}

	[Fact]
	public void BuyingIsRefusedWhenTheMoneyIsShortOrTheBagIsFull()
	{
		Play play = Shop().Touch("buyweapon").Touch("list1");
		// 899 is one short of the 900 that 1002 costs, so the money and the bag stay as they are.
		play.player.money = 899;
		play.Touch("button_buy");
		Assert.Contains("Money isn't enough.", play.screen);
		Assert.Equal(899, play.player.money);
		Assert.Null(Item(play, "1002"));

		play.player.money = 1000;
		while (play.player.getItemSpace() >= 0) play.player.addItemData(DataBase.getItemDataId("5001"));
		play.Touch("button_buy");
		Assert.Contains("You can't carry any more.", play.screen);
		Assert.Equal("TwnShpBimIib", play.gm.windowMode);
		Assert.Equal(1000, play.player.money);
	}

	[Fact]
	public void SellingPaysHalfThePriceBackAndRefusesAnEquippedItem()
	{
		Play play = Shop("1001", "1002");
		CharData c = play.Member("Aria", 1, -1);
		c.setArm(Item(play, "1001"));

		play.Touch("sell").Touch("list0").Touch("button_sell");
		Assert.Contains("It is Equipped.", play.screen);
		Assert.NotNull(Item(play, "1001"));

		play.Touch("button_cancel").Touch("list1").Touch("button_sell");
		Assert.Equal("TwnShpSim", play.gm.windowMode);
		// 1000 plus 450, half of 1002's price of 900.
		Assert.Equal(1450, play.player.money);
		Assert.Null(Item(play, "1002"));
	}

	[Fact]
	public void AppraisingPaysATenthOfThePrice()
	{
		Play play = Shop("-1002").Touch("judg");
		// A tenth of 900 is 90, so 89 is refused, and with 1000 the appraisal leaves 910.
		play.player.money = 89;
		play.Touch("list0");
		Assert.Contains("Money isn't enough.", play.screen);
		Assert.Equal(0, Item(play, "1002").jg);

		play.player.money = 1000;
		play.Touch("list0");
		Assert.Equal(910, play.player.money);
		Assert.Equal(1, Item(play, "1002").jg);
		Assert.Contains("Oak rod", play.screen);
	}

	[Fact]
	public void RemodelingPutsAnOrbOnAndTakesItOff()
	{
		Play play = Shop("1001", "8000").Touch("modify").Touch("list0").Touch("button_modify").Touch("list0");
		Assert.Equal("TwnShpSmiIic", play.gm.windowMode);
		// Fitting the orb costs 500 and uses up 8000; removing it costs 50 (500 to 450).
		Assert.Equal(500, play.player.money);
		Assert.Equal("8000", Item(play, "1001").modify[0]);
		Assert.Null(Item(play, "8000"));
		Assert.Contains("Attack orb Lv1", play.screen);

		play.Touch("button_remove").Touch("list0");
		Assert.Equal(450, play.player.money);
		Assert.All(Item(play, "1001").modify, m => Assert.Null(m));
	}

	[Fact]
	public void ExtractingMovesTheOrbsToAnotherItem()
	{
		Play play = Shop("1001", "1101");
		Item(play, "1001").modify[0] = "8000";
		Item(play, "1101").modify[1] = "8001";
		play.Touch("modify").Touch("list0").Touch("button_extract").Touch("list0");
		Assert.Equal("TwnShpSmi", play.gm.windowMode);
		Assert.Equal(500, play.player.money);
		// Extracting costs 500 and uses up 1001. Its orb goes into slot 0 of 1101, beside 1101's
		// own orb in slot 1.
		Assert.Null(Item(play, "1001"));
		Assert.Equal("8000", Item(play, "1101").modify[0]);
		Assert.Equal("8001", Item(play, "1101").modify[1]);
	}

	[Fact]
	public void RemodelingIsRefusedForAnUnappraisedItemOrWithoutAnOrb()
	{
		// list1 is the unappraised 1002; it is refused at once and the window stays TwnShpSmi.
		Play play = Shop("1001", "-1002").Touch("modify").Touch("list1");
		Assert.Contains("It isn't judged.", play.screen);
		Assert.Equal("TwnShpSmi", play.gm.windowMode);

		play.Touch("list0").Touch("button_modify");
		// Without an orb, the refusal comes after button_modify, one window deeper.
		Assert.Contains("You don't have orb.", play.screen);
		Assert.Equal("TwnShpSmiIic", play.gm.windowMode);
	}
}
