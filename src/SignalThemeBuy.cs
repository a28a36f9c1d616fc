/*
 * Zenject signal without parameters; firing it notifies its subscribers.
 */
using Zenject;

namespace QuickGolf
{
    public class SignalThemeBuy : Signal<SignalThemeBuy> {}
}
