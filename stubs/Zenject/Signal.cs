// Stand-in for the Zenject signals: a list of handlers, with + and - to add and remove one.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public abstract class Signal<TDerived> where TDerived : Signal<TDerived>
    {
        private readonly List<Action> listeners = new List<Action>();

        public void Fire()
        {
            foreach (Action listener in listeners.ToArray())
            {
                listener();
            }
        }

        /// <summary>
        /// Unlike Zenject, which asserts against duplicates, this adds a repeated listener again,
        /// so Fire calls it twice.
        /// </summary>
        public void Listen(Action listener)
        {
            listeners.Add(listener);
        }

        /// <summary>
        /// This ignores a listener that is not listed, where Zenject asserts that it was found.
        /// </summary>
        public void Unlisten(Action listener)
        {
            listeners.Remove(listener);
        }
    }

    public abstract class Signal<TParam, TDerived> where TDerived : Signal<TParam, TDerived>
    {
        private readonly List<Action<TParam>> listeners = new List<Action<TParam>>();

        public void Fire(TParam param)
        {
            foreach (Action<TParam> listener in listeners.ToArray())
            {
                listener(param);
            }
        }

        public void Listen(Action<TParam> listener)
        {
            listeners.Add(listener);
        }

        public void Unlisten(Action<TParam> listener)
        {
            listeners.Remove(listener);
        }

        public static TDerived operator +(Signal<TParam, TDerived> signal, Action<TParam> listener)
        {
            signal.Listen(listener);
            return (TDerived)signal;
        }

        public static TDerived operator -(Signal<TParam, TDerived> signal, Action<TParam> listener)
        {
            signal.Unlisten(listener);
            return (TDerived)signal;
        }
    }
}
