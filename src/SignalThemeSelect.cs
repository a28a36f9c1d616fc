/*
 * Zenject signal that passes one string argument to its subscribers.
 */
using Zenject;

namespace QuickGolf
{
    public class SignalThemeSelect : Signal<string, SignalThemeSelect> {}
}
