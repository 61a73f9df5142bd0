/*
 * Shows one of five menus inside a shared panel, with presentMenu remembering which one is open (0
 * for none). Choosing the open menu again hides the panel; choosing another hides all five, then
 * shows the new one and the panel. hideMenu leaves the panel alone, and a number outside 1 to 5
 * shows an empty panel.
 */
using UnityEngine;

public class menuController : MonoBehaviour
{
	public GameObject menuPanel;
	public GameObject menu1;
	public GameObject menu2;
	public GameObject menu3;
	public GameObject menu4;
	public GameObject menu5;

	int presentMenu;

	// Use this for initialization
	void Start ()
	{
		presentMenu = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void showMenu(int num){
		if (presentMenu == num) {
			hideMenuPanel();
			presentMenu = 0;
			return;
		}
		
		hideMenu();
		switch (num) {
		case 1:
			menu1.SetActive(true);
			break;
		case 2:
			menu2.SetActive(true);
			break;
		case 3:
			menu3.SetActive(true);
			break;
		case 4:
			menu4.SetActive(true);
			break;
		case 5:
			menu5.SetActive(true);
			break;
		default:
			break;
		}
		showMenuPanel();
		presentMenu = num;
	}
	
	public void hideMenu(){
		menu1.SetActive(false);
		menu2.SetActive(false);
		menu3.SetActive(false);
		menu4.SetActive(false);
		menu5.SetActive(false);
	}

	void showMenuPanel(){
		menuPanel.SetActive(true);
	}

	public void hideMenuPanel(){
		presentMenu=0;
		menuPanel.SetActive(false);
	}
	
}
