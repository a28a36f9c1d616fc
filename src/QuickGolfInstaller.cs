/*
 * Supplies the Zenject bindings for the game scene in two parts. QuickGolfSettingsInstaller is a
 * ScriptableObject asset that holds tuning data, such as BallStatePunched.Settings with the punch
 * force and sounds, and it binds each block by its type. QuickGolfInstaller sits in the scene and
 * binds the scene-object references in the same way. It also registers the gameplay services as
 * singletons and exposes each one through the lifecycle interfaces it needs, so the container
 * calls its Initialize, Tick or Dispose.
 */
using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    [CreateAssetMenu(fileName = "QuickGolfSettingsInstaller", menuName = "Installers/QuickGolfSettingsInstaller")]
    public class QuickGolfSettingsInstaller : ScriptableObjectInstaller<QuickGolfSettingsInstaller>
    {
        [SerializeField]
        private GameController.Settings gameController;

        [Space(5)]
        [SerializeField]
        private BallStatePunched.Settings ballStatePunched;

        [SerializeField]
        private BallStateDead.Settings ballStateDead;

        [Space(5)]
        [SerializeField]
        private PunchCursor.Settings punchCursor;

        [SerializeField]
        private PunchStateRotate.Settings punchStateRotate;

        [SerializeField]
        private PunchStatePower.Settings punchStatePower;

        [Space(5)]
        [SerializeField]
        private ThemesController.Settings themeData;

        [SerializeField]
        private LevelsManager.Settings levels;

        [SerializeField]
        private CameraCtrl.Settings camera;

        [SerializeField]
        private CameraRatioMaker.Settings cameraRatio;

        [SerializeField]
        private WindSpeedGenerator.Settings windSpeed;

        [Space(5)]
        [SerializeField]
        private LeaderBoardSettings.Settings leaderBoard;

        [SerializeField]
        private ShareSettings.Settings share;


        /// <summary>
        /// Each field has its own type, so a request for, say, LevelsManager.Settings gets this
        /// asset's levels block.
        /// </summary>
        public override void InstallBindings()
        {
            Container.BindInstance(this.gameController);
            Container.BindInstance(this.ballStatePunched);
            Container.BindInstance(this.ballStateDead);
            Container.BindInstance(this.punchCursor);
            Container.BindInstance(this.punchStateRotate);
            Container.BindInstance(this.punchStatePower);
            Container.BindInstance(this.themeData);
            Container.BindInstance(this.levels);
            Container.BindInstance(this.camera);
            Container.BindInstance(this.cameraRatio);
            Container.BindInstance(this.windSpeed);
            Container.BindInstance(leaderBoard);
            Container.BindInstance(share);

        }
    }


    public class QuickGolfInstaller : MonoInstaller
    {
        /// <summary>
        /// Scene references are grouped for one inspector; the ball-related blocks are nested in
        /// BallSettings and unpacked one by one in InstallSettings.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public GameController.SceneSettings gameCtrl;
            public BallSettings ball;
            public PunchCursor.SceneObjSettings punchCursor;
            public ThemesController.SceneObjSettings themeData;
            public LevelsManager.SceneObjSettings levels;
            public CameraCtrl.SceneObjSettings camera;
            public CameraRatioMaker.SceneSettings cameraRation;
            public WindSpeedGenerator.SceneSettings windGener;

            [Serializable]
            public class BallSettings
            {
                public Ball.SceneObjSettings ballSettings;
                public BallStateDead.SceneObjSettings stateDead;
                public BallStatePunched.SceneObjSettings statePunched;
            }
        }

        [SerializeField] 
        Settings settings;
        

        public override void InstallBindings()
        {
            InstallQuickGolf();
            InstallSettings();
        }

        void InstallQuickGolf()
        {
            // WindSpeedGenerator is bound both as itself and as ITickable; AsSingle makes both
            // resolve to one instance, so the object injected elsewhere is the same one that
            // ticks.
            this.Container.Bind<WindSpeedGenerator>().AsSingle();
            this.Container.Bind<ITickable>().To<WindSpeedGenerator>().AsSingle();

            // These are bound only as themselves, so these bindings give them no initialize, tick
            // or dispose calls.
            this.Container.Bind<LeaderBoardSettings>().AsSingle();
            this.Container.Bind<ShareSettings>().AsSingle();

            this.Container.Bind<IInitializable>().To<CameraRatioMaker>().AsSingle();
            this.Container.Bind<CameraRatioMaker>().AsSingle();

            // GameController and ThemesController are the only services in this installer bound to
            // all three lifecycle interfaces; Ball, LevelsManager, PunchCursor and CameraCtrl get
            // no dispose call.
            this.Container.Bind<IInitializable>().To<GameController>().AsSingle();
            this.Container.Bind<ITickable>().To<GameController>().AsSingle();
            this.Container.Bind<IDisposable>().To<GameController>().AsSingle();
            this.Container.Bind<GameController>().AsSingle();

            this.Container.Bind<IInitializable>().To<Ball>().AsSingle();
            this.Container.Bind<ITickable>().To<Ball>().AsSingle();
            this.Container.Bind<Ball>().AsSingle();
            // Only the factory is bound as a single instance; none of the ball state classes gets
            // a binding of its own here.
            this.Container.Bind<BallStateFactory>().AsSingle();

            this.Container.Bind<IInitializable>().To<PunchCursor>().AsSingle();
            this.Container.Bind<ITickable>().To<PunchCursor>().AsSingle();
            this.Container.Bind<PunchCursor>().AsSingle();
            this.Container.Bind<PunchStateFactory>().AsSingle();
            // Each punch state gets a Zenject factory, so every Create call builds a new instance
            // with its dependencies injected, while PunchStateFactory itself stays single.
            this.Container.BindFactory<PunchStatePower, PunchStatePower.Factory>();
            this.Container.BindFactory<PunchStateRotate, PunchStateRotate.Factory>();
            this.Container.BindFactory<PunchStateNotShown, PunchStateNotShown.Factory>();
            

            this.Container.Bind<IInitializable>().To<LevelsManager>().AsSingle();
            this.Container.Bind<ITickable>().To<LevelsManager>().AsSingle();
            // LevelsManager supplies CurrentLevel, which the ball states read for the start
            // position, flag and coins.
            this.Container.Bind<LevelsManager>().AsSingle();

            this.Container.Bind<IInitializable>().To<ThemesController>().AsSingle();
            this.Container.Bind<ITickable>().To<ThemesController>().AsSingle();
            this.Container.Bind<IDisposable>().To<ThemesController>().AsSingle();
            this.Container.Bind<ThemesController>().AsSingle();

            this.Container.Bind<IInitializable>().To<CameraCtrl>().AsSingle();
            this.Container.Bind<ITickable>().To<CameraCtrl>().AsSingle();
            this.Container.Bind<CameraCtrl>().AsSingle();
        }

        void InstallSettings()
        {
            // Each block is bound by its own type, such as the BallStatePunched.SceneObjSettings
            // that BallStatePunched's constructor takes; the three ball blocks come from the
            // nested BallSettings.
            Container.BindInstance(settings.gameCtrl);
            Container.BindInstance(settings.ball.ballSettings);
            Container.BindInstance(settings.ball.stateDead);
            Container.BindInstance(settings.ball.statePunched);
            Container.BindInstance(settings.punchCursor);
            Container.BindInstance(settings.themeData);
            Container.BindInstance(settings.levels);
            Container.BindInstance(settings.camera);
            Container.BindInstance(settings.cameraRation);
            Container.BindInstance(settings.windGener);
        }
    }
}
