// Stand-in for the Unity engine's uGUI namespace (UnityEngine.UI), imported by MenuClinic,
// MenuCheat and MenuChest.
namespace UnityEngine.UI
{
}
