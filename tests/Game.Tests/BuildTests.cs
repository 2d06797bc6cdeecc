/*
 * Checks DataBaseText's lookup by language index, and walkScript driven straight through Host on a
 * bare GameObject. The assembly attribute below runs the test classes one at a time, which their
 * shared static state needs (Host's scene and errors, Input, Random's generator, GUI.fields).
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BuildTests
{
	[Fact]
	public void TextDataGivesEachLanguage()
	{
		Assert.Equal("ゴールド", DataBaseText.getText("gold", 0));
		Assert.Equal("GOLD", DataBaseText.getText("gold", 1));
	}

	[Fact]
	public void WalkerTurnsAndStops()
	{
		Host.Reset();
		GameObject walker = new GameObject("WalkChar0");
		SpriteRenderer look = walker.AddComponent<SpriteRenderer>();
		walkScript walk = walker.AddComponent<walkScript>();
		walk.walkimage = new Sprite[8];
		for (int i = 0; i < 8; i++) walk.walkimage[i] = new Sprite { name = "walk" + i };
		Host.Frame();
		Assert.Equal("walk0", look.sprite.name);

		walk.turnWalk(2);
		Assert.Equal("walk4", look.sprite.name);
		Host.Frames(walk.interval);
		Assert.Equal("walk5", look.sprite.name);

		walk.setSpeed(0);
		Host.Frames(walk.interval * 3);
		Assert.Equal("walk4", look.sprite.name);
	}
}
