/// <summary>
/// Categories a token can belong to, such as color, direction or logical.
/// </summary>
public enum TokenType 
{
	color,
	direction,
	negation,
	logical,
	none,
	then
}
