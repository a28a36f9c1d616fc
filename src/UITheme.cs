/*
 * One row in the theme shop. Init binds a Theme and draws its name and price, and it must run
 * before Refresh or BtnSelect, which read that theme. BtnSelect selects an owned theme, buys and
 * then selects it if there are enough coins, or else shows the no-coins notice. Zenject injects
 * the dependencies, and rows are created through the nested Factory.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace QuickGolf
{
    public class UITheme : MonoBehaviour
    {
        private const string STR_OWNED = "owned";

        [SerializeField] private Text txtName;
        [SerializeField] private Text txtPrice;

        [Inject] private SignalThemeSelect signalThemeSelect;
        [Inject] private SignalThemeBuy signalThemeBuy;
        [Inject] private MenuHandler menuHandler;
        [Inject] private AudioPlayer auPlayer;

        private Theme theme;

        private bool IsOwned
        {
            get { return theme.menuSettings.price == 0 || PrefsCenter.IsThemeBought(theme.name); }
        }

        public void Init(Theme theme)
        {
            this.theme = theme;
            Refresh();
        }

        public void Refresh()
        {
            txtName.text = theme.name;
            // The conditional binds loosest, so an owned theme shows "owned" and the others show
            // their price as text.
            txtPrice.text = IsOwned ? STR_OWNED : string.Empty + theme.menuSettings.price;
        }

        public void BtnSelect()
        {
            auPlayer.Play(menuHandler.AudioSource, menuHandler.Click);

            if (IsOwned)
            {
                signalThemeSelect.Fire(theme.name);
            }
            else if (PrefsCenter.CoinsCount >= theme.menuSettings.price)
            {
                // Coins and ownership are saved before the signals fire, so listeners that refresh
                // see the new state: 150 coins and a price of 100 leave 50, and the row reads
                // owned.
                PrefsCenter.CoinsCount -= theme.menuSettings.price;
                PrefsCenter.SetThemeBought(theme.name);
                signalThemeBuy.Fire();
                signalThemeSelect.Fire(theme.name);
            }
            else
            {
                OnBackEvent.Instance.showNoCoin();
            }
        }

        public class Factory : Factory<UITheme> { }
    }
}
