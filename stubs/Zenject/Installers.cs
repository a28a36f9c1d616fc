// Stand-in for the Zenject installer base classes.
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstaller : MonoBehaviour, IInstaller
    {
        public DiContainer Container { get; set; }

        public abstract void InstallBindings();
    }

    public abstract class ScriptableObjectInstaller<T> : ScriptableObject, IInstaller
        where T : ScriptableObjectInstaller<T>
    {
        public DiContainer Container { get; set; }

        public abstract void InstallBindings();
    }
}
