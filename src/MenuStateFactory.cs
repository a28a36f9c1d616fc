/*
 * Turns a MenuStates value into a new MenuState object for MenuHandler.ChangeState. Each object is
 * created through the Zenject container, so its dependencies are injected and the caller's extra
 * arguments fill the remaining constructor parameters.
 */
using ModestTree;
using Zenject;

namespace QuickGolf
{
    public class MenuStateFactory
    {
        /// <summary>
        /// Used for every creation. Nothing is cached, so each call returns a new state.
        /// </summary>
        private readonly DiContainer container;

        public MenuStateFactory(DiContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Each case maps one enum value to its class. Extra arguments are matched to constructor
        /// parameters by type, so ChangeState(MenuStates.GameOver, true) gives MenuStateGameOver
        /// its bool. A value without a case throws.
        /// </summary>
        public MenuState Create(MenuStates state, params object[] constructorArgs)
        {
            switch (state)
            {
                case MenuStates.TapToStart:
                    return container.Instantiate<MenuStateTapToStart>(constructorArgs);
                case MenuStates.InGameStart:
                    return container.Instantiate<MenuStateStart>(constructorArgs);
                case MenuStates.InGameTimer:
                    return container.Instantiate<MenuStateTimerShow>(constructorArgs);
                case MenuStates.GameOver:
                    return container.Instantiate<MenuStateGameOver>(constructorArgs);
                case MenuStates.ShowText:
                    return container.Instantiate<MenuStateShowText>(constructorArgs);
                case MenuStates.RateUs:
                    return container.Instantiate<MenuStateRateUs>(constructorArgs);
                case MenuStates.Gift:
                    return container.Instantiate<MenuStateGift>(constructorArgs);
                case MenuStates.ThemeShow:
                    return container.Instantiate<MenuStateTheme>(constructorArgs);
                case MenuStates.Revive4Video:
                    return container.Instantiate<MenuStateReviveForVideo>(constructorArgs);
                case MenuStates.EarnCoins:
                    return container.Instantiate<MenuStateEarnCoins>(constructorArgs);
                case MenuStates.Tutorial:
                    return container.Instantiate<MenuStateTutorial>(constructorArgs);
                default:
                    throw Assert.CreateException();
            }
        }
    }
}
