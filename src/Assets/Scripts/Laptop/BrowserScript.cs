/*
 * Drives an in-game browser window with two pages, a search page and a medical-info site, and the
 * tab bar above them. Initialize hides both pages, then chooses which one to show and which tabs
 * to create from the action the story is waiting for and whether research has been done.
 * OpenApplication(string) switches pages when a tab is picked, and CloseApplication hides both.
 */
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Assets.Scripts.Laptop
{
    public class BrowserScript : LaptopApplication
    {
        public GameObject WebMDWebsite;
        public GameObject Google;

        public TabBarScript TabBar;

        public void Initialize()
        {
            // Both pages start hidden so that exactly one is turned on by the switch below.
            WebMDWebsite.SetActive(false);
            Google.SetActive(false);

            // Falls back to the first TabBarScript found in the scene when none was assigned in
            // the inspector.
            if (TabBar == null) {
                TabBar = FindObjectOfType<TabBarScript>();
            }

            // While the story waits on the search button or the bulimia page, the browser opens
            // straight on the info site. In every other state it opens on the search page, with
            // the info tab added only after research is done.
            switch (GameState.WaitingForAction) {
                case Action.LaptopSearchButton:
                case Action.LandOnBulimiaPage:
                    WebMDWebsite.SetActive(true);
                    TabBar.InitializeTabs(new string[] { "OnlineMD", "Goggles" });
                    break;

                default:
                    Google.SetActive(true);
                    if(_inkManager.HasDoneResearch) {
                        TabBar.InitializeTabs(new string[] { "Goggles", "OnlineMD" });
                    } else {
                        TabBar.InitializeTabs(new string[] { "Goggles" });
                    }
                    break;
            }
        }

        public override void CloseApplication()
        {
            base.CloseApplication();
            WebMDWebsite.SetActive(false);
            Google.SetActive(false);
        }

        /// <summary>
        /// Compares the tag case-insensitively with the two tab labels, so "Goggles" and "goggles"
        /// both work. Any other tag leaves the visible page as it was.
        /// </summary>
        public void OpenApplication(string tag)
        {
            if(tag.ToLower() == "goggles") {
                WebMDWebsite.SetActive(false);
                Google.SetActive(true);
            } else if(tag.ToLower() == "onlinemd") {
                WebMDWebsite.SetActive(true);
                Google.SetActive(false);
            }
        }
    }
}
