/// <summary>
/// Distinguishes the two panel kinds, gold and silver.
/// </summary>
public enum PanelType
{
	gold,
	silver,
	Complete,
	UnComplete
}
