/*
 * Loads theme descriptions from JSON text assets, sorts them by menu order and applies the saved
 * one, falling back to the first. Applying a theme pushes its colors, textures, coin values and
 * ball physics into shared materials, HUD elements, the ball, the level manager and the cursor
 * dots. The theme is reapplied when the menu event, the select signal or a direct edit of
 * settings.currentTheme asks for another one. Restart and new-spot events only put the ball's last
 * themed physics material back. Dispose drops every subscription that Initialize made.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace QuickGolf
{    
	public class ThemesController : ITickable, IInitializable, IDisposable 
	{
		public enum ThemesType
		{
			Normal, Desert, Winter, Space, Maya, Harbor
		}

		[System.Serializable]
		public class SceneObjSettings
		{
			[Tooltip("Image of clock (menu object) ")]
			[SerializeField] private Image imgClock;
			[Tooltip("Text of labelLevel (menu object)")]
			[SerializeField] private UnityEngine.UI.Text labelLevel;
			[SerializeField] private LineRenderer pullTrajectLineRen;

			public Image ImgClock { get { return imgClock; } }
			public UnityEngine.UI.Text LabelLevel { get { return labelLevel; } }
			public LineRenderer PullTrajectLineRen { get { return pullTrajectLineRen; } }

		}

		[System.Serializable]
		public class Settings
		{
			/// <summary>
			/// Public so that edits made outside SetTheme, such as in the inspector, are caught by
			/// Tick on the next frame.
			/// </summary>
			public ThemesType currentTheme;

			[Tooltip("GrassUp material")]
			[Header("Materials")]
			[SerializeField] private Material grassUpMat;
			[Tooltip("GrassMiddle material")]
			[SerializeField] private Material grassMiddleMat;
			[Tooltip("Shadow material")]
			[SerializeField] private Material shadowMat;
			[Tooltip("Ground material")]			
			[SerializeField] private Material groundMat;

			[Tooltip("BackGround material")]			
			[SerializeField] private Material backGMat;
			[Tooltip("Theme object's material")]
			[SerializeField] private Material themeObjMat;
			[Tooltip("Environment object material")]
			[SerializeField] private Material environMat;
			[Tooltip("Flag  material")]
			[SerializeField] private Material flagMat;			
			[Tooltip("Hole Above  material")]
			[SerializeField] private Material holeAboveMat;			
			[Tooltip("Hole Under material")]
			[SerializeField] private Material holeUnder;
			[SerializeField] private Material ballMat;
			[SerializeField] private Material trailMat;


			public Material GrassUpMat { get { return grassUpMat; } }
			public Material GrassMiddleMat { get { return grassMiddleMat; } }
			public Material ShadowMat { get { return shadowMat; } }
			public Material GroundMat { get { return groundMat; } }
			public Material BackGMat { get { return backGMat; } }
			public Material ThemeObjMat { get { return themeObjMat; } }
			public Material EnvironMat { get { return environMat; } }
			public Material FlagMat { get { return flagMat; } }
			public Material HoleAboveMat { get { return holeAboveMat; } }
			public Material HoleUnderMat { get { return holeUnder; } }
			public Material BallMat { get { return ballMat; } }
			public Material TrailMat { get { return trailMat; } }

		}
		/// <summary>
		/// Shader property name of a material's main texture.
		/// </summary>
		private readonly string _mainTex = "_MainTex";
		/// <summary>
		/// Field injection: Zenject fills these after the constructor, so they are usable from
		/// Initialize on but not in the constructor.
		/// </summary>
		[Inject] private MenuHandler menuHandler;
		[Inject] private MenuStateTapToStart.SceneSettings menuStateTap2Start;
		[Inject] private LevelsManager levelManager;
		/// <summary>
		/// Physics material loaded by the last applied theme; Reload puts it back on the ball's
		/// collider.
		/// </summary>
		private PhysicsMaterial2D ballPhys;
		private readonly Ball ball;

		private readonly ThemesController.Settings settings;
		private readonly SceneObjSettings scSettings;
		private readonly PunchCursor punchCursor;
		private SignalThemeSelect signalThemeSelect;

		/// <summary>
		/// Last theme Tick saw; it starts at the enum default Normal, so a different saved theme is
		/// applied once more on the first Tick.
		/// </summary>
		private ThemesType themeCheck;

		public ThemesController(ThemesController.Settings settings, ThemesController.SceneObjSettings scSettings,
			PunchCursor punchCursor, SignalThemeSelect signalThemeSelect,Ball ball)
		{
			this.settings = settings;
			this.scSettings = scSettings;
			this.punchCursor = punchCursor;
			this.signalThemeSelect = signalThemeSelect;
			this.ball = ball;
		}
		public List<Theme> ListThemes { get; set; }

		public void Initialize()
		{
			ListThemes = new List<Theme>();
			// Loads every TextAsset under that Resources path; files whose JSON gives null are
			// skipped.
			TextAsset[] textList = Resources.LoadAll<TextAsset>(Constants._themesSettings);
			foreach(TextAsset te in textList)
			{
				Theme th = JsonUtility.FromJson<Theme>(te.text);
				if (th != null)
				{
					ListThemes.Add(th);
				}
			}
			// OrderBy is stable, so themes with equal orderInMenu keep their load order.
			ListThemes = ListThemes.OrderBy(o => o.menuSettings.orderInMenu).ToList();
			// With no theme loaded, ListThemes[0] throws; otherwise the first theme in menu order
			// becomes the saved default.
			if (String.IsNullOrEmpty(PrefsCenter.CurrentTheme)) PrefsCenter.CurrentTheme = ListThemes[0].name;
			// Only a saved name equal to a lowercased enum member picks a theme here; with no
			// match, nothing is applied at startup.
			foreach (ThemesType th in Enum.GetValues(typeof(ThemesType)))
			{
				if (th.ToString().ToLower() == PrefsCenter.CurrentTheme)
				{
					settings.currentTheme = th;
					SetTheme(settings.currentTheme.ToString());
					break;
				}
			}

			// Runs after SetTheme so that a matched theme's CoinMin and CoinMax are already set on
			// the level manager.
			levelManager.CoinsSetUp();
			GameEvent.OnRestartGame += Reload;
			GameEvent.OnRestartLevel += Reload;
			GameEvent.OnNewSpot += Reload;
			MenuEvent.OnThemeChange += SetTheme;
			signalThemeSelect += SetTheme;
		}

		public void Tick()
		{
			// Comparing with themeCheck limits SetTheme to frames where the selected theme
			// actually changed.
			if (settings.currentTheme != themeCheck)
			{
				themeCheck = settings.currentTheme;
				SetTheme(settings.currentTheme.ToString());
			}
		}

		/// <summary>
		/// The events are static, so without unsubscribing they would keep calling into this
		/// controller after disposal.
		/// </summary>
		public void Dispose()
		{
			GameEvent.OnRestartGame -= Reload;
			GameEvent.OnRestartLevel -= Reload;
			GameEvent.OnNewSpot -= Reload;
			MenuEvent.OnThemeChange -= SetTheme;
			signalThemeSelect -= SetTheme;
		}

		/// <summary>
		/// The two overloads match the no-argument and bool event signatures; the bool is ignored.
		/// </summary>
		private void Reload() => ball.ColliderBall.sharedMaterial = ballPhys;


		private void Reload(bool value) => ball.ColliderBall.sharedMaterial = ballPhys;




		/// <summary>
		/// Looks the name up case-insensitively and takes the first match. An unknown name only
		/// logs an error: the materials, HUD, ball and saved preference stay as they were.
		/// </summary>
		private void SetTheme(string themeName)
		{
			themeName = themeName.ToLower();
			Theme currTh = null;
			foreach (Theme th in ListThemes)
			{
				if (th.name.ToLower() == themeName)
				{
					currTh = th;
					break;
				}
			}
			if (currTh != null)
			{
				// Saved lowercased, and only once the theme is found.
				PrefsCenter.CurrentTheme = themeName;
				// These materials are the assets referenced in settings, so every renderer sharing
				// one of them changes together.
				settings.GrassUpMat.color = currTh.fieldsColors.colUp;
				settings.GrassMiddleMat.color = currTh.fieldsColors.colMiddle;
				settings.ShadowMat.color = currTh.fieldsColors.colShadow;
				settings.GroundMat.color = currTh.fieldsColors.colGround;

				Texture bgTexture = Tools.LoadFromRes<Texture2D>(currTh.textures.backG.pathTexture);
				settings.BackGMat.SetTexture(_mainTex, bgTexture);
				settings.BackGMat.color = currTh.textures.backG.color;

				Texture thObjTexture = Tools.LoadFromRes<Texture2D>(currTh.textures.themeObj.pathTexture);
				settings.ThemeObjMat.SetTexture(_mainTex, thObjTexture);
				settings.ThemeObjMat.color = currTh.textures.themeObj.color;

				Texture envTexture = Tools.LoadFromRes<Texture2D>(currTh.textures.environ.pathTexture);
				settings.EnvironMat.SetTexture(_mainTex, envTexture);
				settings.EnvironMat.color = currTh.textures.environ.color;

				Texture flagTexture = Tools.LoadFromRes<Texture2D>(currTh.textures.flag.pathTexture);
				settings.FlagMat.SetTexture(_mainTex, flagTexture);
				settings.FlagMat.color = currTh.textures.flag.color;

				Texture holeAboveText = Tools.LoadFromRes<Texture2D>(currTh.textures.holeAbove.pathTexture);
				settings.HoleAboveMat.SetTexture(_mainTex, holeAboveText);
				settings.HoleAboveMat.color = currTh.textures.holeAbove.color;

				Texture holeUnderText = Tools.LoadFromRes<Texture2D>(currTh.textures.holeUnder.pathTexture);
				settings.HoleUnderMat.SetTexture(_mainTex, holeUnderText);
				settings.HoleUnderMat.color = currTh.textures.holeUnder.color;

				menuHandler.TxtGameState.color = currTh.menuSettings.colTxtGameState;
				menuHandler.TxtLevelNumb.color = currTh.menuSettings.colTxtLevelHUD;
				scSettings.LabelLevel.color = currTh.menuSettings.colTxtLevelHUD;
				menuHandler.Indicator2.color = currTh.menuSettings.colClockHUD;
				scSettings.ImgClock.color = currTh.menuSettings.colClockHUD;
				menuStateTap2Start.TxtTapToStart.color = currTh.menuSettings.colTapToStart;
				ball.CoinsChipIn = currTh.coinSetting.chipIn;
				levelManager.CoinMin = currTh.coinSetting.min;
				levelManager.CoinMax = currTh.coinSetting.max;
				Texture ballPicTexture = Tools.LoadFromRes<Texture2D>(currTh.ballSettings.ballPic.pathTexture);
				settings.BallMat.SetTexture(_mainTex, ballPicTexture);
				settings.BallMat.SetColorWithoutAlpha(currTh.ballSettings.ballPic.color);
				ball.RigidBall.gravityScale = currTh.ballSettings.Gravity;
				// Cached right after loading so that Reload can restore exactly this material.
				ball.ColliderBall.sharedMaterial = Tools.LoadFromRes<PhysicsMaterial2D>(currTh.ballSettings.pathBallPh2dMat);
				ballPhys = ball.ColliderBall.sharedMaterial;
				// Only the dot color is themed here; the punch states drive dot alpha through
				// SetColorAlpha.
				Color punchDotCol = currTh.ballSettings.colDotsPunchCursor;
				foreach (SpriteRenderer sr in punchCursor.CursorDots)
				{
					sr.SetColorWithoutAlpha(punchDotCol);
				}

				Texture trailTexture = Tools.LoadFromRes<Texture2D>(currTh.ballSettings.trailPicPath);
				settings.TrailMat.SetTexture(_mainTex, trailTexture);
				// The trajectory line blends from the theme's start color to its end color along
				// its length.
				scSettings.PullTrajectLineRen.startColor = currTh.ballSettings.colPullTrajectStartColor;
				scSettings.PullTrajectLineRen.endColor = currTh.ballSettings.colPullTrajectEndColor;
			} else
			{
				Debug.LogError("Theme " + themeName + " doesnt exist");
			}
		}


	}
}
