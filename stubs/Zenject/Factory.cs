// Stand-in for the Zenject factory: creates T through the container, or from a prefab.
namespace Zenject
{
    public class Factory<T>
    {
        internal DiContainer container;
        internal UnityEngine.Object prefab;

        public T Create()
        {
            if (prefab == null)
            {
                return container.Instantiate<T>();
            }
            return (T)container.InstantiatePrefabComponent(prefab, typeof(T));
        }
    }
}
