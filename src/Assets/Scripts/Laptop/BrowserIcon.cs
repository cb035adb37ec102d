/*
 * Browser icon that, after the base open, initializes the browser application's pages and tabs.
 */
using Assets.Scripts.Laptop;

namespace Assets.Scripts.Laptop
{
    class BrowserIcon : LaptopIcon
    {
        public override void OpenApplication()
        {
            base.OpenApplication();
            // Needs a BrowserScript on Application; without one GetComponent returns null and
            // Initialize throws.
            Application.GetComponent<BrowserScript>().Initialize();
        }
    }
}
