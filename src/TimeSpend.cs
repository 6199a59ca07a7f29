/// <summary>
/// Three time-spent levels, valued 0 to 2 in declared order.
/// </summary>
public enum TimeSpend
{
	less,
	more,
	tomuch
}
