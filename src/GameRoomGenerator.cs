/*
 * Produces the room descriptions of a run by moving a RoomIndex through worlds, levels and rooms
 * taken from LevelData story or endless definitions. init builds one SequencePool per level; when
 * the position enters a new level, recomputeRoomByPool shares that level's room budget among pools
 * by weight. nextRoomDescription then plays the level's first sequence, followed by sequences
 * drawn at random from pools with rooms left. drawSequence steers away from a long run in one
 * world, retries lower pools when a draw fails or repeats nothing or impossible rooms, and lowers
 * budgets as it goes. All draws use one Randomizer, reseeded by reset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// The goal of this class is to generate rooms descriptions
/// for a GameRoom instance
/// </summary>
public class GameRoomGenerator
{
    //rules pools grouped by levels
    private List<List<SequencePool>> ml_sequencePoolByLevel;
    private List<List<LevelDef>> ml_roomCountByLevel;

    //Current place in room/levels
    private RoomIndex m_currentPosition;


    //this list holds the number of room to generate from each pool
    private List<int> ml_roomByPool;

    private Sequence m_currentSequence;
    /// <summary>
    /// Index in m_currentSequence of the room last returned; rewinding can leave it at -1.
    /// </summary>
    private int mi_indexInSequence;
    private RoomDescription m_lastRoom;
    /// <summary>
    /// Fixed seed 222 makes the draws repeat from run to run until reset supplies another seed.
    /// </summary>
    private Randomizer m_randomGenerator = new Randomizer(222); 

    /// <summary>
    /// Pool index of the previous draw; reset puts it back to 1000. Once the same-world counter
    /// reaches the max of 2, drawSequence tries other worlds' pools first.
    /// </summary>
    private int i_lastWorldPool = 1000;
    private int i_sameWorldPoolCounter ;
    private int i_sameWorldPoolMax = 2;
    /// <summary>
    /// Pools per world in index arithmetic: 3 in story, 1 in endless.
    /// </summary>
    private int i_levelToWorldStep = 3;

    /// <summary>
    /// Consecutive drawn sequences whose first room is impossible; at 4, drawSequence looks
    /// elsewhere.
    /// </summary>
    private int i_impossibleRoomCountInARow;
    private int i_impossibleRoomCountMax = 4;

    LevelType lt_levelType;
    /// <summary>
    /// Room Generator for a single GameRoom level
    /// </summary>
    public GameRoomGenerator()
    {

        ml_roomCountByLevel = LevelData.getLevelsDef(m_randomGenerator);
        m_currentPosition = new RoomIndex(ml_roomCountByLevel);

        init();
    }
    public GameRoomGenerator(LevelType _leveltype)
    {
        switch (_leveltype) {
            case LevelType.story:
                ml_roomCountByLevel = LevelData.getLevelsDef(m_randomGenerator);
                i_levelToWorldStep = 3;
                break;
            case LevelType.endless:
                ml_roomCountByLevel = LevelData.getEndlessLevelsDef(m_randomGenerator);
                i_levelToWorldStep = 1;
                break;
        }
        
        lt_levelType = _leveltype;

        m_currentPosition = new RoomIndex(ml_roomCountByLevel);

        init();
    }

    public int getRoomCountForLevel(int _i_world, int _i_level)
    {
        switch (lt_levelType)
        {
            case LevelType.story:
                return  ml_roomCountByLevel[_i_world][_i_level].roomCount;
            case LevelType.endless:
                return 0;
            default:
                return 0;
        }
    }
    /// <summary>
    /// This method generates the next room description using
    /// Room description generator
    /// </summary>
    /// <returns></returns>
    public RoomDescription nextRoomDescription()
    {
        RoomDescription desc = null;

        // Returns null once the position cannot advance. Example with a 3-room sequence: calls
        // return indices 0, 1 and 2; on the next call the index equals length-1, so a new sequence
        // is drawn and the index restarts at 0.
        if (m_currentPosition.next())
        {
            //if we changed level we should draw a new pool sequence from the new level
            if (m_currentPosition.hasChangedLevel())
            {
                // Budgets must be rebuilt before any draw in the new level, and the level opens
                // with its pool's first() sequence.
                recomputeRoomByPool();

                m_currentSequence = ml_sequencePoolByLevel[m_currentPosition.mi_world][m_currentPosition.mi_level].first();
                mi_indexInSequence = 0;
            }
            else if (m_currentSequence == null || mi_indexInSequence == m_currentSequence.getLength() - 1)
            {
                // drawSequence returns null when no pool has rooms left, which ends here in an
                // exception.
                m_currentSequence = drawSequence(m_lastRoom);

                if (m_currentSequence == null)
                {
                    throw new Exception("Unable to draw sequence !");
                }

                mi_indexInSequence = 0;
            }
            else
            {
                ++mi_indexInSequence;
            }

            desc = m_currentSequence.getRoomAt(mi_indexInSequence);
            m_lastRoom = desc;

            if (desc == null)
            {
                throw new Exception("Unable to generate Room description !");
            }
        }

        return desc;
    }

    /// <summary>
    /// Cause the state of the generator rule to be in the last ruleRoom
    /// Cause the room state to be rewind
    /// </summary>
    public void rewindToTheClosestThenRuleRoom()
    {
        // Steps the index and position back over rooms with transparent tokens, stopping at index
        // 0, then one step more, so the next nextRoomDescription call advances back onto the room
        // where the walk stopped. Example: rooms [rule, transparent, transparent] at index 2 go
        // back to 0, then -1; the next call increments to 0, the rule room. Requires a current
        // sequence.
        RoomDescription desc = null;
        desc =  m_currentSequence.getRoomAt(mi_indexInSequence);
        while (mi_indexInSequence > 0 && desc.hasTransparentToken())
        {
            --mi_indexInSequence;
            m_currentPosition.previous();
            desc= m_currentSequence.getRoomAt(mi_indexInSequence);
        }

        --mi_indexInSequence;
        m_currentPosition.previous();
    }

    /// <summary>
    /// This function initialized the generator
    /// </summary>
    public void init()
    {
        // A scratch index walks the levels with nextLevel; each level's pool is appended to its
        // world's list in order, so [world][level] matches ml_roomCountByLevel.
        RoomIndex lIndex = new RoomIndex(ml_roomCountByLevel);

        ml_sequencePoolByLevel = new List<List<SequencePool>>();

        while (lIndex.nextLevel())
        {
            if (ml_sequencePoolByLevel.Count <= lIndex.mi_world)
            {
                ml_sequencePoolByLevel.Add(new List<SequencePool>());
            }

            List<SequencePool> lEnsemblePoolLevel = ml_sequencePoolByLevel[lIndex.mi_world];

            lEnsemblePoolLevel.Add(lIndex.getPool());
        }
    }

    public void reset(int _i_seed, int _i_world, int _i_Level)
    {
        // Moves to the given world and level, reseeds, clears the same-world streak and rebuilds
        // budgets for that level.
        m_currentPosition.reset();
        m_currentPosition.mi_world = _i_world;
        m_currentPosition.mi_level = _i_Level;
        m_randomGenerator.setSeed(_i_seed);

        i_lastWorldPool = 1000;
        i_sameWorldPoolCounter = 0;

        recomputeRoomByPool();
    }

    public bool willChangeLevel()
    {
        return m_currentPosition.willChangeLevel();
    }

    public int getCurrentWorld()
    {
        return m_currentPosition.mi_world;
    }

    public int getCurrentLevel()
    {
        return m_currentPosition.mi_level;
    }

    public int getCurrentRoom()
    {
        return m_currentPosition.mi_room;
    }

    public int getRoomCountBeforeEnd()
    {
        switch (lt_levelType)
        {
            case LevelType.story:
                // Story: rooms left, e.g. 10 rooms at room 3 gives 7.
                return getRoomCountForLevel(m_currentPosition.mi_world, m_currentPosition.mi_level) - m_currentPosition.mi_room;
            case LevelType.endless:
                // Endless: rooms passed, summing earlier levels plus the current room and 2;
                // counts 10 and 20 at level 1, room 4, give 10 + 4 + 2 = 16.
                int _roomBeforeEnd = 0;
                for (int i = 0; i < m_currentPosition.mi_level; ++i)
                {
                    _roomBeforeEnd += ml_roomCountByLevel[m_currentPosition.mi_world][i].roomCount;
                }
                _roomBeforeEnd += m_currentPosition.mi_room +2;

                return _roomBeforeEnd;
            default:
                return 0;
        }
    }

    public int getRoomCountForTheEndOfTheGame()
    {
        // Same sum as the endless count, but from the previous position and starting at 1:
        // previous level 1 after a 10-room level, previous room 4, gives 1 + 10 + 4 + 2 = 17.
        int _roomBeforeEndForCurrentWorld = 1;

        for (int i = 0; i < m_currentPosition.mi_previous_level; ++i)
        {
            _roomBeforeEndForCurrentWorld += ml_roomCountByLevel[m_currentPosition.mi_previous_world][i].roomCount;
        }
        _roomBeforeEndForCurrentWorld += m_currentPosition.mi_previous_room +2;
        return _roomBeforeEndForCurrentWorld;
    }

    public int getRoomCount()
    {
        return getRoomCountForLevel(m_currentPosition.mi_world, m_currentPosition.mi_level);
    }


    public float getTimeFromRoom(float _time)
    {
        float minimumTime = 0;
        // The first room of a level gets 1.5 times the time, whatever the level type.
        if (m_currentPosition.mi_room == 0)
        {
            return (_time*1.5f);
        }
        switch (lt_levelType)
        {
            case LevelType.story:
                // Story shrinks the time by 1% per world index: time 2 in world 3 gives 1.94.
                minimumTime = _time * (1 - m_currentPosition.mi_world / 100f);
                break;
            case LevelType.endless:
                minimumTime = _time;
                break;
            default:
                return 1.0f;
        }
        minimumTime = (minimumTime < 0.6f) ? 0.6f : minimumTime;
        return minimumTime;
    }

    /// <summary>
    /// This function set the number of room to draw from each pool
    /// according to weights
    /// We now how many room we can set in total (the i_roomCountForLevel)
    /// We know how much weight different pools have, we can then affect
    /// a number of room to each pool
    /// For example if we have 100 room to build
    /// Pool A (weight 2)   -> nb room = 2 * 100 / 23 = 17 
    /// Pool B (weight 4)   -> nb room = 4 * 100 / 23 = 34 
    /// Pool C (weight 6)   -> nb room = 6 * 100 / 23 = 49
    /// </summary>
    private void recomputeRoomByPool()
    {
        ml_roomByPool = new List<int>();
        float lf_weightSum = 0;
        int li_roomAffected = 0;
        float lf_poolWeight = 0;

        // The budget is the level's room count minus one. Two passes follow: the first sums
        // weights, the second gives each pool its truncated share and records 0 for levels above
        // the current level number, so entry i matches the i-th level from nextLevel, as getPool
        // expects.
        int li_roomCountForLevel = ml_roomCountByLevel[m_currentPosition.mi_world][m_currentPosition.mi_level].roomCount -1;

        RoomIndex lPosition = new RoomIndex(ml_roomCountByLevel);

        while (lPosition.nextLevel() && m_currentPosition.levelLowerOrEqual(lPosition))
        {
            if (lPosition.mi_level <= m_currentPosition.mi_level)
            {
                float lf_levelWeight = computeWeightForPool(lPosition);
                lf_weightSum += lf_levelWeight;
            }
        }

        lPosition.reset();
        while (lPosition.nextLevel() && m_currentPosition.levelLowerOrEqual(lPosition))
        {
            if (lPosition.mi_level <= m_currentPosition.mi_level)
            {
                lf_poolWeight = computeWeightForPool(lPosition);
                float lf_propWeightToSum = lf_poolWeight / lf_weightSum;

                int li_roomOfPool = (int)(lf_propWeightToSum * li_roomCountForLevel);

                ml_roomByPool.Add(li_roomOfPool);

                li_roomAffected += li_roomOfPool;
            }
            else
            {
                ml_roomByPool.Add(0);
            }
        }

        // Truncation leftovers go to the last entry. Example: budget 9 with weights 1 and 3 gives
        // shares 2.25 and 6.75, truncated to 2 and 6; the last gets the missing 1, giving 2 and 7.
        if (li_roomAffected < li_roomCountForLevel)
        {
            ml_roomByPool[ml_roomByPool.Count - 1] += li_roomCountForLevel - li_roomAffected;
        }
    }

    /// <summary>
    /// This computes the weight for a pool
    /// Give more weigth to pools of current level
    /// and pools from previous world
    /// </summary>
    /// <param name="_roomIndex"></param>
    /// <returns></returns>
    private float computeWeightForPool(RoomIndex _roomIndex)
    {
        float lf_weight = 0;


        //weights from diffuculty level
        float lf_levelStep = 3;
        float lf_firstLevelWeight = 1;
        float lf_secondLevelWeight = lf_firstLevelWeight * lf_levelStep;
        float lf_thirdLevelWeight = lf_secondLevelWeight * lf_levelStep;

        //Weights from defined weights in LevelData.cs
        float lf_worldWeight = ml_roomCountByLevel[_roomIndex.mi_world][_roomIndex.mi_level].weight;

        float lf_previousLevelMultiplier = _roomIndex.mi_world - 1;
        if (lf_previousLevelMultiplier <= 0)
        {
            lf_previousLevelMultiplier = 1;
        }
        float finalWeightForPreviousLevel = lf_previousLevelMultiplier * lf_worldWeight;

        // Reads the global LevelData.lt_levelType. Story: levels 0, 1 and 2 weigh 1, 3 and 9, and
        // other levels 0. Endless: the weight is the level number, so level 0 gets no rooms.
        if (LevelData.lt_levelType == LevelType.story)
        { //story
            //this weights are meant to be used for weights of pools
            if (_roomIndex.mi_level == 0)
            {
                lf_weight = lf_firstLevelWeight;
            }
            else if (_roomIndex.mi_level == 1)
            {
                lf_weight = lf_secondLevelWeight;
            }
            else if (_roomIndex.mi_level == 2)
            {
                lf_weight = lf_thirdLevelWeight;
            }
        }
        else
        { //endless
            lf_weight = _roomIndex.mi_level; //the level 2 = endless is more difficult
        }

        // Only pools of the current world get the multiplier and the LevelDef weight: world 3,
        // level 1, weight 2 gives 3 × (2 × 2) = 12.
        if (_roomIndex.mi_world == m_currentPosition.mi_world)
        {
            lf_weight *= finalWeightForPreviousLevel;
        }

        return lf_weight;
    }

    private int getRandomPoolIndex()
    {

        List<int> poolList = new List<int>();
        int lin_randomIndex = 0;

        // Each pool index appears once per room left in its budget, so budgets [2, 0, 1] give the
        // list [0, 0, 2], and an even draw picks pool 0 two times in three. An empty list returns
        // 0.
        for (int i = 0; i < ml_roomByPool.Count; ++i)
        {
            for (int j = 0; j < ml_roomByPool[i]; ++j)
            {
                poolList.Add(i);
            }
        }

        lin_randomIndex = m_randomGenerator.range(0, poolList.Count);

        if (poolList.Count == 0) {
			return 0;
        }

        return poolList[lin_randomIndex];
    }


    private bool toMuchImpossibleInARow(Sequence _sequence)
    {
        bool result = false;
        if (_sequence != null)
        {
            // Updates the streak on every non-null call: it grows when the first upcoming room is
            // impossible and resets otherwise.
            i_impossibleRoomCountInARow = _sequence.getFuturRoomAt(0).isImpossible() ? i_impossibleRoomCountInARow + 1 : 0;
            result = i_impossibleRoomCountInARow >= i_impossibleRoomCountMax;
        }

        return result;
    }

    private bool toMuchNothingInARow(Sequence _sequence, RoomDescription _lastRoom)
    {
        bool result = false;
        if (_sequence != null)
        {
            // True when both the new sequence's first room and the last room are nothing rules.
            result = _sequence.getFuturRoomAt(0).isNothingRule() && _lastRoom.isNothingRule();
        }
        return result;
    }

    private bool sequenceExist(Sequence _sequence)
    {
        return _sequence != null;
    }


    private Sequence drawSequence(RoomDescription _lastRoom)
    {
        int poolidOrigin = getRandomPoolIndex();

        int poolId = poolidOrigin;
        Sequence lSequence = null;


        //go to the first non empty pool from random index
        //stop if we did pih complete cyle (poolId = poolindexOrigin)
        if (i_sameWorldPoolCounter >= i_sameWorldPoolMax
          && canGetFromAnotherWorldPool(i_lastWorldPool)
        )
        {
            // After a same-world streak reaches the max, and while another world still has rooms,
            // walks forward cyclically past empty pools and pools of the last world, stopping
            // after a full cycle.
            while ((ml_roomByPool[poolId] <= 0) || isPoolFromSameWorld(i_lastWorldPool, poolId))
            {
                poolId = (poolId + 1) % ml_roomByPool.Count;
                if (poolId == poolidOrigin)
                {
                    break;
                }
            }
        }

        // Then skips forward to a pool with rooms; budgets can go negative and are treated as
        // empty.
        while (ml_roomByPool[poolId] <= 0)
        {
            poolId = (poolId + 1) % ml_roomByPool.Count;
            if (poolId == poolidOrigin)
            {
                break;
            }
        }

        //now we found some room to draw
        //test to draw a sequence of rules from this pool
        //While the result sequence is not complete
        //we should look to an other pool for a coherent result
        //we draw from the lastPool using the difficulty decrement offset
        if (ml_roomByPool[poolId] > 0)
        {

            SequencePool lPool = getPool(poolId);
            int li_countForPool = ml_roomByPool[poolId];
            int poolIdPrevious = poolId;
            lSequence = lPool.drawSequence(li_countForPool);

            // Failed or repeating draws retry lower pools with the first pool's count: poolId
            // drops by i_levelToWorldStep, clamped at 0, e.g. 7, 4, 1, 0 in story. Pool 0 is tried
            // once. When the nothing check is true, the impossible streak is not updated.
            while ((!sequenceExist(lSequence)
                    || (toMuchNothingInARow(lSequence, _lastRoom)
                        || toMuchImpossibleInARow(lSequence)))
                    && poolId > 0)
            {

                poolId -= i_levelToWorldStep;
                poolId = poolId > 0 ? poolId : 0;

                lPool = getPool(poolId);
                lSequence = lPool.drawSequence(li_countForPool);
            }

            if (!sequenceExist(lSequence))
            {
                throw new Exception("Unable to draw sequence !");
            }

            //recompute the liste of room
            ml_roomByPool[poolIdPrevious] -= lSequence.getLength();

            // The length is charged to the pool picked before any retry, even when a lower pool
            // supplied the sequence; the streak then compares the supplying pool's world with the
            // last one.
            if (isPoolFromSameWorld(i_lastWorldPool, poolId))
            {
                ++i_sameWorldPoolCounter;
            }
            else {
                i_sameWorldPoolCounter = 0;
            }

            i_lastWorldPool = poolId;
        }
        else
        {
            // No pool had rooms: returns null when every budget is spent, otherwise throws.
            int li_lastNonEmptyPool = lastNonEmptyPool();
            if (li_lastNonEmptyPool > -1)
            {
                // Labels use integer division by i_levelToWorldStep for the world and the
                // remainder for the level; story pool 7 reads 2 - 1.
                throw new Exception("No More Rooms ! For pool " + Mathf.CeilToInt(poolId / i_levelToWorldStep) + " - " + (poolId % i_levelToWorldStep) +
                    " but there is still " + ml_roomByPool[li_lastNonEmptyPool] + " room in pool "
                     + Mathf.CeilToInt(li_lastNonEmptyPool / i_levelToWorldStep) + " - " + (li_lastNonEmptyPool % i_levelToWorldStep));
            }
        }

        return lSequence;

    }

    private bool isPoolFromSameWorld(int _lastPoolindex, int _newPoolIndex)
    {
        // Integer division groups indices by world: in story, 3, 4 and 5 share world 1.
        return Mathf.CeilToInt(_lastPoolindex / i_levelToWorldStep) == Mathf.CeilToInt(_newPoolIndex / i_levelToWorldStep);
    }

    private bool canGetFromAnotherWorldPool(int _lastPoolIndex)
    {
        bool l_result = false;


        for (int i = 0; i < ml_roomByPool.Count; ++i)
        {
            bool lb_poolNotEmpty = ml_roomByPool[i] > 0;
            bool lb_poolFromSameWorld = Mathf.CeilToInt(i / i_levelToWorldStep) == Mathf.CeilToInt(_lastPoolIndex / i_levelToWorldStep);

            if (lb_poolNotEmpty && !lb_poolFromSameWorld)
            {
                l_result = true;
                break;
            }
        }

        return l_result;
    }

    private int lastNonEmptyPool()
    {
        int li_result = -1;

        for (int i = 0; i < ml_roomByPool.Count; ++i)
        {
            bool lb_result = ml_roomByPool[i] > 0;

            if (lb_result)
            {
                li_result = i;
            }
        }

        return li_result;
    }

    private SequencePool getPool(int _index)
    {
        // Calls nextLevel index + 1 times, so index 0 is the first level, matching the order of
        // ml_roomByPool.
        RoomIndex lPosition = new RoomIndex(ml_roomCountByLevel);
        lPosition.nextLevel();
        for (int i = 0; i < _index; ++i)
        {
            lPosition.nextLevel();
        }

        return ml_sequencePoolByLevel[lPosition.mi_world][lPosition.mi_level];
    }
}
