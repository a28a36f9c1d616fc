using System;

namespace QuickGolf
{
    public class GameTestEvent
    {
        public static Action RestartNewGame = () => {};
        public static Action RestartLevel = () => {};
        public static Action GameOver = () => {};
        public static Action OnTimeUp = () => {};
        public static Action OutOfBounds = () => {};
        public static Action GameOverWithGift = () => {};
        public static Action GameOverWithVideo = () => {};
        public static Action<bool> LevelComplete = (isGroundTouch) => {};
    }
}
