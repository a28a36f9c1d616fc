// Stand-in for the Zenject binding syntax: one binding of a contract type, filled by its calls.
using System;

namespace Zenject
{
    public class Binder
    {
        internal readonly Type contract;
        internal Type concrete;
        internal bool single;
        internal bool hasInstance;
        internal object instance;
        internal bool newGameObject;
        internal string group;
        internal UnityEngine.Object prefab;
        internal Action<object> onCreate;

        internal Binder(Type contract)
        {
            this.contract = contract;
            concrete = contract;
        }

        /// <summary>
        /// T is not checked against the contract here. Zenject asserts that the concrete type
        /// derives from it.
        /// </summary>
        public Binder To<T>()
        {
            concrete = typeof(T);
            return this;
        }

        public void AsSingle()
        {
            single = true;
        }

        public Binder FromNewComponentOnNewGameObject()
        {
            newGameObject = true;
            return this;
        }

        public Binder UnderTransformGroup(string name)
        {
            group = name;
            return this;
        }

        public void FromComponentInNewPrefab(UnityEngine.Object prefab)
        {
            this.prefab = prefab;
        }
    }
}
