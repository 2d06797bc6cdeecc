// Stand-in for the Unity engine's uGUI namespace (UnityEngine.UI), imported by MenuClinic,
// MenuCheat and MenuChest, and for the UnityEvent of UnityEngine.Events: a Button whose onClick
// runs the listeners that the scene wires (as the Inspector's OnClick list does). The host runs
// onClick when the player touches the Button (its GUITexture's rect), as Unity's event system does.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		// the persistent listeners (the Inspector's list): a target and the name of its method
		Object[] targets = new Object[0];
		string[] methods = new string[0];

		internal void AddPersistentListener(UnityAction call)
		{
			System.Array.Resize(ref targets, targets.Length + 1);
			System.Array.Resize(ref methods, methods.Length + 1);
			targets[targets.Length - 1] = (Object)call.Target;
			methods[methods.Length - 1] = call.Method.Name;
		}

		public void Invoke()
		{
			for (int i = 0; i < targets.Length; i++)
			{
				Host.call((Component)targets[i], targets[i].GetType().GetMethod(methods[i]), null);
			}
		}

		// Instantiate copies the event with its targets mapped to the clone, as Unity's serialization does.
		internal UnityEvent copy(System.Func<object, object> map)
		{
			return new UnityEvent { targets = (Object[])map(targets), methods = methods };
		}
	}
}
