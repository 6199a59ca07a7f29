/*
 * Builds the room-sequence pools for three difficulty levels of the color world. Each levelN
 * method creates a SequencePool on the given Randomizer and adds several SequenceFromFunc entries.
 * Each entry wraps a lambda that captures that same Randomizer, so every run draws fresh colors
 * and directions and returns a new Sequence. A room pairs a RoomRule token list with doors, and a
 * third Token array. The doors are either a fixed four-entry Token array (RoomDescription) or a
 * WorldColor door function (RoomFromFuncs). In every entry here, the integer passed beside the
 * lambda equals the number of rooms the lambda adds.
 */
using System.Collections.Generic;

namespace GameDesign {
    public static class WorldColorToken {
        /// <summary>
        /// Public, mutable per-level room counts that rise by ten per level (30, 40, 50); the pool
        /// builders in this class do not read them.
        /// </summary>
        public static int level0_roomCount = 30;
        public static int level1_roomCount = 40;
        public static int level2_roomCount = 50;

        /// <summary>
        /// Level 0 pool: four entries with plain or single-not rules, mixing color, direction and
        /// either-kind rule tokens.
        /// </summary>
        public static SequencePool level0(Randomizer _randomGenerator) {
            SequencePool toRet = new SequencePool(_randomGenerator);

            {
                // Two-room entry, hence the count 2 passed with the lambda.
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    // Room 1's rule is the bare color, its doors come from doors_onlyOneColorSol
                    // for that color, and its third array holds one color drawn to differ from the
                    // rule color.
                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { color }),
                    WorldColor.doors_onlyOneColorSol(_randomGenerator, color),
                    new Token[] { TokenHandle.getRandomColorBut(_randomGenerator, color) }));

