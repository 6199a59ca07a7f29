/*
 * Builds the room-sequence pool for level 0 of this world from fixed direction rules only. The
 * pool gets five sequences: one four-room sequence, then each direction again as a one-room
 * sequence. Nothing here draws from the random generator; it is only handed to the pool.
 */
using UnityEngine;

namespace GameDesign{
    /** Description of the world where all room are present */
    public static class WorldDir{
        public static int level0_roomCount = 10;

        public static SequencePool level0(Randomizer _randomGenerator){
            SequencePool sp = new SequencePool(_randomGenerator);
            RoomDescription rd;

            // Sequences
            Sequence directionSequence = new Sequence();
            // Rooms are added in call order, so this sequence always runs up, down, left, right.
            rd = new RoomDescription(new RoomRule(Token.up));
            directionSequence.addRoom(rd);
            rd = new RoomDescription(new RoomRule(Token.down));
            directionSequence.addRoom(rd);
            rd = new RoomDescription(new RoomRule(Token.left));
            directionSequence.addRoom(rd);
            rd = new RoomDescription(new RoomRule(Token.right));
            directionSequence.addRoom(rd);
            sp.addSequence(directionSequence);

            // Rooms
            rd = new RoomDescription(new RoomRule(Token.up));
            sp.addSequence(new Sequence(rd));

            rd = new RoomDescription(new RoomRule(Token.down));
            sp.addSequence(new Sequence(rd));

            rd = new RoomDescription(new RoomRule(Token.left));
            sp.addSequence(new Sequence(rd));

            rd = new RoomDescription(new RoomRule(Token.right));
            sp.addSequence(new Sequence(rd));

            return sp;
        }
    }
}
