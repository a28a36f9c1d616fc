// Stand-in for the engine's sign-in service (Social: never signed in) and the attributes the scripts use.
using System;

namespace UnityEngine
{
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            NotSignedIn("ReportScore " + score + " " + board, callback);
        }

        public static void ReportProgress(string id, double progress, Action<bool> callback)
        {
            NotSignedIn("ReportProgress " + id + " " + progress, callback);
        }

        public static void ShowLeaderboardUI()
        {
            NotSignedIn("ShowLeaderboardUI", null);
        }

        public static void ShowAchievementsUI()
        {
            NotSignedIn("ShowAchievementsUI", null);
        }

        internal static void NotSignedIn(string what, Action<bool> callback)
        {
            Console.WriteLine("Social: not signed in (" + what + ")");
            if (callback != null)
            {
                callback(false);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped. Unity's TooltipAttribute keeps it in its tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// Discards min and max. Unity's RangeAttribute keeps them in public fields of those names.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
