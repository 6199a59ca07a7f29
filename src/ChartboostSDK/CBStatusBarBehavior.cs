/*
 * GENERATED SOURCE FILE FROM struct FIELD
 */


namespace ChartboostSDK
{
    /// <summary>
    /// Three choices for how the status bar is treated: ignore, respect buttons, or respect.
    /// </summary>
    public enum CBStatusBarBehavior
    {
        Ignore,
        RespectButtons,
        Respect
    }
}
