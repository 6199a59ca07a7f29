using System.Collections.Generic;

public class RoomIndex {
    public int mi_world = 0;            //index of the world in the actual level
    public int mi_level = 0;						//index of the actual level
    public int mi_room = -1;						//index of the actual room in the level
    public int mi_previous_level = 0;               //index of the previous level in the level
    public int mi_previous_world = 0;               //index of the previous world in the actual level
    public int mi_previous_room = -1;               //index of the last room

    private List<List<LevelDef>>
        ml_roomCountByLevel;				        //list of the room count for each pool (so for each level)

    /// <summary>
    /// Initializes a new instance of the <see cref="RoomIndex"/> class.
    /// </summary>
    /// <param name="_l_roomCountByLevel">__l_room count by level.</param>
    public RoomIndex(List<List<LevelDef>> _l_roomCountByLevel) {
        ml_roomCountByLevel = _l_roomCountByLevel;					//the list of the room count for each sequence pool
    }

    /// <summary>
    /// Gets the pool of the current level.
    /// </summary>
    /// <returns>the pool of the current level</returns>
    public SequencePool getPool() {
        return ml_roomCountByLevel[mi_world][mi_level].sequencePool;
    }

    /// <summary>
    /// Determines whether this level has changed
    /// </summary>
    /// <returns>
    ///   <c>true</c> if this level has changed; otherwise, <c>false</c>.
    /// </returns>
    public bool hasChangedLevel() {
        return mi_room == 0;
    }

    /// <summary>
    /// Determines whether this level will change.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if [will change level]; otherwise, <c>false</c>.
    /// </returns>
    public bool willChangeLevel() {
        bool go_to_next = false;

        int sequence_length = ml_roomCountByLevel[mi_world][mi_level].roomCount;	    //compare with room count in the corresponding level
        if (mi_room + 1 >= sequence_length) {								//go to next level
            go_to_next = true;
        }
        return go_to_next;
    }

    /// <summary>
    /// Goes to the next room.
    /// </summary>
    /// <returns>false if no more rooms</returns>
    public bool next() {
        int sequence_length = ml_roomCountByLevel[mi_world][mi_level].roomCount;			//pool is the well sized one

        mi_previous_room = mi_room;
        mi_room++;

        return (mi_room < sequence_length || nextLevel());
    }

    /// <summary>
    /// Goes to the previous room.
    /// </summary>
    public void previous() {
        mi_previous_room = mi_room;
        mi_room--;
        mi_room = (mi_room >= -1) ? mi_room : -1;
    }

    /// <summary>
    /// Goes to next level
    /// </summary>
    /// <returns>false if no more levels</returns>
    public bool nextLevel() {
        bool end_reached = false;
        if (mi_room == -1) {
            mi_room = 0;
        } else {
            mi_room = 0;
            int maxIndex = ml_roomCountByLevel[mi_world].Count;			                //last sequence pool index to increment into
            mi_previous_level = mi_level;
            mi_level++;
            if (mi_level >= maxIndex) {											//no more level --> go to next world
                end_reached = !nextWorld();
            } else {
                end_reached = false;
            }
        }

        return !end_reached;
    }

    /// <summary>
    /// Goes to next world
    /// </summary>
    /// <returns>false if no more worlds</returns>
    public bool nextWorld() {
        mi_room = 0;
        mi_level = 0;
        int maxIndex = ml_roomCountByLevel.Count;			                //last sequence world index to increment into
        mi_previous_world = mi_world;
        mi_world++;
        if (mi_world >= maxIndex) {											//no more world --> end game
            return false;
        } else {
            return true;
        }
    }

    /// <summary>
    /// Restarts the level for a res index
    /// </summary>
    public void reset() {
        mi_room = -1;
        mi_level = 0;
        mi_world = 0;
    }



    /// <summary>
    /// Determines whether this room index is after the specified index
    /// </summary>
    /// <param name="_index">the room index</param>
    /// <returns></returns>
    public bool levelLowerOrEqual(RoomIndex _index) {
        bool lowerWorld = _index.mi_world < this.mi_world;
        bool sameWorld = _index.mi_world == this.mi_world;

        bool lowerOrSame = _index.mi_level <= this.mi_level;

        return lowerWorld || (sameWorld && lowerOrSame);
    }
}
