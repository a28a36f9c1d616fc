// Stand-in for the Zenject scene context: installs the scene's installers into one container,
// initializes, ticks and disposes what they bound.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        public List<IInstaller> Installers = new List<IInstaller>();

        public DiContainer Container { get; private set; }

        private List<ITickable> tickables = new List<ITickable>();

        /// <summary>
        /// All of this runs in Start. Zenject's SceneContext installs its bindings in Awake and
        /// calls Initialize later, in Start.
        /// </summary>
        private void Start()
        {
            Container = new DiContainer();
            foreach (IInstaller installer in Installers)
            {
                installer.Container = Container;
                installer.InstallBindings();
            }
            foreach (IInitializable initializable in Container.ResolveAll<IInitializable>())
            {
                initializable.Initialize();
            }
            tickables = Container.ResolveAll<ITickable>();
        }

        private void Update()
        {
            foreach (ITickable tickable in tickables)
            {
                tickable.Tick();
            }
        }

        private void OnDestroy()
        {
            if (Container == null)
            {
                return;
            }
            foreach (IDisposable disposable in Container.ResolveAll<IDisposable>())
            {
                disposable.Dispose();
            }
        }
    }
}
