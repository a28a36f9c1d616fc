namespace QuickGolf
{
    public enum BallStates
    {
        Start, Punched, Dead, None
    }

    public enum PunchStates
    {
        NotShown, Rotate, Power
    }

    public enum MenuStates
    {
        TapToStart, InGameStart, InGameTimer, GameOver, ShowText, RateUs, Gift, ThemeShow, Revive4Video, EarnCoins, Tutorial
    }

    public enum BallCtrlTypes
    {
        RotateAndPower, Pull
    }

    public enum EdgesTypes
    {
        LeftBottom, LeftTop, RightBottom, RightTop
    }

    public enum Sides
    {
        Left, Right
    }

    public enum DebugColors
    {
        lime
    }
}
