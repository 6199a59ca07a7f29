/*
 * Builds three room pools around the nothing token and its negations. level0 mixes fixed sequences
 * (nothing then not nothing, nothing alone, not nothing alone) with a five-room generator. level1
 * and level2 each add one fixed negated-nothing room twice, as two separate sequences. Both also
 * use an identical three-room generator that pairs a double-negated random direction with
 * double-negated and plain nothing. Generators draw their direction from the Randomizer each time
 * their lambda runs.
 */
using UnityEngine;

namespace GameDesign{
    /** Dignostic of negation */
    public static class WorldNothing{
        public static int level0_roomCount = 30;
        public static int level1_roomCount = 40;
        public static int level2_roomCount = 50;

        /** Initial pool */
        public static SequencePool level0(Randomizer _randomGenerator){
            SequencePool sp = new SequencePool(_randomGenerator);
            Sequence seq;
            ISequenceGenerator sg;

            // Sequences
            seq = new Sequence();
            // A two-room fixed sequence: nothing, then its negation, in that order.
            seq.addRoom(new Token[]{Token.nothing});
            seq.addRoom(new Token[]{Token.not, Token.nothing});
            sp.addSequence(seq);

            seq = new Sequence(new Token[]{Token.nothing});
            sp.addSequence(seq);

            seq = new Sequence(new Token[]{Token.not, Token.nothing});
            sp.addSequence(seq);

            sg = new SequenceFromFunc( () => {
                Sequence ret = new Sequence();
                // One direction is drawn per run and reused throughout, e.g. left, left, not left,
                // left, then nothing. The 5 after the lambda equals those five rooms.
                TokenHandle tdir =  TokenHandle.getRandomDirection(_randomGenerator);
                ret.addRoom(new Token[]{tdir});
                ret.addRoom(new Token[]{tdir});
                ret.addRoom(new Token[]{Token.not, tdir});
                ret.addRoom(new Token[]{tdir});
                ret.addRoom(new Token[]{Token.nothing});
                return ret;
            }, 5, "no-description");
            sp.addSequence(sg);

            return sp;
        }

        /** Level 1 pool */
        public static SequencePool level1(Randomizer _randomGenerator){
            SequencePool sp = new SequencePool(_randomGenerator);
            Sequence seq;
            ISequenceGenerator sg;

            // Sequences
            seq = new Sequence();
            seq.addRoom(new Token[]{Token.not, Token.not, Token.nothing});
            sp.addSequence(seq);

            // The same one-room sequence is built again as a new object and added a second time.
            seq = new Sequence();
            seq.addRoom(new Token[]{Token.not, Token.not, Token.nothing});
            sp.addSequence(seq);

            sg = new SequenceFromFunc( () => {
                Sequence ret = new Sequence();
                TokenHandle tdir =  TokenHandle.getRandomDirection(_randomGenerator);
                // Double-negated direction, then double-negated nothing, then plain nothing, all
                // in one generated sequence.
                ret.addRoom(new Token[]{Token.not, Token.not, tdir});
                ret.addRoom(new Token[]{Token.not, Token.not, Token.nothing});
                ret.addRoom(new Token[]{Token.nothing});
                return ret;
            }, 3, "no-description");
            sp.addSequence(sg);

            return sp;
        }

        /** Level 2 pool */
        public static SequencePool level2(Randomizer _randomGenerator){
            SequencePool sp = new SequencePool(_randomGenerator);
            Sequence seq;
            ISequenceGenerator sg;

            // Sequences
            seq = new Sequence();
            // Level 2 raises the fixed rooms to triple negation of nothing. Its generator below is
            // unchanged from level 1.
            seq.addRoom(new Token[]{Token.not, Token.not, Token.not, Token.nothing});
            sp.addSequence(seq);

            seq = new Sequence();
            seq.addRoom(new Token[]{Token.not, Token.not, Token.not, Token.nothing});
            sp.addSequence(seq);

            sg = new SequenceFromFunc( () => {
                Sequence ret = new Sequence();
                TokenHandle tdir =  TokenHandle.getRandomDirection(_randomGenerator);
                ret.addRoom(new Token[]{Token.not, Token.not, tdir});
                ret.addRoom(new Token[]{Token.not, Token.not, Token.nothing});
                ret.addRoom(new Token[]{Token.nothing});
                return ret;
            }, 3, "no-description");
            sp.addSequence(sg);

            return sp;
        }
    }
}
