/*
 * Keeps one lazily created shared instance; InitAdmob chooses the interstitial ad id for the
 * running platform from the init data, then asks for an interstitial.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
	public class AdsCtrl
	{
		private static AdsCtrl instance;

		private string idInter;
		private string rewardedVideoZone;

		/// <summary>
		/// Starts with an empty delegate, so raising it needs no null check.
		/// </summary>
		public static event Action OnRewVideoFinished = delegate { };

		public AdsCtrl()
		{
		}

		public static AdsCtrl GetInstance()
		{
			if (instance == null)
			{
				instance = new AdsCtrl();
			}
			return instance;
		}

		public void InitAdmob(InitData initDataObj)
		{
			idInter = Application.platform == RuntimePlatform.IPhonePlayer ? initDataObj.Ads.admobIdIOS : initDataObj.Ads.admobIdAndroid;

			InterstitialRequest();
		}

		public void AdmobShowInterstitial()
		{
		}

		private void InterstitialRequest()
		{
		}

		public void RewardedVideo()
		{
		}
		public bool IsUnityAdsReady()
		{
			return false;
		}

	}
}
