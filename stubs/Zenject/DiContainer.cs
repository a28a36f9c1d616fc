// Stand-in for the Zenject container: bindings by contract type, single instances per concrete
// type, constructor and [Inject] field injection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    public class DiContainer
    {
        private readonly List<Binder> bindings = new List<Binder>();
        private readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();
        private readonly Dictionary<string, GameObject> groups = new Dictionary<string, GameObject>();

        public DiContainer()
        {
            BindInstance(this);
        }

        public Binder Bind<T>()
        {
            Binder binder = new Binder(typeof(T));
            bindings.Add(binder);
            return binder;
        }

        public void BindInstance<T>(T instance)
        {
            Binder binder = Bind<T>();
            binder.hasInstance = true;
            binder.instance = instance;
        }

        public Binder BindFactory<T, TFactory>() where TFactory : Factory<T>
        {
            Binder binder = Bind<TFactory>();
            binder.AsSingle();
            binder.onCreate = o =>
            {
                Factory<T> factory = (Factory<T>)o;
                factory.container = this;
                factory.prefab = binder.prefab;
            };
            return binder;
        }

        public void DeclareSignal<T>()
        {
            Bind<T>().AsSingle();
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public List<T> ResolveAll<T>()
        {
            return bindings.Where(b => b.contract == typeof(T)).Select(b => (T)Get(b)).ToList();
        }

        public T Instantiate<T>(params object[] extraArgs)
        {
            object obj = Construct(typeof(T), extraArgs);
            Inject(obj);
            return (T)obj;
        }

        internal object InstantiatePrefabComponent(UnityEngine.Object prefab, Type type)
        {
            UnityEngine.Object clone = UnityEngine.Object.Instantiate(prefab);
            GameObject go = clone is Component ? ((Component)clone).gameObject : (GameObject)clone;
            object component = go.GetComponent(type);
            Inject(component);
            return component;
        }

        /// <summary>
        /// With several bindings for one contract this returns the first. Zenject's Resolve throws
        /// when it finds more than one match.
        /// </summary>
        private object Resolve(Type type)
        {
            Binder binder = bindings.FirstOrDefault(b => b.contract == type);
            if (binder == null)
            {
                // Zenject reports a missing binding with its own ZenjectException, not
                // InvalidOperationException.
                throw new InvalidOperationException("Unable to resolve type " + type.FullName);
            }
            return Get(binder);
        }

        private object Get(Binder binder)
        {
            if (binder.hasInstance)
            {
                return binder.instance;
            }
            object obj;
            if (binder.single && singles.TryGetValue(binder.concrete, out obj))
            {
                return obj;
            }
            obj = binder.newGameObject ? NewComponent(binder) : Construct(binder.concrete, new object[0]);
            if (binder.onCreate != null)
            {
                binder.onCreate(obj);
            }
            if (binder.single)
            {
                singles[binder.concrete] = obj;
            }
            Inject(obj);
            return obj;
        }

        private object NewComponent(Binder binder)
        {
            GameObject go = new GameObject(binder.concrete.Name);
            if (binder.group != null)
            {
                GameObject group;
                if (!groups.TryGetValue(binder.group, out group))
                {
                    group = new GameObject(binder.group);
                    groups[binder.group] = group;
                }
                go.transform.parent = group.transform;
            }
            return go.AddComponent(binder.concrete);
        }

        /// <summary>
        /// A cycle of constructor dependencies recurses here until the stack overflows. Zenject
        /// detects the cycle and throws.
        /// </summary>
        private object Construct(Type type, object[] extraArgs)
        {
            ConstructorInfo ctor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null)
            {
                throw new InvalidOperationException("No public constructor for type " + type.FullName);
            }
            List<object> unused = extraArgs.ToList();
            ParameterInfo[] parameters = ctor.GetParameters();
            object[] args = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                Type paramType = parameters[i].ParameterType;
                int index = unused.FindIndex(a => a != null && paramType.IsInstanceOfType(a));
                if (index >= 0)
                {
                    args[i] = unused[index];
                    unused.RemoveAt(index);
                }
                else if (bindings.Any(b => b.contract == paramType) || !parameters[i].HasDefaultValue)
                {
                    args[i] = Resolve(paramType);
                }
                else
                {
                    args[i] = parameters[i].DefaultValue;
                }
            }
            return ctor.Invoke(args);
        }

        private void Inject(object obj)
        {
            for (Type type = obj.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public
                    | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                foreach (FieldInfo field in fields)
                {
                    if (field.IsDefined(typeof(InjectAttribute), false))
                    {
                        field.SetValue(obj, Resolve(field.FieldType));
                    }
                }
            }
        }
    }
}
