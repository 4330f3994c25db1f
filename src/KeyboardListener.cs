/*
 * Fires the assigned UnityEvent on the frame the chosen key goes down, and not again while the key
 * is held.
 */
using UnityEngine;
using UnityEngine.Events;

public class KeyboardListener : MonoBehaviour 
{
	#region Public Vars
	public UnityEvent eventToInvoke;
	#endregion

	#region Private Vars
	[SerializeField] private KeyCode keyCode;
	#endregion

	#region Private Methods

	void Update ()
	{
		if (Input.GetKeyDown(keyCode))
		{
			eventToInvoke?.Invoke();
		}
	}

	#endregion
}
