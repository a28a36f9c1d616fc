// Stand-in for the Zenject interfaces and the [Inject] attribute.
using System;

namespace Zenject
{
    public interface ITickable
    {
        void Tick();
    }

    public interface IInitializable
    {
        void Initialize();
    }

    public interface IInstaller
    {
        DiContainer Container { get; set; }
        void InstallBindings();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute
    {
    }
}
