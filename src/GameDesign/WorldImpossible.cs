/*
 * Builds room-sequence pools for three levels whose rules join opposing or stacked terms: a
 * direction with its inverse, two different colors, and chains of not over colors, directions and
 * Token.nothing. The structure matches the color world: each levelN method fills a SequencePool
 * with SequenceFromFunc lambdas that capture the shared Randomizer and return a new Sequence per
 * run. Rooms are added either as RoomDescription with fixed doors, as RoomFromFuncs with a
 * WorldColor door function, or through an addRoom overload that takes only rule tokens. Some rooms
 * pass null or omit the third token array.
 */
using System.Collections.Generic;

namespace GameDesign {
    public static class WorldImpossible {
        /// <summary>
        /// Same per-level room counts as the color world (30, 40, 50), not read by the builders in
        /// this class.
        /// </summary>
        public static int level0_roomCount = 30;
        public static int level1_roomCount = 40;
        public static int level2_roomCount = 50;

        /// <summary>
        /// Level 0 pool: a two-room opener, then single rules pairing a direction or color with
        /// another term.
        /// </summary>
        public static SequencePool level0(Randomizer _randomGenerator) {
            SequencePool toRet = new SequencePool(_randomGenerator);

            {
                // Two rooms are added, matching the count 2 passed with the lambda.
                SequenceFromFunc seq = new SequenceFromFunc(() => {


                    Sequence op = new Sequence();

                    TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    // Room 1 is fixed: a rule of just blue and four red doors, with the random
                    // color alone in the third array; the direction drawn above is not used by
                    // this room.
                    op.addRoom(new RoomDescription(new RoomRule(new List<Token>() { Token.blue }),
                    new Token[] { Token.red, Token.red, Token.red, Token.red }, new Token[] { color }));

                    direction = TokenHandle.getRandomDirection(_randomGenerator);
                    // Room 2 uses the redrawn direction twice, as itself and its inverse joined by
                    // and; its doors come from doors_atLeastOneColorSol with white, and it passes
                    // null as the third array.
                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { direction, Token.and, TokenHandle.inverse(direction) }),
                    WorldColor.doors_atLeastOneColorSol(_randomGenerator, Token.white), null));

                    return op;
                }, 2);
                toRet.addSequence(seq);
            }

            // Color
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);

                    // Rule is a single color while the doors are random colors excluding it; the
                    // third array is null.
                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { color }),
                    WorldColor.doors_randomColorsBut(_randomGenerator, color), null));
                    return op;
                }, 1);
                toRet.addSequence(seq);
            }

            // Direction and not direction
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);

                    // Rule joins a direction with not of its inverse; doors are fully random and
                    // the third array is null.
                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { direction, Token.and, Token.not, TokenHandle.inverse(direction) }),
                    WorldColor.doors_randomColors(_randomGenerator), null));
                    return op;
                }, 1);
                toRet.addSequence(seq);
            }

            // Color And Color
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);

                    // Two doors of each color, reordered by doors_shuffleDoors, for a rule that
                    // joins the two colors with and.
                    Token[] sol = new Token[] { color, color, color2, color2 };

                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { color, Token.and, color2 }),
                    WorldColor.doors_shuffleDoors(_randomGenerator, sol),
                    new Token[] { color2, color2, color }));
                    return op;
                }, 1);
                toRet.addSequence(seq);
            }


            // Direction And Not Color
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
                    TokenHandle direction2 = TokenHandle.getRandomDirectionBut(_randomGenerator, direction);
                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);

                    // The door function receives both the rule's direction and color and a second,
                    // distinct direction and color; the third array holds four copies of color2.
                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { direction, Token.and, Token.not, color }),
                    WorldColor.doors_randomColorsBut2DirectionBut2Color(_randomGenerator, direction, color, direction2, color2),
                    new Token[] { color2, color2, color2, color2 }));
                    return op;
                }, 1);
                toRet.addSequence(seq);
            }
            return toRet;
        }


        /// <summary>
        /// Level 1 pool: double-not rules, including two identical direction-and-inverse entries
        /// and one rule ending in Token.nothing.
        /// </summary>
        public static SequencePool level1(Randomizer _randomGenerator) {
            SequencePool toRet = new SequencePool(_randomGenerator);

            // Not Not Direction And Not Not Inverse Direction
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
                    // This addRoom overload takes only the rule tokens, with no doors or third
                    // array: double-not direction joined with double-not of its inverse.
                    op.addRoom(new Token[] { Token.not, Token.not, direction, Token.and,
                    Token.not, Token.not, TokenHandle.inverse(direction)});
                    return op;
                }, 1);
                toRet.addSequence(seq);
            }

            // Not Not Color
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
                    // color3 is drawn excluding both earlier colors, so the doors hold three
                    // color3 and one color2 and none of the rule's own color.
                    TokenHandle color3 = TokenHandle.getRandomColorButColors(_randomGenerator, new List<Token>() { color, color2 });
                    Token[] sol = new Token[] { color3, color3, color2, color3 };

                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { Token.not, Token.not, color }),
                    WorldColor.doors_shuffleDoors(_randomGenerator, sol),
                    new Token[] { color2, color2, color2 }));
                    return op;

                }, 1);
                toRet.addSequence(seq);
            }


            {
                // Same construction as the first entry of this level, added as its own sequence.
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
                    op.addRoom(new Token[] { Token.not, Token.not, direction, Token.and,
                    Token.not, Token.not, TokenHandle.inverse(direction)});
                    return op;
                }, 1);
                toRet.addSequence(seq);
            }

            // Not Color And Not Not Color
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
                    Token[] sol = new Token[] { color, color, color, color2 };

                    // Rule joins not color with not not color; doors are three color and one
                    // color2, shuffled, and the third array has three of each.
                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { Token.not, color, Token.and, Token.not, Token.not, color}),
                    WorldColor.doors_shuffleDoors(_randomGenerator, sol),
                    new Token[] { color2, color2, color, color, color2, color }));
                    return op;

                }, 1);
                toRet.addSequence(seq);
            }


            // Color And Not Not Nothing
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
                    Token[] sol = new Token[] {color, color2, color2, color2 };

                    // Rule joins a color with double-not Token.nothing; doors are one color and
                    // three color2, and the third array has one color among five tokens.
                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { color, Token.and, Token.not, Token.not, Token.nothing }),
                    WorldColor.doors_shuffleDoors(_randomGenerator, sol),
                    new Token[] { color2, color2, color2, color, color2 }));
                    return op;
                }, 1);
                toRet.addSequence(seq);
            }
            return toRet;
        }

        /// <summary>
        /// Level 2 pool: triple-not rules, two of them joined with a further not term.
        /// </summary>
        public static SequencePool level2(Randomizer _randomGenerator) {
            SequencePool toRet = new SequencePool(_randomGenerator);

            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {
                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);

                    // All four door entries are the single drawn color; the third array holds
                    // seven of it, one per rule token.
                    Token[] sol = new Token[] { color, color, color, color };

                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>()
                    { Token.not, Token.not, Token.not, Token.nothing, Token.and, Token.not, color }),
                    WorldColor.doors_shuffleDoors(_randomGenerator, sol),
                    new Token[] { color, color, color, color, color, color, color }));
                    return op;

                }, 1);
                toRet.addSequence(seq);
            }


            // Not Not Not Color
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {
                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);

                    Token[] sol = new Token[] { color, color, color, color };

                    // Built with the two-argument RoomFromFuncs constructor, so no third token
                    // array is given.
                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { Token.not, Token.not, Token.not, color }),
                    WorldColor.doors_shuffleDoors(_randomGenerator, sol)
                    ));
                    return op;

                }, 1);
                toRet.addSequence(seq);
            }


            // Not Not Not Color and Not Direction
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
                    TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
                    Token[] sol = new Token[] { color, color, color, color };
                    // Only the drawn direction's door differs. Worked case: direction value 3
                    // gives {color, color, color, color2}, which relies on direction values
                    // indexing 0 to 3.
                    sol[(int) direction.getDirection()] = color2;
                    
                    // Seven rule tokens, triple-not color and not direction joined by and, matched
                    // by a seven-entry third array with four color2 and three color.
                    op.addRoom(new RoomDescription(new RoomRule(new List<Token>() { Token.not, Token.not, Token.not, color,
                    Token.and, Token.not, direction }),
                    sol,
                    new Token[] { color2, color2, color, color2, color, color2, color }));
                    return op;
                }, 1);
                toRet.addSequence(seq);
            }

            
            return toRet;
        }
    }
}