                    TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
                    // Reassigning the local only affects room 2; room 1 already received the
                    // earlier handle when its constructor arguments were evaluated.
                    color = TokenHandle.getRandomColor(_randomGenerator);
                    // Room 2's rule is a direction, while the freshly drawn color is both excluded
                    // from the random doors and placed as the only token of the third array.
                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { direction }),
                    WorldColor.doors_randomColorsBut(_randomGenerator, color), new Token[] { color }));

                    return op;
                }, 2);
                toRet.addSequence(seq);
            }

            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    // The drawn token may be either kind, so its type is checked below to choose a
                    // door function that fits it.
                    TokenHandle directionOrColor = TokenHandle.getRandomDirectionOrColor(_randomGenerator);
                    RoomFromFuncs.RoomDoorFunc doorFunc;
                    // We require sol info
                    if (directionOrColor.getTokenType() == TokenType.color) {
                        doorFunc = WorldColor.doors_atLeastOneColorSol(_randomGenerator, directionOrColor);
                    }
                    // We allow for full random
                    else {
                        doorFunc = WorldColor.doors_randomColors(_randomGenerator);
                    }

                    // The third array gets one color drawn independently of the rule token, so it
                    // may or may not equal it.
                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { directionOrColor }),
                    doorFunc, new Token[] { TokenHandle.getRandomColor(_randomGenerator) }));

                    return op;
                }, 1);
                toRet.addSequence(seq);
            }

            // White Not Door and White Not Door
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle directionOrColor = TokenHandle.getRandomDirectionOrColor(_randomGenerator);
                    RoomFromFuncs.RoomDoorFunc doorFunc;
                    // We require sol info
                    if (directionOrColor.getTokenType() == TokenType.color) {
                        // Under the not-rule, the doors are built around a color drawn to differ
                        // from the rule color rather than the rule color itself.
                        TokenHandle otherColor = TokenHandle.getRandomColorBut(_randomGenerator, directionOrColor);
                        doorFunc = WorldColor.doors_atLeastOneColorSol(_randomGenerator, otherColor);

                    }
                    // We allow for full random
                    else {
                        doorFunc = WorldColor.doors_randomColors(_randomGenerator);
                    }

                    // The same handle is placed twice in the third array, one per slot.
                    TokenHandle toNot = TokenHandle.getRandomColor(_randomGenerator);
                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { Token.not, directionOrColor }),
                    doorFunc, new Token[] { toNot, toNot }));

                    return op;
                }, 1);
                toRet.addSequence(seq);
            }


            // White Not Door and White Not Door
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    // Rule is not plus a direction; the doors function receives the inverse of
                    // that direction and a color to keep out, and that color fills both
                    // third-array slots.
                    TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);


                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { Token.not, direction }),
                    WorldColor.doors_randomColorsButDirectionButColor(_randomGenerator, TokenHandle.inverse(direction), color),
                    new Token[] { color, color }));

                    return op;
                }, 1);
                toRet.addSequence(seq);
            }
            return toRet;
        }

        /// <summary>
        /// Level 1 pool: double-not rules over colors and directions, plus one two-room entry and
        /// one rule joined with and.
        /// </summary>
        public static SequencePool level1(Randomizer _randomGenerator) {
            SequencePool toRet = new SequencePool(_randomGenerator);

            // Not Not Color
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);

                    // One door of color and three of color2; doors_shuffleDoors receives this
                    // array, so final door positions are left to that function.
                    Token[] sol = new Token[] { color, color2, color2, color2 };

                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() {Token.not, Token.not, color }),
                    WorldColor.doors_shuffleDoors(_randomGenerator,
                    sol),
                    new Token[] { color2, color2, color2 }));

                    return op;
                }, 1);
                toRet.addSequence(seq);
            }

            // Not Not Direction
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
                    TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
                    TokenHandle invDirection = TokenHandle.inverse(direction);
                    // Worked case: if the inverse direction's integer value is 2, sol becomes
                    // {color2, color2, color, color2}. The cast relies on direction values being
                    // valid indexes 0 to 3 into this four-entry array.
                    Token[] sol = new Token[] { color2, color2, color2, color2 };
                    sol[(int)invDirection.getDirection()] = color;

                    op.addRoom(new RoomDescription(new RoomRule(new List<Token>() { Token.not, Token.not, direction }),
                    sol,
                    new Token[] { color2, color2, color }));

                    return op;

                }, 1);
                toRet.addSequence(seq);
            }

            // Not Not Color
            {
                // Same construction as the first entry of this level, added as its own sequence.
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);

                    Token[] sol = new Token[] { color, color2, color2, color2 };

                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { Token.not, Token.not, color }),
                    WorldColor.doors_shuffleDoors(_randomGenerator, sol),
                    new Token[] { color2, color2, color2 }));

                    return op;
                }, 1);
                toRet.addSequence(seq);
            }

            // Build same description as double not on one room, do a otw here
            {
                // Two-room entry whose rooms mirror each other: the second swaps color and color2
                // in its rule and third array.
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);

                    Token[] sol = new Token[] { color, color2, color2, color2 };

                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { Token.not, Token.not, color }),
                    WorldColor.doors_shuffleDoors(_randomGenerator, sol),
                    new Token[] { color2, color2, color2 }));

                    // The same sol array object is passed to both door functions, so both rooms
                    // draw on one color and three color2 entries.
                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { Token.not, Token.not, color2 }),
                    WorldColor.doors_shuffleDoors(_randomGenerator, sol),
                    new Token[] { color, color, color }));

                    return op;
                }, 2);
                toRet.addSequence(seq);
            }

            // Not Not Direction And Not Color
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);

                    TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
                    TokenHandle invDirection = TokenHandle.inverse(direction);

                    // first records whether a leftover white slot has already been filled, so only
                    // the first one gets color.
                    bool first = false;
                    // Token.white marks unassigned slots; the two fixed writes below fill the
                    // inverse-direction door with color2 and the direction door with color.
                    Token[] sol = new Token[] { Token.white, Token.white, Token.white, Token.white };
                    sol[(int)invDirection.getDirection()] = color2;
                    sol[(int)direction.getDirection()] = color;
                    // Fills the remaining white slots in index order: the first becomes color, any
                    // later one becomes color2. Worked case with the direction at index 0 and its
                    // inverse at 2: {color, white, color2, white} becomes {color, color, color2,
                    // color2}. If both writes hit one index, three slots stay white and become
                    // color, color2, color2.
                    for (int i = 0; i < sol.Length; i++) {
                        if (sol[i] == Token.white && first == false) {
                            sol[i] = color;
                            first = true;
                        }
                        else if (sol[i] == Token.white) {
                            if (first) {
                                sol[i] = color2;
                            }
                        }
                    }

                    // The rule has six tokens and the third array six entries, two color and four
                    // color2.
                    op.addRoom(new RoomDescription(new RoomRule(new List<Token>() { Token.not, direction,
                    Token.and, Token.not, Token.not, color }),
                    sol,
                    new Token[] { color2, color, color2, color2, color, color2 }));

                    return op;

                }, 1);
                toRet.addSequence(seq);
            }

            return toRet;
        }

        /// <summary>
        /// Level 2 pool: triple-not rules, alone or joined with a not-direction.
        /// </summary>
        public static SequencePool level2(Randomizer _randomGenerator) {
            SequencePool toRet = new SequencePool(_randomGenerator);

            // Not Not Color
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);

                    // Three doors of color and one of color2, reordered by doors_shuffleDoors; the
                    // third array holds two of each.
                    Token[] sol = new Token[] { color, color, color, color2 };

                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { Token.not, Token.not, Token.not, color }),
                    WorldColor.doors_shuffleDoors(_randomGenerator, sol),
                    new Token[] { color2, color, color, color2 }));

                    return op;
                }, 1);
                toRet.addSequence(seq);
            }


            {
                // Identical construction to the previous entry, added as a separate sequence.
                SequenceFromFunc seq = new SequenceFromFunc(() => {

                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);

                    Token[] sol = new Token[] { color, color, color, color2 };

                    op.addRoom(new RoomFromFuncs(new RoomRule(new List<Token>() { Token.not, Token.not, Token.not, color }),
                    WorldColor.doors_shuffleDoors(_randomGenerator, sol),
                    new Token[] { color2, color, color, color2 }));

                    return op;
                }, 1);
                toRet.addSequence(seq);
            }
            // Not Not Direction
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {
                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
                    TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
                    // Unlike level 1, it is the drawn direction's own door, not its inverse, that
                    // differs. Worked case: direction value 1 gives {color, color2, color, color}.
                    Token[] sol = new Token[] { color, color, color, color };
                    sol[(int)direction.getDirection()] = color2;

                    op.addRoom(new RoomDescription(new RoomRule(new List<Token>() { Token.not, Token.not, Token.not, direction }),
                    sol, new Token[] { color, color, color, color }));
                    return op;
                }, 1);
                toRet.addSequence(seq);
            }



            // Not Not Direction And Not Color
            {
                SequenceFromFunc seq = new SequenceFromFunc(() => {


                    Sequence op = new Sequence();

                    TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
                    TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);

                    TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
                    TokenHandle invDirection = TokenHandle.inverse(direction);

                    // The fixed writes here swap the level 1 pattern: the inverse door gets color
                    // and the direction door gets color2.
                    bool first = false;
                    Token[] sol = new Token[] { Token.white, Token.white, Token.white, Token.white };
                    sol[(int)invDirection.getDirection()] = color;
                    sol[(int)direction.getDirection()] = color2;
                    // Same fill as level 1: the first leftover white slot becomes color, any later
                    // one color2. With the direction at 0 and its inverse at 2: {color2, white,
                    // color, white} becomes {color2, color, color, color2}.
                    for (int i = 0; i < sol.Length; i++) {
                        if (sol[i] == Token.white && first == false) {
                            sol[i] = color;
                            first = true;
                        }
                        else if (sol[i] == Token.white) {
                            if (first) {
                                sol[i] = color2;
                            }
                        }
                    }

                    // Seven rule tokens, triple-not color and not direction joined by and, matched
                    // by a seven-entry third array.
                    op.addRoom(new RoomDescription(new RoomRule(new List<Token>() { Token.not, Token.not, Token.not, color,
                    Token.and, Token.not, direction }),
                    sol,
                    new Token[] { color2, color, color2, color2, color, color2, color }));

                    return op;

                }, 1);
                toRet.addSequence(seq);
            }

            return toRet;
        }
    }
}
