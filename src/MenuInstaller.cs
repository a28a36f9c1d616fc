/*
 * Sets up Zenject bindings for the menu scene in two parts. MenuSettingsInstaller is a
 * ScriptableObject asset, created from the Installers menu, that holds the menu states' tuning
 * data and binds each block as an instance. MenuInstaller sits in the scene and binds the
 * scene-object references from its serialized MenuSettings in the same way. It also registers the
 * menu services and declares the theme signals, and injected classes then receive these objects by
 * their types.
 */
using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    [CreateAssetMenu(fileName = "MenuSettingsInstaller", menuName = "Installers/MenuSettingsInstaller")]
    public class MenuSettingsInstaller : ScriptableObjectInstaller<MenuSettingsInstaller>
    {
        [SerializeField] 
        private MenuHandler.MenuSettings menu;

        [SerializeField] 
        private MenuStateTapToStart.Settings stateTapToStart;

        [SerializeField]
        private MenuStateTutorial.Settings stateTutorial;

        [SerializeField]
        private MenuStateTimerShow.Settings stateTimeShow;

        [SerializeField]
        private MenuStateGameOver.Settings stateGameOver;

        [SerializeField]
        private MenuStateGift.Settings stateGift;

        [SerializeField]
        private MenuStateEarnCoins.Settings stateEarnCoins;

        [SerializeField]
        private MenuStateTheme.Settings stateThemes;

        [SerializeField]
        private UIThemesSpawner.Settings themesSpawner;

        /// <summary>
        /// Each field has a different type, so a constructor that asks for, say,
        /// MenuStateGift.Settings receives exactly that block from this asset.
        /// </summary>
        public override void InstallBindings()
        {
            this.Container.BindInstance(menu);
            this.Container.BindInstance(stateTapToStart);
            this.Container.BindInstance(stateTutorial);
            this.Container.BindInstance(stateTimeShow);
            this.Container.BindInstance(stateGameOver);
            this.Container.BindInstance(stateGift);
            this.Container.BindInstance(stateEarnCoins);
            this.Container.BindInstance(stateThemes);
            this.Container.BindInstance(themesSpawner);
        }
    }

    public class MenuInstaller : MonoInstaller
    {
        /// <summary>
        /// Groups the scene references so they can be filled in on one component; MenuEvent is not
        /// bound in InstallSettings.
        /// </summary>
        [Serializable]
        public class MenuSettings
        {
            public GameObject MenuEvent;
            public MenuHandler.SceneObjSettings menu;
            public MenuStateTapToStart.SceneSettings stateTapToStart;
            public MenuStateGameOver.SceneObjSettings stateGameOver;
            public MenuStateRateUs.SceneObjSettings stateRateUs;
            public MenuStateGift.SceneObjSettings stateGift;
            public MenuStateEarnCoins.SceneObjSettings stateEarnCoins;
            public MenuStateTheme.SceneObjSettings stateThemes;
            public MenuStateReviveForVideo.SceneObjSettings stateRevive4Video;
            public MenuStateTutorial.SceneObjSettings stateTutorial;
            public UIThemesSpawner.SceneObjSettings themesSpawner;
        }

        [SerializeField] private MenuSettings settings;
        
        public override void InstallBindings()
        {
            InstallMenu();
            InstallSettings();
            InstallSignals();
        }

        void InstallMenu()
        {
            // With AsSingle on one concrete type, Zenject shares a single MenuHandler across its
            // interface bindings and its direct binding, so the same object gets initialize, tick
            // and dispose calls and can also be injected.
            this.Container.Bind<MenuStateFactory>().AsSingle();
            this.Container.Bind<IInitializable>().To<MenuHandler>().AsSingle();
            this.Container.Bind<ITickable>().To<MenuHandler>().AsSingle();
            this.Container.Bind<IDisposable>().To<MenuHandler>().AsSingle();
            this.Container.Bind<MenuHandler>().AsSingle();

            this.Container.Bind<AudioPlayer>().AsSingle();
            // Each UITheme.Factory call instantiates the spawner's ThemePrefab and returns its
            // UITheme component; the prefab reference is read from the scene settings while the
            // bindings are installed.
            this.Container.BindFactory<UITheme, UITheme.Factory>().
              FromComponentInNewPrefab(this.settings.themesSpawner.ThemePrefab);

            // A single AsyncProcessor component on a new GameObject, grouped under
            // CompositionRoot, gives injected classes a component to start coroutines on, as
            // BallStatePunched does.
            Container.Bind<AsyncProcessor>().FromNewComponentOnNewGameObject().UnderTransformGroup("CompositionRoot").AsSingle();

            // UIThemesSpawner is bound only as IInitializable, so it runs at startup but cannot be
            // injected by its own type from these bindings.
            this.Container.Bind<IInitializable>().To<UIThemesSpawner>().AsSingle();
        }

        void InstallSettings()
        {
            // Bound by type like the asset blocks above; each field again has its own type, so
            // each resolves to one instance.
            Container.BindInstance(settings.menu);
            Container.BindInstance(settings.stateTapToStart);
            Container.BindInstance(settings.stateGameOver);
            Container.BindInstance(settings.stateRateUs);
            Container.BindInstance(settings.stateGift);
            Container.BindInstance(settings.stateEarnCoins);
            Container.BindInstance(settings.stateThemes);
            Container.BindInstance(settings.stateRevive4Video);
            Container.BindInstance(settings.stateTutorial);
            Container.BindInstance(settings.themesSpawner);
        }

        void InstallSignals()
        {
            // Declares the theme buy and select signals so they can be fired and subscribed to
            // within this container.
            this.Container.DeclareSignal<SignalThemeBuy>();
            this.Container.DeclareSignal<SignalThemeSelect>();
        }
    }
}
