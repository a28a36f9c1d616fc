/*
 * Shows the in-game panel and close button and writes the current level score into the level
 * label; it does not override Stop.
 */
namespace QuickGolf
{
    public class MenuStateStart : MenuState
    {
        public MenuStateStart(MenuHandler menuHandler) : base(menuHandler)
        {
        }

        public override void Start()
        {
            menuHandler.PanelInGame.SetActive(true);
            menuHandler.BtnClose.SetActive(true);
            menuHandler.TxtLevelNumb.text = string.Empty + menuHandler.LevelScore;
        }
    }
}
