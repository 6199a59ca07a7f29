/*
 * Builds three room pools with deepening negation: level0 puts one not before a direction, level1
 * two, and level2 up to three. Each pool mixes fixed sequences, built once at creation, with
 * SequenceFromFunc generators. Those generators draw a fresh direction from the shared Randomizer
 * whenever their lambda runs. Each generator's count argument equals the number of rooms its
 * lambda adds (1 or 3). The three-room generators open with plain rooms on the drawn direction and
 * end with a negated room on that direction or its inverse.
 */
using UnityEngine;

namespace GameDesign{
    /** Dignostic of internal states */
    public static class WorldNot{
        public static int level0_roomCount = 20;
        public static int level1_roomCount = 30;
        public static int level2_roomCount = 40;

        /** Initial pool */
        public static SequencePool level0(Randomizer _randomGenerator){
            SequencePool sp = new SequencePool(_randomGenerator);
            RoomDescription rd;
            ISequenceGenerator sg;

            // Sequences
            rd = new RoomDescription(new Token[]{Token.not, Token.up});
            sp.addSequence(new Sequence(rd));

            // The direction is drawn inside the lambda, so each generated sequence can negate a
            // different direction.
            sg = new SequenceFromFunc( () => {
                Sequence ret = new Sequence();
                TokenHandle tdir =  TokenHandle.getRandomDirection(_randomGenerator);
                ret.addRoom(new Token[]{Token.not, tdir});
                return ret;
            }, 1, "no-description");
            sp.addSequence(sg);

            sg = new SequenceFromFunc( () => {
                Sequence ret = new Sequence();
                TokenHandle tdir =  TokenHandle.getRandomDirection(_randomGenerator);
                ret.addRoom(new Token[]{tdir});
                ret.addRoom(new Token[]{tdir});
                // The third room negates the same direction the first two used, e.g. up, up, then
                // not up.
                ret.addRoom(new Token[]{Token.not, tdir});
                return ret;
            }, 3, "no-description");
            sp.addSequence(sg);

            sg = new SequenceFromFunc( () => {
                Sequence ret = new Sequence();
                TokenHandle tdir =  TokenHandle.getRandomDirection(_randomGenerator);
                ret.addRoom(new Token[]{tdir});
                ret.addRoom(new Token[]{tdir});
                // Same opening as the generator above. The negated room here takes the inverse of
                // the drawn direction instead of the direction itself.
                ret.addRoom(new Token[]{Token.not, TokenHandle.inverse(tdir)});
                return ret;
            }, 3, "no-description");
            sp.addSequence(sg);

            return sp;
        }

        /** Level 1 pool */
        public static SequencePool level1(Randomizer _randomGenerator){
            SequencePool sp = new SequencePool(_randomGenerator);
            Sequence seq;
            ISequenceGenerator sg;

            seq = new Sequence();
            // Level 1 doubles the negation: not, not, up inside a single room.
            seq.addRoom(new Token[]{Token.not, Token.not, Token.up});
            sp.addSequence(seq);

            sg = new SequenceFromFunc( () => {
                Sequence ret = new Sequence();
                TokenHandle tdir =  TokenHandle.getRandomDirection(_randomGenerator);
                ret.addRoom(new Token[]{Token.not, Token.not, tdir});
                return ret;
            }, 1, "no-description");
            sp.addSequence(sg);

            sg = new SequenceFromFunc( () => {
                Sequence ret = new Sequence();
                TokenHandle tdir =  TokenHandle.getRandomDirection(_randomGenerator);
                ret.addRoom(new Token[]{tdir});
                ret.addRoom(new Token[]{Token.not, Token.not, tdir});
                // A plain room and a double-negated room on the drawn direction come first. The
                // third room then singly negates that direction's inverse.
                ret.addRoom(new Token[]{Token.not, TokenHandle.inverse(tdir)});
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

            // Level 2's fixed sequence has two rooms: triple negation of up, then double negation
            // of up.
            seq = new Sequence();
            seq.addRoom(new Token[]{Token.not, Token.not, Token.not, Token.up});
            seq.addRoom(new Token[]{Token.not, Token.not, Token.up});
            sp.addSequence(seq);

            sg = new SequenceFromFunc( () => {
                Sequence ret = new Sequence();
                TokenHandle tdir =  TokenHandle.getRandomDirection(_randomGenerator);
                ret.addRoom(new Token[]{Token.not, Token.not, Token.not, tdir});
                return ret;
            }, 1, "no-description");
            sp.addSequence(sg);

            sg = new SequenceFromFunc( () => {
                Sequence ret = new Sequence();
                TokenHandle tdir =  TokenHandle.getRandomDirection(_randomGenerator);
                ret.addRoom(new Token[]{tdir});
                ret.addRoom(new Token[]{Token.not, Token.not, Token.not, tdir});
                ret.addRoom(new Token[]{Token.not, Token.not, TokenHandle.inverse(tdir)});
                return ret;
            }, 3, "no-description");
            sp.addSequence(sg);

            // This generator builds the same three rooms as the one above it, so the pool holds
            // two identical generators.
            sg = new SequenceFromFunc( () => {
                Sequence ret = new Sequence();
                TokenHandle tdir =  TokenHandle.getRandomDirection(_randomGenerator);
                ret.addRoom(new Token[]{tdir});
                ret.addRoom(new Token[]{Token.not, Token.not, Token.not, tdir});
                ret.addRoom(new Token[]{Token.not, Token.not, TokenHandle.inverse(tdir)});
                return ret;
            }, 3, "no-description");
            sp.addSequence(sg);

            return sp;
        }
    }
}
