using UnityEngine;
public static partial class mainScene {
	static void setMenus(gmScript gm){ }
}
