/*
 * Holds one level's room count, the sequence pool it draws from, and a selection weight that
 * defaults to 1.
 */
using UnityEngine;

public struct LevelDef {
	public int roomCount;
	public SequencePool sequencePool;
    public float weight;

	public LevelDef(int _roomCount, SequencePool _sequencePool, float _weight = 1f) {
		roomCount = _roomCount;
		sequencePool = _sequencePool;
        weight = _weight;
	}
}
