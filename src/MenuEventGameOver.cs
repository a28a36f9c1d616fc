/*
 * Public parameterless methods that Unity UI events can call, each invoking its matching static
 * Action. All ten Actions start as empty lambdas, so an invoke with no subscribers does nothing.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuEventGameOver : MonoBehaviour
    {
        /// <summary>
        /// These are public fields, not events, so assigning one with = replaces every handler
        /// added before; subscribers use +=.
        /// </summary>
        public static Action OnBtnSound = () => {};
        public static Action OnBtnRestart = () => {};
        public static Action OnBtnThemesShow = () => {};
        public static Action OnBtnRewVideo4Coins = () => {};
        public static Action OnBtnLike = () => {};
        public static Action OnBtnGift = () => {};
        public static Action OnBtnShare = () => {};
        public static Action OnBtnLeadeBoards = () => {};
        public static Action OnBtnResetAchievs = () => {};
        public static Action OnBtnAchievsShow = () => {};

        public void BtnSoundOn()
        {
            OnBtnSound.Invoke();
        }
        public void BtnRestart()
        {
            OnBtnRestart.Invoke();
        }
        public void BtnThemeshow()
        {
            OnBtnThemesShow.Invoke();
        }
        public void BtnCoins4RewVideo()
        {
            OnBtnRewVideo4Coins.Invoke();
        }
        public void BtnLike()
        {
            OnBtnLike.Invoke();
        }
        public void BtnGift()
        {
            OnBtnGift.Invoke();
        }
        public void BtnShare()
        {
            OnBtnShare.Invoke();
        }

        public void BtnLeadeBoards()
        {
            OnBtnLeadeBoards.Invoke();
        }
        public void BtnResetAchievs()
        {
            OnBtnResetAchievs.Invoke();
        }
        public void BtnAchievsShow()
        {
            OnBtnAchievsShow.Invoke();
        }
    }
}
