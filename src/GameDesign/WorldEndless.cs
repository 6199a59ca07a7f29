/*
 * Supplies numbered level pools. level0 builds its own pool of five one-room sequences. Levels 1
 * to 9 each return the level-0 pool of another world class, so moving up a level steps through
 * those worlds in the order the methods are numbered. Each levelN_roomCount field sits beside the
 * method with the same number.
 */
using UnityEngine;
using GameDesign;

namespace GameDesign{
    /** Description of the world where all room are present. Do order is important. */
    public static class WorldEndless{
        public static int level0_roomCount = 5;
        public static int level1_roomCount = 10;
        public static int level2_roomCount = 10;
        public static int level3_roomCount = 20;
        public static int level4_roomCount = 20;

        public static int level5_roomCount = 30;

        public static int level6_roomCount = 30;

        public static int level7_roomCount = 40;

        public static int level8_roomCount = 40;

        public static int level9_roomCount = 572;

        public static SequencePool level0(Randomizer _randomGenerator){
            SequencePool sp = new SequencePool(_randomGenerator);
            RoomDescription rd;

            // Rooms
            rd = new RoomDescription(new RoomRule(TokenHandle.getRandomDirection(_randomGenerator)));
            sp.addSequence(new Sequence(rd));

            // The four fixed directions follow, so every direction has its own one-room sequence
            // next to the random one. The random one may duplicate any of them.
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

        /// <summary>
        /// From level 1 on, other worlds' initial pools are reused unchanged, and the caller's
        /// Randomizer is passed straight through to them.
        /// </summary>
        public static SequencePool level1(Randomizer _randomGenerator){
            return WorldNot.level0(_randomGenerator);
        }

        public static SequencePool level2(Randomizer _randomGenerator){
            return WorldNothing.level0(_randomGenerator);
        }

        public static SequencePool level3(Randomizer _randomGenerator){
            return WorldColor.level0(_randomGenerator);
        }

        public static SequencePool level4(Randomizer _randomGenerator){
            return WorldLogic.level0(_randomGenerator);
        }

        public static SequencePool level5(Randomizer _randomGenerator){
            return WorldColorToken.level0(_randomGenerator);
        }

        public static SequencePool level6(Randomizer _randomGenerator){
            return WorldImpossible.level0(_randomGenerator);
        }

        public static SequencePool level7(Randomizer _randomGenerator){
            return WorldMissingDoor.level0(_randomGenerator);
        }

        public static SequencePool level8(Randomizer _randomGenerator){
            return WorldThen.level0(_randomGenerator);
        }

        public static SequencePool level9(Randomizer _randomGenerator){
            return WorldLiar.level0(_randomGenerator);
        }
    }
}
