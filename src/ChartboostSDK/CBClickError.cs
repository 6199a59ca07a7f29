/*
 * GENERATED SOURCE FILE FROM struct FIELD
 */


namespace ChartboostSDK
{
    /// <summary>
    /// Reasons a click can fail: invalid or unrecognized URI, age gate, or internal.
    /// </summary>
    public enum CBClickError {
        UriInvalid,
        UriUnrecognized,
        AgeGateFailure,
        Internal
    }
}
