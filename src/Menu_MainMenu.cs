/*
 * Forwards main-menu button presses to the panels held by Menu_Manager. Settings, shop and level
 * selection open over what is shown, while customization first closes every menu; the weapons
 * variant then switches that panel to weapons.
 */
using UnityEngine;

public class Menu_MainMenu : MonoBehaviour {

    public static Menu_MainMenu instance;

    public Menu_Manager MM;

    void Start()
    {
        if (MM == null) { Debug.LogError("Menu Manager not assigned! | " + gameObject.name); }

        instance = this;
    }

    public void ShowSettingsMenu(){
        MM.SettingsMenu.SetActive(true);
    }

    public void ShowShopMenu()
    {
        MM.ShopMainMenu.SetActive(true);
    }

    public void ShowLevelSelectionMenu()
    {
        MM.LevelSelectionMenu.SetActive(true);
    }

    public void ShowCustomizeMenu()
    {
        MM.CloseAllMenus();
        MM.CustomizeMenu.SetActive(true);
    }

    public void ShowCustomizeMenuWeapons()
    {
        MM.CloseAllMenus();
        MM.CustomizeMenu.SetActive(true);
        MM.CustomizeMenu.GetComponent<Menu_Customization>().SelectWeapons();
    }

}
