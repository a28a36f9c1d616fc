/*
 * Connects Unity UI callbacks to static events: each public method invokes one static Action that
 * other classes subscribe to. Every Action starts as an empty lambda, so Invoke does nothing when
 * no one is subscribed. OnThemeChange has no invoking method here.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuEvent : MonoBehaviour
    {
        public static Action OnBtnClose = () => {};
        public static Action OnGiftOpen = () => {};
        public static Action OnGetCoins = () => {};
        public static Action OnBackFromThemes = () => {};
        public static Action OnRateUsYes = () => {};
        public static Action OnRateUsNo = () => {};
        public static Action OnBtnRewVideoOK = () => {};
        public static Action OnBtnRewVideoClose = () => {};
        public static Action<string> OnThemeChange = (themeName) => {};


        public void BtnClose()
        {
            OnBtnClose.Invoke();
        }
        public void GiftOpen()
        {
            OnGiftOpen.Invoke();
        }
        public void BtnGetCoins()
        {
            OnGetCoins.Invoke();
        }
        public void BtnRateUsYes()
        {
            OnRateUsYes.Invoke();
        }
        public void BtnRateUsNo()
        {
            OnRateUsNo.Invoke();
        }
        public void BtnThemeBack()
        {
            OnBackFromThemes.Invoke();
        }

        public void BtnRewVideoOK()
        {
            OnBtnRewVideoOK.Invoke();
        }
        public void BtnRewVideoClose()
        {
            OnBtnRewVideoClose.Invoke();
        }
    }
}
