/*
 * GENERATED SOURCE FILE FROM struct FIELD
 */


namespace ChartboostSDK
{
    public enum CBLevelType {
        /// <summary>
        /// Numbering starts at 1, so the following members take 2 through 5.
        /// </summary>
        HIGHEST_LEVEL_REACHED = 1,
        CURRENT_AREA,
        CHARACTER_LEVEL,
        OTHER_SEQUENTIAL,
        OTHER_NONSEQUENTIAL
    }
}
