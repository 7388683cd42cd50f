/*
 * Store screen state: Enter shows the panel and hides the full-version button when
 * Options.fullVersion is set; Exit hides the panel.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class StoreMenu : State 
{
	public GameObject storeMenu;
	public GameObject fullButton;
	
	public StoreMenu()
	{
		id = MenuState.Store;
	}
	
	public override IEnumerator Enter ()
	{
		storeMenu.SetActive(true);
		
		if (Options.fullVersion)
			fullButton.SetActive(false);
		
		return new object[0].GetEnumerator();
	}
	
	public override void Exit ()
	{
		storeMenu.SetActive(false);
	}
}
