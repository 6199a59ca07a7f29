/*
 * Names the kinds of block used in the game, from start and level blocks to cubes and arrows.
 */
using UnityEngine;


/// <summary>
/// Block type.
/// Difference between score and multi is how the amount is applied to the score.
/// If type == score
/// score += prize value
/// if == multi
/// score *= prize value;
/// </summary>
public enum BlockType
{
	start,
	score,
	multi,
	level,
	locked,
	home,
	cube,
	levelDown,
	levelUp,
	arrowDown,
}
