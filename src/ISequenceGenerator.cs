/*
 * Contract for producing a Sequence and reporting a length through getLength.
 */
using UnityEngine;

public interface ISequenceGenerator 
{
	Sequence getSequence();
	int getLength();
}
