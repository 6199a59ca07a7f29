/*
 * Builds three pools of randomized puzzle-room sequences, one pool per method, and each pool gets
 * the caller's Randomizer. Each method declares its token variables once and then registers
 * several SequenceFromFunc generators whose lambdas capture those variables. Each time a lambda
 * runs, it draws fresh direction and color tokens and returns a new Sequence of one or two rooms,
 * each built from a RoomRule token list plus door colors. The variables are shared by all lambdas
 * of a method, but every lambda assigns what it reads before reading it, and the compiler enforces
 * this for captured locals. In every generator here, the integer passed after the lambda equals
 * the number of rooms that lambda adds.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace GameDesign{
	public static class WorldLiar{

		/// <summary>
		/// These counts are public static fields rather than constants, so an assignment at run
		/// time changes the value for every reader.
		/// </summary>
		public static int level0_roomCount = 30;
		public static int level1_roomCount = 40;
		public static int level2_roomCount = 50;

		/// <summary>
		/// Registers ten generators; the first and the seventh build the same lie-color-or-nothing
		/// room token for token, so the pool holds that setup twice.
		/// </summary>
		public static SequencePool level0 (Randomizer _randomGenerator){

			// The pool receives the same Randomizer object that every lambda below draws its
			// tokens from.
			SequencePool sp = new SequencePool(_randomGenerator);

			// Declared outside the lambdas, so all generators in this method capture these same
			// variables; each lambda overwrites them on entry, so a value drawn by one generator
			// is never read by another.
			TokenHandle direction;
			TokenHandle color; TokenHandle color2;


			ISequenceGenerator sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

//				COLOR RULE
//				Room 4: lie.color.or.nothing:
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				// Two doors of color and two of color2 (e.g. red, red, blue, blue) go to
				// doors_shuffleDoors together with the Randomizer; the trailing list below has
				// four entries, one per rule token.
				Token[] doorColors_isColor_or_nothing = new Token[] {color, color, color2, color2};
				levelSequence.addRoom(
					new RoomFromFuncs (
						new RoomRule(new List<Token>{
							Token.lie,
							color,
							Token.or,
							Token.nothing}),
						WorldColor.doors_shuffleDoors (_randomGenerator, doorColors_isColor_or_nothing),
						new Token[]{Token.white, color2, color, color2}));
				
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			// Builds two rooms, which matches the 2 passed below. The first room comes from a bare
			// token array, and the second from a RoomDescription with a fixed door array.
			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

//				SINGLE DIRECTION RULE
//				Room 6: lie.direction
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				// No shuffle call is made here, so RoomDescription receives color at indexes 0 and
				// 1, color2 at index 2 and white at index 3.
				Token[] doorColors_isColor_or_color = new Token[] {color, color, color2, Token.white};
				levelSequence.addRoom(new Token[]{
					Token.lie, 
					direction}
				);
				levelSequence.addRoom(
					new RoomDescription (
						new RoomRule(new List<Token>{
							Token.lie,
							color,
							Token.or,
							color2}), 
						doorColors_isColor_or_color));
				return levelSequence;
			}, 2, "no-description");
			sp.addSequence (sequenceGenerator);

			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

//				SINGLE DIRECTION RULE easy!

			direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				Token[] doorColors = new Token[] {color, color, color, color};
				// Replaces the door whose index is the direction's numeric value, so that value
				// must cast to 0..3; with value 1, {c,c,c,c} becomes {c,color2,c,c}.
				doorColors[(int)direction.getDirection()] = color2;
				levelSequence.addRoom(
					new RoomDescription (
						new RoomRule (new List<Token>{
							Token.lie,
							color,
							Token.then,
							direction}),
						doorColors));
				// The second room receives the same doorColors array as the first, a two-token
				// rule and a two-entry transparent list.
				levelSequence.addRoom(
					new RoomDescription (
						new RoomRule (new List<Token>{
							Token.not,
							direction}),
						doorColors, 
						new Token[]{Token.transparent, Token.transparent}));

				return levelSequence;
			}, 2, "no-description");
			sp.addSequence (sequenceGenerator);

			// Builds one room with rule lie-not-color and random door colors; color2 appears only
			// in the trailing token list.
			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

//				Room 3: NOT RULE ONE LIE
				color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				levelSequence.addRoom(
					new RoomFromFuncs (
						new RoomRule (new List<Token>{
							Token.lie,
							Token.not,
							color}),
						WorldColor.doors_randomColors (_randomGenerator),
						new Token[]{Token.white, Token.white, color2}));

				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			// Builds one room from a bare three-token array; no door colors are passed.
			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

//				Room 5 : Single Direction NOT goes direction
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				levelSequence.addRoom(new Token[]{
					Token.lie,
					Token.not,
					direction});

				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			// Builds one room with rule lie-direction-and-color and random doors; the trailing
			// list has four entries for the four rule tokens.
			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();


//				Room 7: Three     lie.color.and.direction
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				levelSequence.addRoom(
					new RoomFromFuncs (
						new RoomRule(new List<Token>{
							Token.lie,
							direction,
							Token.and,
							color}), 
						WorldColor.doors_randomColors (_randomGenerator),
						new Token[]{Token.white, Token.white, color, color2})
				);
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

				
//				COLOR RULE
//				Room 4: lie.color.or.nothing:
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				Token[] doorColors_isColor_or_nothing = new Token[] {color, color, color2, color2};
				levelSequence.addRoom(
					new RoomFromFuncs (
						new RoomRule(new List<Token>{
							Token.lie,
							color,
							Token.or,
							Token.nothing}),
						WorldColor.doors_shuffleDoors (_randomGenerator, doorColors_isColor_or_nothing),
						new Token[]{Token.white, color2, color, color2}));
				
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

//				COLOR RULE
//				Room 4: lie.color.or.nothing:
				color = TokenHandle.getRandomColor(_randomGenerator);
				// Three doors of color and one transparent door are shuffled; unlike the other
				// RoomFromFuncs calls around it, no trailing token list is passed.
				Token[] doorColors_isColor_or_nothing = new Token[] {color, color, color, Token.transparent};
				levelSequence.addRoom(
					new RoomFromFuncs (
						new RoomRule(new List<Token>{
							Token.lie, 
							color,
							Token.or, 
							Token.nothing}),
						WorldColor.doors_shuffleDoors (_randomGenerator, doorColors_isColor_or_nothing))
				);
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			// Builds one room with the two-token rule lie-nothing and random doors; color appears
			// only in the two-entry trailing list.
			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

//				COLOR RULE
//				Room 8: lie.nothing
				color = TokenHandle.getRandomColor(_randomGenerator);
				levelSequence.addRoom(
					new RoomFromFuncs (
						new RoomRule(new List<Token>{
							Token.lie, 
							Token.nothing}),
						WorldColor.doors_randomColors (_randomGenerator),
						new Token[]{Token.white, color})
				);

				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			// Builds one room with rule lie-not-nothing and a three-entry trailing list; only
			// color is drawn for this room.
			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

//				COLOR RULE
//				Room 9: lie.not.nothing
				color = TokenHandle.getRandomColor(_randomGenerator);
				levelSequence.addRoom(
					new RoomFromFuncs (
						new RoomRule(new List<Token>{
							Token.lie,
							Token.not, 
							Token.nothing}),
						WorldColor.doors_randomColors (_randomGenerator),
						new Token[]{Token.white, color, color})
				);

				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);
				
			return sp;
		}

		/// <summary>
		/// Registers seven generators, and each adds exactly one room. The first three build the
		/// same lie-not-not-color room with random doors, so that setup appears three times in the
		/// pool.
		/// </summary>
		public static SequencePool level1 (Randomizer _randomGenerator){

			SequencePool sp = new SequencePool(_randomGenerator);

			TokenHandle direction;
			TokenHandle color; TokenHandle color2;

			ISequenceGenerator sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				levelSequence.addRoom(
					new RoomFromFuncs (
						new RoomRule(new List<Token>{
							Token.lie, 
							Token.not, 
							Token.not,
							color}),
						WorldColor.doors_randomColors (_randomGenerator)));

				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				levelSequence.addRoom(
					new RoomFromFuncs (
						new RoomRule(new List<Token>{
							Token.lie, 
							Token.not, Token.not,
							color}),
						WorldColor.doors_randomColors (_randomGenerator)));
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

				color = TokenHandle.getRandomColor(_randomGenerator);
				levelSequence.addRoom(
					new RoomFromFuncs (
						new RoomRule(new List<Token>{
							Token.lie, 
							Token.not, Token.not,
							color}),
						WorldColor.doors_randomColors (_randomGenerator)));
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			// Builds one room with rule lie-not-not-nothing and random doors.
			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

				color = TokenHandle.getRandomColor(_randomGenerator);
				levelSequence.addRoom(
					new RoomFromFuncs (
						new RoomRule(new List<Token>{
							Token.lie, 
							Token.not, Token.not,
							Token.nothing}),
						WorldColor.doors_randomColors (_randomGenerator)));
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);


			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

				
//				SINGLE DIRECTION RULE
//				Room 6: lie.not.direction
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				Token[] doorColors_isSingleDirection = new Token[] {
					color, color, color, color
				};
				// Makes the door at the direction's index transparent and leaves the other three
				// as color; with index 3 the array becomes {c,c,c,transparent}. The direction must
				// cast to 0..3.
				doorColors_isSingleDirection[(int)direction.getDirection ()] = Token.transparent;
				levelSequence.addRoom(
					new RoomDescription (
						new RoomRule(new List<Token>{
							Token.lie, 
							Token.not, 
							direction
						}), 
						doorColors_isSingleDirection));
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

				

				//				Room 4: lie.color.or.not.color:
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				// Three doors of color and one of color2 are shuffled; the trailing list has five
				// entries, one for each of the five rule tokens.
				Token[] doorColors_four = new Token[] {color, color, color, color2};
				levelSequence.addRoom(
					new RoomFromFuncs (
						new RoomRule(new List<Token>{
							Token.lie, 
							color, Token.or, Token.not, color2}), 
						WorldColor.doors_shuffleDoors (_randomGenerator, doorColors_four),
						new Token[]{Token.white, color2, color, color2, color}));
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);



			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();


				
//				Room 4: lie.color.or.color:
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				// Uses the same door shape as the previous room but with rule lie-color-or-color2;
				// the trailing list has four entries for the four rule tokens.
				Token[] doorColors_isColor_or_color = new Token[] {color, color, color, color2};
				levelSequence.addRoom(
					new RoomFromFuncs (
						new RoomRule(new List<Token>{
							Token.lie,
							color,
							Token.or,
							color2}), 
						WorldColor.doors_shuffleDoors (_randomGenerator, doorColors_isColor_or_color),
						new Token[]{Token.white, color2, color, color}));
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			return sp;
		}

		/// <summary>
		/// Registers six generators. The first three are identical triple-not color rooms, the
		/// fourth ends its rule in nothing, the fifth mixes color and direction, and the last
		/// builds two rooms.
		/// </summary>
		public static SequencePool level2 (Randomizer _randomGenerator){

			SequencePool sp = new SequencePool(_randomGenerator);

			TokenHandle direction;
			TokenHandle color; TokenHandle color2;
			TokenHandle invDirection;

			
			ISequenceGenerator sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();


				
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				// This fixed, unshuffled array puts color at index 0 and color2 at indexes 1 to 3;
				// the trailing list has five entries for the five rule tokens.
				Token[] doorColors_direction_four = new Token[] {color, color2, color2, color2};
				levelSequence.addRoom(
					new RoomDescription (
						new RoomRule(new List<Token>{
							Token.lie, 
							Token.not,
							Token.not, 
							Token.not, 
							color}), 
						doorColors_direction_four,
						new Token[]{Token.white, color2, color, color, color2}));
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

				
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				Token[] doorColors_direction_four = new Token[] {color, color2, color2, color2};
				levelSequence.addRoom(
					new RoomDescription (
						new RoomRule(new List<Token>{
							Token.lie, 
							Token.not,
							Token.not, 
							Token.not,
							color}),
						doorColors_direction_four,
						new Token[]{Token.white, color2, color, color, color2}));
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();


				
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				Token[] doorColors_direction_four = new Token[] {color, color2, color2, color2};
				levelSequence.addRoom(
					new RoomDescription (
						new RoomRule(new List<Token>{
							Token.lie, 
							Token.not,
							Token.not, 
							Token.not,
							color}),
						doorColors_direction_four,
						new Token[]{Token.white, color2, color, color, color2}));
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			// Same door shape and trailing list as the three rooms above, but the triple-not rule
			// ends in nothing instead of color.
			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();


				//				Room 8: lie.not.not.not.nothing
				
color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				Token[] doorColors_direction_four = new Token[] {color, color2, color2, color2};
				levelSequence.addRoom(
					new RoomDescription (
						new RoomRule(new List<Token>{
							Token.lie, 
							Token.not,
							Token.not, 
							Token.not,
							Token.nothing}),
						doorColors_direction_four,
						new Token[]{Token.white, color2, color, color, color2}));
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();


				
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				// The seven-token rule lie-not-not-color-or-not-direction is paired with a
				// seven-entry trailing list and the same fixed door array as above.
				Token[] doorColors_direction_four = new Token[] {color, color2, color2, color2};
				levelSequence.addRoom(
					new RoomDescription (
						new RoomRule(new List<Token>{
							Token.lie,
							Token.not,
							Token.not, 
							color, 
							Token.or,
							Token.not,
							direction}),
						doorColors_direction_four,
						new Token[]{Token.white, color2, color, color, color2, color2, color2}));
				return levelSequence;
			}, 1, "no-description");
			sp.addSequence (sequenceGenerator);

			sequenceGenerator = new SequenceFromFunc(() =>{
				Sequence levelSequence = new Sequence();

				direction = TokenHandle.getRandomDirection(_randomGenerator);
				// The result of inverse is cast to TokenHandle, so it can appear in the first
				// room's rule and stand alone as the second room's rule.
				invDirection = (TokenHandle) TokenHandle.inverse(direction);
				color = TokenHandle.getRandomColor(_randomGenerator);
				color2 = TokenHandle.getRandomColorBut(_randomGenerator, color);
				Token[] doorColors_direction_four = new Token[] {
					color, color2, color, color2
				};
				// The array starts as alternating color and color2, then the door at the
				// direction's index is set to color2. Index 0 gives {color2,color2,color,color2},
				// index 2 gives {color,color2,color2,color2}, and index 1 or 3 leaves the array
				// unchanged.
				doorColors_direction_four[(int)direction.getDirection ()]	= color2;
				
				levelSequence.addRoom(
					new RoomDescription (
						new RoomRule (new List<Token>{
							Token.lie,
							Token.not,
							direction, 
							Token.then, 
							Token.not, 
							invDirection}),
						doorColors_direction_four));
				// The second room's rule is invDirection alone, with the same door array and a
				// two-entry transparent list; the 2 passed below matches these two rooms.
				levelSequence.addRoom(
					new RoomDescription (
						new RoomRule (new List<Token>{
							invDirection
						}),
						doorColors_direction_four, 
						new Token[]{Token.transparent, Token.transparent}));
				return levelSequence;
			}, 2, "no-description");

			sp.addSequence (sequenceGenerator);

			return sp;

		}
	}
}
