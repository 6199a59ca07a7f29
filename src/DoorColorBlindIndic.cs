/*
 * For colour-blind players: writes a door's colour as a word in the sibling UI Text, nothing for
 * a white or transparent door.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoorColorBlindIndic : MonoBehaviour
{
	public void setup(Token _color)
	{
		GetComponent<Text>().text = (_color == Token.white || _color == Token.transparent) ? string.Empty : new TokenHandle(_color).getText();
	}
}
