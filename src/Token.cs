/*
 * Rule symbols with fixed values, where the four directions take 0 to 3.
 */
using UnityEngine;

public enum Token 
{
	up = 0,
	right = 1,
	down = 2,
	left = 3,
	nothing = 4,
	red = 5,
	blue = 6,
	yellow = 7,
	green = 8,
	white = 9,
	transparent = 10,
	not = 11,
	or = 12,
	and = 13,
	then = 14,
	lie = 15
}
