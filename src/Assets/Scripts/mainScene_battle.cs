using UnityEngine;
public static partial class mainScene {
	static void setBattle(gmScript gm){ }
}
