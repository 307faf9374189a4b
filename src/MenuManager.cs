using UnityEngine;

/// <summary>
/// Keeps exactly one menu open: opening another closes the previous one.
/// </summary>
public class MenuManager : MonoBehaviour {

	public Menu currentMenu;

	public MenuManager()
	{
		
	}
	// Use this for initialization
	public void Start ()
	{
		ShowMenu (currentMenu);
	}


	// Show specific menu as main menu
	public void ShowMenu (Menu menu)
	{
		if (currentMenu != null)
			currentMenu.IsOpen = false;

		currentMenu = menu;
		// Assumes menu is not null; currentMenu set in the Inspector is opened at Start.
		currentMenu.IsOpen = true;
	}





}
