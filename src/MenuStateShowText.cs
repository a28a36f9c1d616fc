/*
 * Shows a status message on the shared game-state text and fades it out. Start shows the text and
 * runs a coroutine on the handler's Async runner that moves it toward alpha 0 over DurTxtState;
 * Stop hides it.
 */
namespace QuickGolf
{
    public class MenuStateShowText : MenuState
    {
        private readonly GameController.Settings gameSettings;
        private readonly string message;

        public MenuStateShowText(MenuHandler menuHandler, GameController.Settings gameSettings, string message = "") : base(menuHandler)
        {
            this.gameSettings = gameSettings;
            this.message = message;
        }

        public override void Start()
        {
            menuHandler.TxtGameState.gameObject.SetActive(true);
            menuHandler.TxtGameState.text = message;
            // Alpha is reset first so the fade always begins fully opaque, whatever color the text
            // was left with.
            menuHandler.TxtGameState.color = menuHandler.TxtGameState.color.SetAlpha(1f);
            menuHandler.Async.StartCoroutine(Tools.ChangeColor(menuHandler.TxtGameState,
                menuHandler.TxtGameState.color.SetAlpha(0f), gameSettings.DurTxtState));
        }

        public override void Stop()
        {
            menuHandler.TxtGameState.gameObject.SetActive(false);
        }
    }
}
