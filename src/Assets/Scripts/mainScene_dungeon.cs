using UnityEngine;
public static partial class mainScene {
	static void setDungeon(gmScript gm){ }
}
