/*
 * Builds the pools of room-sequence generators for three levels, with one static method per level,
 * and holds a room count for each level. Each method creates a SequencePool on the caller's
 * Randomizer and adds SequenceFromFunc generators. When invoked, each generator's lambda draws
 * random directions and colors, then assembles a Sequence of two to four rooms from RoomRule token
 * lists and door arrays. Within one generator, each room's rule starts with the tokens that
 * followed Token.then in the previous room's rule, so the rules chain from room to room. The
 * number passed with each generator equals the number of addRoom calls its lambda makes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameDesign
{
    public static class WorldThen
    {
        /// <summary>
        /// Room totals for levels 0, 1 and 2, rising by 10 from 30. They are mutable statics, so an
        /// assignment anywhere changes the value for every later reader.
        /// </summary>
        public static int level0_roomCount = 30;
        public static int level1_roomCount = 40;
        public static int level2_roomCount = 50;

        /// <summary>
        /// Returns a pool of six two-room generators. The random draws sit inside the lambdas, so
        /// they happen each time a lambda is invoked rather than once while this method runs.
        /// </summary>
        public static SequencePool level0(Randomizer _randomGenerator)
        {
            // These locals are captured by every lambda below and shared among them. Each lambda
            // assigns the ones it reads before reading them, so a run does not depend on values
            // left by an earlier run.
            TokenHandle direction, color, color2;
            SequencePool _pool = new SequencePool(_randomGenerator);


            ISequenceGenerator sequence;
            sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                direction = TokenHandle.getRandomDirection(_randomGenerator);
                // The first room is added straight from tokens: a direction, Token.then, and that
                // direction's inverse. The second room's rule is the inverse alone, which is the
                // part after Token.then.
                _sequence.addRoom(direction, Token.then, TokenHandle.inverse(direction));
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { TokenHandle.inverse(direction) }), WorldColor.doors_onlyColorDoors(_randomGenerator, Token.white), Token.transparent));

                return _sequence;
            }, 2, "no-description");
            _pool.addSequence(sequence);

            // Same body as the generator above, so this two-room shape enters the pool a second
            // time.
            sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                direction = TokenHandle.getRandomDirection(_randomGenerator);
                _sequence.addRoom(direction, Token.then, TokenHandle.inverse(direction));
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { TokenHandle.inverse(direction) }), WorldColor.doors_onlyColorDoors(_randomGenerator, Token.white), Token.transparent));

                return _sequence;
            }, 2, "no-description");
            _pool.addSequence(sequence);

            sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                // values1 holds two white and two transparent entries and goes to
                // doors_shuffleDoors for the first room. values2 is all transparent and goes to
                // the second room.
                Token[] values1 = { Token.white, Token.white, Token.transparent, Token.transparent };
                Token[] values2 = { Token.transparent, Token.transparent, Token.transparent, Token.transparent };

                // Passes null where the other rooms list trailing tokens.
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.nothing, Token.then, Token.not, Token.nothing }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), null));
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.nothing }), WorldColor.doors_shuffleDoors(_randomGenerator, values2), Token.transparent, Token.transparent));

                return _sequence;
            }, 2, "no-description");
            _pool.addSequence(sequence);

            sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                direction = TokenHandle.getRandomDirection(_randomGenerator);

                // The rule negates the direction and then negates its inverse. The second room
                // keeps only the part after Token.then.
                _sequence.addRoom(Token.not, direction, Token.then, Token.not, TokenHandle.inverse(direction));
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, TokenHandle.inverse(direction) }), WorldColor.doors_onlyColorDoors(_randomGenerator, Token.white), Token.transparent, Token.transparent));


                return _sequence;
            }, 2, "no-description");
            _pool.addSequence(sequence);

            sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                color = TokenHandle.getRandomColor(_randomGenerator);
                // color2 comes from getRandomColorBut with color as its argument. values1 gives
                // the first room three color entries and one color2, and values2 gives the second
                // room the reverse mix. Both arrays go through doors_shuffleDoors before use.
                color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
                Token[] values1 = { color, color, color, color2};
                Token[] values2 = { color2, color2, color2, color };

                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { color, Token.then, Token.not, color2 }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), color2, color, color2, color));
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, color2 }), WorldColor.doors_shuffleDoors(_randomGenerator, values2), Token.transparent, Token.transparent));

                return _sequence;
            }, 2, "no-description");
            _pool.addSequence(sequence);

            sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                direction = TokenHandle.getRandomDirection(_randomGenerator);
                color = TokenHandle.getRandomColor(_randomGenerator);
                color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);

                // Cast to TokenHandle so that getDirection() can be called on it below, while it
                // also serves as a rule token.
                TokenHandle inverseDir = (TokenHandle)TokenHandle.inverse(direction);
                Token[] values3 = { Token.white, Token.white, Token.white, Token.white };

                // getDirection() cast to int indexes a four-entry array, so it must fall in 0..3.
                // If it yields 2, for example, values3 becomes white, white, transparent, white.
                // The transparent entry then sits at the index of the side that the second room's
                // rule negates.
                values3[(int)inverseDir.getDirection()] = Token.transparent;

                // The doors come from doors_randomColorsBut given color, rather than from a fixed
                // array.
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { color, Token.then, Token.not, inverseDir }), WorldColor.doors_randomColorsBut(_randomGenerator, color), color2, color, color, color));
                // RoomDescription takes the finished values3 array directly, whereas RoomFromFuncs
                // rooms take a door builder from WorldColor.
                _sequence.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, inverseDir }), values3, Token.transparent, Token.transparent));

                return _sequence;
            }, 2, "no-description");
            _pool.addSequence(sequence);


            return _pool;
        }

        /// <summary>
        /// Returns a pool of five two-room generators. Their rules use a double Token.not either
        /// before or after Token.then.
        /// </summary>
        public static SequencePool level1(Randomizer _randomGenerator)
        {
            TokenHandle direction, color, color2;
            SequencePool _pool = new SequencePool(_randomGenerator);

            ISequenceGenerator sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                color = TokenHandle.getRandomColor(_randomGenerator);
                color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);

                // One color entry and three color2 entries. The same array is handed to
                // doors_shuffleDoors for both rooms.
                Token[] values1 = { color, color2, color2, color2 };

                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { color, Token.then, Token.not, Token.not, color }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), color2, color, color, color, color));
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.not, color }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), Token.transparent, Token.transparent, Token.transparent));

                return _sequence;
            }, 2, "no-description");
            _pool.addSequence(sequence);

            // Same body as the generator above, so this shape also enters the pool twice.
            sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                color = TokenHandle.getRandomColor(_randomGenerator);
                color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);

                Token[] values1 = { color, color2, color2, color2 };

                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { color, Token.then, Token.not, Token.not, color }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), color2, color, color, color, color));
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.not, color }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), Token.transparent, Token.transparent, Token.transparent));

                return _sequence;
            }, 2, "no-description");
            _pool.addSequence(sequence);

            sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                color = TokenHandle.getRandomColor(_randomGenerator);
                color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);

                // Three color entries and one transparent entry, used only for the second room.
                Token[] values1 = { color, color, color, Token.transparent };

                // The first room's doors come from doors_randomColors, with no color passed. Its
                // rule's tail, a single negated color, becomes the second room's whole rule.
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.not, Token.nothing, Token.then, Token.not, color }), WorldColor.doors_randomColors(_randomGenerator), color2, color2, color, color, color2, color2));
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, color }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), Token.transparent, Token.transparent, Token.transparent));

                return _sequence;
            }, 2, "no-description");
            _pool.addSequence(sequence);

            sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                direction = TokenHandle.getRandomDirection(_randomGenerator);

                TokenHandle inverseDir = (TokenHandle)TokenHandle.inverse(direction);

                Token[] values1 = { Token.white, Token.white, Token.white, Token.white };
                Token[] values2 = { Token.white, Token.white, Token.white, Token.white };
                // Only values2 receives the transparent entry, at the index of inverseDir. values1
                // stays all white and is shuffled for the first room.
                values2[(int)inverseDir.getDirection()] = Token.transparent;

                // Passes null where other rooms list trailing tokens, the same as in level0's
                // third generator.
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.not, direction, Token.then, Token.not, inverseDir }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), null));
                _sequence.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, inverseDir }), values2, Token.transparent, Token.transparent));

                return _sequence;
            }, 2, "no-description");
            _pool.addSequence(sequence);

            sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                color = TokenHandle.getRandomColor(_randomGenerator);
                color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
                direction = TokenHandle.getRandomDirection(_randomGenerator);

                Token[] values1 = { color, color, color2, color2 };

                // Both arrays mix color and color2 evenly. The rule's tail, a double negation of
                // color, becomes the second room's rule.
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, color, Token.then, Token.not, Token.not, color }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), color2, color, color2, color, color2, color2));
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.not, color }), WorldColor.doors_randomColorsBut(_randomGenerator, color), Token.transparent, Token.transparent, Token.transparent));

                return _sequence;
            }, 2, "no-description");
            _pool.addSequence(sequence);

            return _pool;
        }


        /// <summary>
        /// Returns a pool of four generators with three, three, four and two rooms. The longer ones
        /// link their rules through several Token.then steps.
        /// </summary>
        public static SequencePool level2(Randomizer _randomGenerator)
        {
            TokenHandle direction, color, color2;
            SequencePool _pool = new SequencePool(_randomGenerator);
            ISequenceGenerator sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                color = TokenHandle.getRandomColor(_randomGenerator);
                color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
                direction = TokenHandle.getRandomDirection(_randomGenerator);

                Token[] values1 = { color, color, color, color };
                // values2 holds three color2 entries and one color entry. It is shuffled
                // separately for both the second and the third room.
                Token[] values2 = { color2, color2, color2, color };

                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, color, Token.then, color }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), color, color2, color, color2));
                // This rule begins with color, the tail of the first room's rule. Its own tail, a
                // triple negation of color, becomes the third room's whole rule.
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { color, Token.then, Token.not, Token.not, Token.not, color }), WorldColor.doors_shuffleDoors(_randomGenerator, values2), Token.transparent, color, color2, color, color, color2));
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.not, Token.not, color }), WorldColor.doors_shuffleDoors(_randomGenerator, values2), Token.transparent, Token.transparent, Token.transparent, Token.transparent));

                return _sequence;
            }, 3, "no-description");
            _pool.addSequence(sequence);

            // Same body as the generator above, so this three-room shape enters the pool twice.
            sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                color = TokenHandle.getRandomColor(_randomGenerator);
                color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
                direction = TokenHandle.getRandomDirection(_randomGenerator);

                Token[] values1 = { color, color, color, color };
                Token[] values2 = { color2, color2, color2, color };

                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, color, Token.then, color }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), color, color2, color, color2));
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { color, Token.then, Token.not, Token.not, Token.not, color }), WorldColor.doors_shuffleDoors(_randomGenerator, values2), Token.transparent, color, color2, color, color, color2));
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.not, Token.not, color }), WorldColor.doors_shuffleDoors(_randomGenerator, values2), Token.transparent, Token.transparent, Token.transparent, Token.transparent));

                return _sequence;
            }, 3, "no-description");
            _pool.addSequence(sequence);

            sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                color = TokenHandle.getRandomColor(_randomGenerator);
                color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
                direction = TokenHandle.getRandomDirection(_randomGenerator);

                Token[] values1 = { color, color, color, color2};
                Token[] values2 = { color, color, color, color2 };
                // The int from direction.getDirection() picks which entry of values2 becomes
                // transparent. An index of 3 replaces the color2 entry, and any index from 0 to 2
                // replaces a color entry.
                values2[(int)direction.getDirection()] = Token.transparent;
                // Three transparent entries and one color entry, shuffled for the last room.
                Token[] values3 = { Token.transparent, Token.transparent, Token.transparent, color }; 

                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { color, Token.then, direction }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), color, color, color));
                // values2 goes to RoomDescription directly rather than through doors_shuffleDoors.
                // The rule starts with direction, the tail of the first room's rule.
                _sequence.addRoom(new RoomDescription(new RoomRule(new List<Token> { direction, Token.then, Token.not, color }), values2, Token.transparent, color2, color, color2));

                // values1 is shuffled again here, independently of the first room. The rule's
                // tail, not nothing, becomes the fourth room's rule.
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, color, Token.then, Token.not, Token.nothing }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), Token.transparent, Token.transparent, Token.white, Token.white, color2));
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.nothing }), WorldColor.doors_shuffleDoors(_randomGenerator, values3), Token.transparent, Token.transparent));

                return _sequence;
            }, 4, "no-description");
            _pool.addSequence(sequence);

            sequence = new SequenceFromFunc(() =>
            {
                Sequence _sequence = new Sequence();

                color = TokenHandle.getRandomColor(_randomGenerator);
                color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
                direction = TokenHandle.getRandomDirection(_randomGenerator);

                Token[] values1 = { color, color, color, Token.transparent };
                // One color entry and three color2 entries, passed unshuffled to the second room's
                // RoomDescription.
                Token[] values2 = { color, color2, color2, color2 };

                // The rule applies three negations to color before Token.then and one negation to
                // color2 after it. That tail becomes the second room's rule.
                _sequence.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.not, Token.not, color, Token.then, Token.not, color2 }), WorldColor.doors_shuffleDoors(_randomGenerator, values1), color, color2, color2, color2, color, color2, color));
                _sequence.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, color2 }), values2, Token.transparent, Token.transparent));

                return _sequence;
            }, 2, "no-description");
            _pool.addSequence(sequence);

            // The pool holds the four generators in the order they were added.
            return _pool;
        }
    }
}
