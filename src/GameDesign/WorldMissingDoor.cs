/*
 * Builds the room pools for three difficulty levels of a "missing door" world, each a SequencePool
 * fed by the Randomizer the caller passes in. Each pool gets several SequenceFromFunc generators,
 * and each generator's lambda builds a Sequence of one or more rooms. A room pairs a RoomRule,
 * given as a token list that uses not, or and and, with a four-slot door design indexed by a
 * direction's integer value. The levels differ mostly in the rules: level0 uses single negations,
 * level1 double negations, and level2 triple ones. The lambdas capture the Randomizer, so every
 * random draw happens when a lambda runs, not when the pool is built.
 */
using System.Collections.Generic;

namespace GameDesign {
  public static class WorldMissingDoor {
    /// <summary>
    /// Room counts per level, kept beside the pool factories; they are public static and not
    /// readonly, so any code can reassign them at runtime.
    /// </summary>
    public static int level0_roomCount = 30;
    public static int level1_roomCount = 40;
    public static int level2_roomCount = 50;

    /// <summary>
    /// Registers eight single-room generators in a fixed order and returns the pool; calling it
    /// again builds a new pool and new generators that share the same Randomizer.
    /// </summary>
    public static SequencePool level0(Randomizer _randomGenerator) {
      SequencePool roomPool = new SequencePool(_randomGenerator);
      ISequenceGenerator descriptorGenerator;

      // The lambda runs each time the pool asks this generator for a sequence, so it builds a new
      // design array on every call; the trailing 1 matches the single room it adds.
      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        // Four door slots, one per direction, all white except the slot opened below.
        Token[] roomDesign = { Token.white, Token.white, Token.white, Token.white };
        TokenHandle direction = Token.right;
        // The direction's integer value is the slot index, so it has to lie in 0..3 for this
        // four-element array.
        roomDesign[(int)direction.getDirection()] = Token.transparent;

        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { direction }), roomDesign));

        return result;
      }, 1, "no-description");
      // The descriptorGenerator variable is reused for every generator; each new instance is added
      // right away, before the variable is overwritten.
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        Token[] roomDesign = { Token.white, Token.white, Token.white, Token.white };
        // Same room as above, except the open slot comes from a random direction on each run
        // instead of always being right.
        TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
        roomDesign[(int)direction.getDirection()] = Token.transparent;

        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { direction }), roomDesign));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        Token[] roomDesign = { Token.white, Token.white, Token.white, Token.white };
        TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
        // The design opens the slot of the inverse direction, while the rule below names the drawn
        // direction under not.
        TokenHandle invDirection = TokenHandle.inverse(direction);
        roomDesign[(int)invDirection.getDirection()] = Token.transparent;

        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, direction }), roomDesign));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        // Three slots get the drawn color and one is transparent; doors_shuffleDoors gets the same
        // Randomizer to rearrange them, so the transparent slot's final position comes from that
        // shuffle and not from this literal order.
        TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
        Token[] roomDesign = { color, color, color, Token.transparent };
        // RoomFromFuncs takes the shuffled doors and an extra token array, here white plus the
        // drawn color, where RoomDescription took a plain design.
        result.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, color }), WorldColor.doors_shuffleDoors(_randomGenerator, roomDesign), new Token[] { Token.white, color }));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
        TokenHandle invDirection = TokenHandle.inverse(direction);
        
        Token[] roomDesign = { Token.white, Token.white, Token.white, Token.white };
        roomDesign[(int)direction.getDirection()] = Token.transparent;

        // The rule is an or of the drawn direction and its inverse, and the design opens only the
        // drawn direction's slot.
        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { direction, Token.or, invDirection }), roomDesign));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
        // The second color is drawn by getRandomColorBut with the first color passed in. The walls
        // use color2 and the rule offers color or color2.
        TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
        Token[] roomDesign = { color2, color2, color2, Token.transparent };
        result.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { color, Token.or, color2 }), WorldColor.doors_shuffleDoors(_randomGenerator, roomDesign), new Token[] { color2, color2, color }));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
        // All four slots are transparent and the rule is not nothing, so this room has no
        // per-direction design.
        Token[] roomDesign = { Token.transparent, Token.transparent, Token.transparent, Token.transparent };
        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, Token.nothing }), roomDesign));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
       // Direction is drawn before color. With a shared Randomizer, swapping these two draws
       // changes which values each one gets for a given seed.
       TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);

       Sequence result = new Sequence();

        TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
        Token[] roomDesign = { Token.transparent, Token.transparent, Token.transparent, Token.transparent };
        roomDesign[(int)direction.getDirection()] = color;
        // This call uses the RoomDescription overload with a third token array, here three copies
        // of the color around one white.
        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { direction, Token.and, Token.not, color }), roomDesign, new Token[] { color, color, Token.white, color}));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      return roomPool;
    }
    
    /// <summary>
    /// Same shape as level0 but with double negations in the rules; it ends with one three-room
    /// generator.
    /// </summary>
    public static SequencePool level1(Randomizer _randomGenerator) {
      SequencePool roomPool = new SequencePool(_randomGenerator);
      ISequenceGenerator descriptorGenerator;

      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        Token[] roomDesign = { Token.white, Token.white, Token.white, Token.white };
        TokenHandle direction = Token.right;
        roomDesign[(int)direction.getDirection()] = Token.transparent;

        // The rule wraps the fixed right direction in two nots, and the design opens the right
        // slot.
        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, Token.not, direction }), roomDesign));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        Token[] roomDesign = { Token.white, Token.white, Token.white, Token.white };
        TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
        roomDesign[(int)direction.getDirection()] = Token.transparent;

        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, Token.not, direction }), roomDesign));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      // This generator and the next are built the same way: the drawn direction's slot opens and
      // the rule is an or of the doubly negated direction and its doubly negated inverse. Each is
      // registered as its own entry.
      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        Token[] roomDesign = { Token.white, Token.white, Token.white, Token.white };
        TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
        TokenHandle invDirection = TokenHandle.inverse(direction);
        roomDesign[(int)direction.getDirection()] = Token.transparent;

        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, Token.not, direction, Token.or, Token.not, Token.not, invDirection }), roomDesign));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        Token[] roomDesign = { Token.white, Token.white, Token.white, Token.white };
        TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
        TokenHandle invDirection = TokenHandle.inverse(direction);
        roomDesign[(int)direction.getDirection()] = Token.transparent;

        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, Token.not, direction, Token.or, Token.not, Token.not, invDirection }), roomDesign));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
        TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
        Token[] roomDesign = { color2, color2, color2, Token.transparent };
        // The design keeps three color2 walls and one transparent slot before the shuffle; the
        // extra token array is longer here, seven tokens mixing color2, white and color.
        result.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.not, color, Token.or, Token.not, Token.not, color2 }), WorldColor.doors_shuffleDoors(_randomGenerator, roomDesign), new Token[] { color2, Token.white, color2, color2, color, color, color }));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);
      

      descriptorGenerator = new SequenceFromFunc(() => {
        // The second direction is drawn by getRandomDirectionBut with the first passed in, and
        // both are drawn before the Sequence is created.
        TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
        TokenHandle direction2 = TokenHandle.getRandomDirectionBut(_randomGenerator, direction);
        Sequence result = new Sequence();

        // Starting from all transparent, the slots of both drawn directions become white, and the
        // rule negates each of them joined by and.
        Token[] roomDesign = { Token.transparent, Token.transparent, Token.transparent, Token.transparent };
        roomDesign[(int)direction.getDirection()] = Token.white;
        roomDesign[(int)direction2.getDirection()] = Token.white;
        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, direction, Token.and, Token.not, direction2 }), roomDesign));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      // Same construction as the generator above, registered as a separate pool entry.
      descriptorGenerator = new SequenceFromFunc(() => {
        TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
        TokenHandle direction2 = TokenHandle.getRandomDirectionBut(_randomGenerator, direction);
        Sequence result = new Sequence();

        Token[] roomDesign = { Token.transparent, Token.transparent, Token.transparent, Token.transparent };
        roomDesign[(int)direction.getDirection()] = Token.white;
        roomDesign[(int)direction2.getDirection()] = Token.white;
        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, direction, Token.and, Token.not, direction2 }), roomDesign));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      // Builds a three-room sequence, which matches the 3 passed to SequenceFromFunc. The same
      // roomDesign array is given to all three rooms, and it is changed after the first two are
      // added; whether those earlier rooms see the opened slot depends on whether RoomDescription
      // keeps the array or copies it.
      descriptorGenerator = new SequenceFromFunc(() => {
        TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);

        Sequence result = new Sequence();

        TokenHandle invDirection = TokenHandle.inverse(direction);
        Token[] roomDesign = { Token.white, Token.white, Token.white, Token.white };

        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { direction }), roomDesign));
        // The second room's rule negates the inverse direction, while the first names the
        // direction itself.
        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, invDirection }), roomDesign));

        // Opens only the drawn direction's slot, just before the third room, whose rule is the
        // doubly negated direction.
        roomDesign[(int)direction.getDirection()] = Token.transparent;
        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, Token.not, direction }), roomDesign));

        return result;
      }, 3, "no-description");
      roomPool.addSequence(descriptorGenerator);

      return roomPool;
    }

    /// <summary>
    /// Level with triple negations, including a two-room generator and a rule that mixes three nots
    /// with a single not.
    /// </summary>
    public static SequencePool level2(Randomizer _randomGenerator) {
      SequencePool roomPool = new SequencePool(_randomGenerator);
      ISequenceGenerator descriptorGenerator;

      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        TokenHandle direction = Token.right;
        // Reverses the usual pattern: every slot is transparent except the fixed right slot, which
        // is white, under a rule of three nots on right.
        Token[] roomDesign = { Token.transparent, Token.transparent, Token.transparent, Token.transparent};
        roomDesign[(int)direction.getDirection()] = Token.white;

        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, Token.not, Token.not, direction }), roomDesign));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
        TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
        TokenHandle invDirection = TokenHandle.inverse(direction);
        Sequence result = new Sequence();

        Token[] roomDesign = { Token.white, Token.white, Token.white, Token.white };
        // The inverse direction's slot opens while the rule names the drawn direction under three
        // nots.
        roomDesign[(int)invDirection.getDirection()] = Token.transparent;

        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, Token.not, Token.not, direction }), roomDesign));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
        TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
        TokenHandle anotherColor = TokenHandle.getRandomColorBut(_randomGenerator, color);
        Sequence result = new Sequence();

        // One slot holds the drawn color and three are transparent before the shuffle; the extra
        // token array holds four copies of a second color drawn with the first passed in.
        Token[] roomDesign = { color, Token.transparent, Token.transparent, Token.transparent };
        result.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.not, Token.not, color }), WorldColor.doors_shuffleDoors(_randomGenerator, roomDesign), new Token[] { anotherColor, anotherColor, anotherColor, anotherColor }));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);
      
      descriptorGenerator = new SequenceFromFunc(() => {
        TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
        TokenHandle invDirection = TokenHandle.inverse(direction);
        Sequence result = new Sequence();

        Token[] roomDesign = { Token.white, Token.white, Token.white, Token.white };
        roomDesign[(int)direction.getDirection()] = Token.transparent;

        // The or mixes the plain direction with its inverse under three nots, and only the drawn
        // direction's slot opens.
        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { direction, Token.or, Token.not, Token.not, Token.not, invDirection }), roomDesign));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
        TokenHandle direction = TokenHandle.getRandomDirection(_randomGenerator);
        TokenHandle invDirection = TokenHandle.inverse(direction);
        Sequence result = new Sequence();

        Token[] roomDesign = { Token.white, Token.white, Token.white, Token.white };
        // First of two rooms sharing one design array; both get the same doubly negated rule, and
        // the array is changed between the two calls. The 2 passed below matches the two rooms
        // added.
        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, Token.not, direction }), roomDesign));

        roomDesign[(int)direction.getDirection()] = Token.transparent;
        result.addRoom(new RoomDescription(new RoomRule(new List<Token> { Token.not, Token.not, direction }), roomDesign));

        return result;
      }, 2, "no-description");
      roomPool.addSequence(descriptorGenerator);

      descriptorGenerator = new SequenceFromFunc(() => {
        Sequence result = new Sequence();

        TokenHandle color = TokenHandle.getRandomColor(_randomGenerator);
        TokenHandle color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
        // Two drawn colors fill the first and last slots before the shuffle; the rule pairs three
        // nots on color with one not on color2, and the extra array alternates the two colors
        // across eight tokens.
        Token[] roomDesign = { color, Token.transparent, Token.transparent, color2 };
        result.addRoom(new RoomFromFuncs(new RoomRule(new List<Token> { Token.not, Token.not, Token.not, color, Token.or, Token.not, color2 }), WorldColor.doors_shuffleDoors(_randomGenerator, roomDesign), new Token[] { color2, color, color2, color2, color2, color, color, color2 }));

        return result;
      }, 1, "no-description");
      roomPool.addSequence(descriptorGenerator);

      // The pool is returned with generators only; none of the lambdas has run yet.
      return roomPool;
    }
  }
}
