using System.Collections;
using UnityEngine;

/// <summary>
/// A career menu screen. MenuController enters and exits the states; each state fills its own
/// panel in Enter and hides it in Exit.
/// </summary>
[System.Serializable]
public class State : MonoBehaviour
{
	public MenuState id;

	public virtual IEnumerator Enter()
	{
		yield break;
	}

	public virtual void Exit()
	{
	}
}
