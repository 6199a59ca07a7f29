/*
 * Builds the colour-puzzle content: door factories that return delegates producing four door
 * tokens, and three level builders that fill a SequencePool with SequenceFromFunc generators. A
 * factory only captures the Randomizer and its arguments, so no door is drawn until RoomFromFuncs
 * runs the delegate. RoomDescription rooms instead get a fixed Token array built when the sequence
 * lambda runs. Each level lambda draws a colour, pairs it with a RoomRule token list and a door
 * layout, and registers the generator with the pool, which the method then returns. WorldLogic
 * reuses the door factories.
 */
using System.Collections.Generic;

namespace GameDesign
{
	public static class WorldColor
	{

		/// <summary>
		/// Per-level values kept beside level0 to level2. They are public and not readonly, so a
		/// write from any code changes them for every later reader.
		/// </summary>
		public static int level0_roomCount = 30;
		public static int level1_roomCount = 40;
		public static int level2_roomCount = 50;
		/// <summary>
		/// The delegate shuffles the captured array in place and returns that same instance. Every
		/// call therefore reorders and hands back one shared array, and a previously returned
		/// result changes on the next call.
		/// </summary>
		public static RoomFromFuncs.RoomDoorFunc doors_shuffleDoors( Randomizer _randomGenerator, Token[] tokens){
			return  () =>  {
				_randomGenerator.shuffleArray<Token>( tokens);
				return tokens;
			};
		}
		/// <summary>
		/// Each call allocates a new four-door array and draws every door on its own, so repeats
		/// and any mix of colours can occur.
		/// </summary>
		public static RoomFromFuncs.RoomDoorFunc doors_randomColors(Randomizer _randomGenerator)
		{ 
			return  () =>  {
				Token[] doors = new Token[4];
				for(int pos = 0; pos<doors.Length; pos++) {
					doors[pos] = TokenHandle.getRandomColor (_randomGenerator);
				}

				return doors;
			};

		}
		/// <summary>
		/// Works like doors_randomColors, but each door is drawn with getRandomColorBut, so no door
		/// carries the given colour. This factory takes a TokenHandle, where its siblings take a
		/// Token.
		/// </summary>
		public static  RoomFromFuncs.RoomDoorFunc doors_randomColorsBut(Randomizer _randomGenerator, TokenHandle color)
		{ 
			return  () =>  {
				Token[] doors = new Token[4];
				for(int pos = 0; pos<doors.Length; pos++) {
					doors[pos] = TokenHandle.getRandomColorBut (_randomGenerator, color);
				}

				return doors;
			};

		}
		public static RoomFromFuncs.RoomDoorFunc doors_onlyOneColorSol(Randomizer _randomGenerator, Token color)
		{
			return  () =>  {
				Token[] doors = new Token[4];
				// randDir is drawn again on every call, so the solution door moves from room to
				// room.
				int randDir = _randomGenerator.range (0, doors.Length);
				for(int pos = 0; pos<doors.Length; pos++) {
					// The door at randDir gets color and the others are drawn excluding it, so
					// color appears at most once. For example, randDir 2 gives [x, y, color, z]
					// with x, y and z all different from color.
					if(pos == randDir)	doors[pos] = color;
					else				doors[pos] = TokenHandle.getRandomColorBut (_randomGenerator,  color);
				}

				return doors;
			};
		}

		/// <summary>
		/// Same layout as doors_onlyOneColorSol, but the other doors are unrestricted, so color can
		/// appear on several doors as well as at randDir.
		/// </summary>
		public static RoomFromFuncs.RoomDoorFunc doors_atLeastOneColorSol(Randomizer _randomGenerator, Token color)
		{
			return  () =>  {
				Token[] doors = new Token[4];
				int randDir = _randomGenerator.range (0, doors.Length);
				for(int pos = 0; pos<doors.Length; pos++) {
					if(pos == randDir)	doors[pos] = color;
					else				doors[pos] = TokenHandle.getRandomColor (_randomGenerator); 
				}

				return doors;
			};
		}

		public static RoomFromFuncs.RoomDoorFunc doors_onlyThreeColorSol(Randomizer _randomGenerator, Token color)
		{
			return  () =>  {
				Token[] doors = new Token[4];
				int randDir = _randomGenerator.range (0, doors.Length);
				for(int pos = 0; pos<doors.Length; pos++) {
					// Mirror of doors_onlyOneColorSol: the randDir door gets a colour other than
					// color and the rest get color. For example, randDir 0 gives [other, color,
					// color, color].
					if(pos == randDir)	doors[pos] = (Token)TokenHandle.getRandomColorBut (_randomGenerator,  color);
					else				doors[pos] = color;
				}

				return doors;
			};
		}

		/// <summary>
		/// All four doors get color and nothing is drawn, so every call yields a new but identical
		/// array.
		/// </summary>
		public static RoomFromFuncs.RoomDoorFunc doors_onlyColorDoors(Randomizer _randomGenerator, Token color)
		{
			return  () =>  {
				Token[] doors = new Token[4];
				for(int pos = 0; pos<doors.Length; pos++) {
					doors[pos] = color;

				}

				return doors;
			};
		}	


		public static  RoomFromFuncs.RoomDoorFunc doors_randomColorsButDirectionButColor(Randomizer _randomGenerator, Token _direction, Token _color)
		{ 
			return  () =>  {
				Token[] doors = new Token[4];
				for(int pos = 0; pos<doors.Length; pos++) {
					// _direction is cast to int and compared with each door index, so only a value
					// from 0 to 3 places _color. For example, a value of 1 gives [a, _color, b,
					// c], where a, b and c are not _color; any other value leaves all four doors
					// as non-_color draws.
					if(pos == (int)_direction){
					    	doors[pos] = _color;
					}else{
							doors[pos] = TokenHandle.getRandomColorBut (_randomGenerator, _color);
					}
				}

				return doors;
			};

		}

		public static  RoomFromFuncs.RoomDoorFunc doors_randomColorsBut2DirectionBut2Color(Randomizer _randomGenerator, Token _direction, Token _color, Token _direction1, Token _color1)
		{ 
			return  () =>  {
				Token[] doors = new Token[4];
				for(int pos = 0; pos<doors.Length; pos++) {
					// _direction is checked first, so if both directions cast to the same index,
					// that door gets _color and _color1 is not placed. The remaining doors exclude
					// only _color.
					if(pos == (int)_direction){
						doors[pos] = _color;
					}else if(pos == (int)_direction1){
						doors[pos] = _color1;
					}else {
						doors[pos] = TokenHandle.getRandomColorBut (_randomGenerator, _color);
					}
				}

				return doors;
			};

		}

		/// <summary>
		/// Create the level's cycles
		/// </summary>
		/// <returns>pool of cycles</returns>
		/// <param name="_randomGenerator">Random generator.</param>
		public static SequencePool level0(Randomizer _randomGenerator)
		{	
			// One variable captured by every sequence lambda below. Each lambda assigns it before
			// reading it, and its value is cast to Token when it is passed into rules and door
			// factories.
			TokenHandle color;

			// The pool gets the same Randomizer that drives the door and colour draws.
			SequencePool myPool = new SequencePool( _randomGenerator);

			
			ISequenceGenerator cycle_blackwhite = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				
				color = TokenHandle.getRandomColor (_randomGenerator);
				// Fixed doors with color on door 0 and white elsewhere. The second room redraws
				// color, so the two rooms can use different colours.
				newSequence.addRoom(  new RoomDescription(new RoomRule(new List<Token>{(Token)color}), new Token[]{(Token)color, Token.white, Token.white, Token.white})  );
				color = TokenHandle.getRandomColor (_randomGenerator);
				newSequence.addRoom(  new RoomDescription(new RoomRule(new List<Token>{(Token)color}), new Token[]{Token.white, (Token)color, (Token)color, Token.white})  );
				return newSequence;},2,"no-description");
			myPool.addSequence( cycle_blackwhite);
			
			cycle_blackwhite = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				
				color = TokenHandle.getRandomColor (_randomGenerator);
				// A single-room sequence whose doors are drawn only when the delegate runs, with
				// at least the randDir door showing color.
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{(Token)color}), doors_atLeastOneColorSol(_randomGenerator, (Token)color))  );
				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_blackwhite);
			
			cycle_blackwhite = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();

				color = TokenHandle.getRandomColor (_randomGenerator);
				// The first two rooms share one colour and each has it fixed on door 0, with the
				// other doors drawn freely.
				newSequence.addRoom(  new RoomDescription(new RoomRule(new List<Token>{(Token)color}), new Token[]{
					(Token)color, 
					(Token)TokenHandle.getRandomColor(_randomGenerator), 
					(Token)TokenHandle.getRandomColor(_randomGenerator), 
					(Token)TokenHandle.getRandomColor(_randomGenerator)})  );

				newSequence.addRoom(  new RoomDescription(new RoomRule(new List<Token>{(Token)color}), new Token[]{
					(Token)color, 
					(Token)TokenHandle.getRandomColor(_randomGenerator), 
					(Token)TokenHandle.getRandomColor(_randomGenerator), 
					(Token)TokenHandle.getRandomColor(_randomGenerator)})  );

				// Door 0 holds color and door 1 is drawn to differ from it, so after shuffling at
				// least one door is not color.
				Token[] colors = new Token[]{(Token)color, (Token)TokenHandle.getRandomColorBut (_randomGenerator, (Token)color), (Token)TokenHandle.getRandomColor(_randomGenerator), (Token)TokenHandle.getRandomColor(_randomGenerator)};

				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, (Token)color}), doors_shuffleDoors(_randomGenerator, colors))  );
				return newSequence;},3,"no-description");
			myPool.addSequence( cycle_blackwhite);

			cycle_blackwhite = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				color = TokenHandle.getRandomColor (_randomGenerator);
				// The same room generator object is added twice, so both rooms share one rule and
				// one door delegate. Their doors differ only because the delegate draws again on
				// each run.
				IRoomGenerator room = new RoomFromFuncs(new RoomRule(new List<Token>{(Token)color}), doors_onlyOneColorSol(_randomGenerator, (Token)color));
				newSequence.addRoom(room);
				newSequence.addRoom(room);		
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, (Token)color}), doors_onlyOneColorSol(_randomGenerator, (Token)color))  );
				return newSequence;},3,"no-description");
			myPool.addSequence( cycle_blackwhite);

			cycle_blackwhite = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				color = TokenHandle.getRandomColor (_randomGenerator);

				// The rule is color alone, and the doors hold color three times with one other
				// colour.
				IRoomGenerator room = new RoomFromFuncs(new RoomRule(new List<Token>{(Token)color}), doors_onlyThreeColorSol(_randomGenerator, (Token)color));
				newSequence.addRoom(room);

				// Same three-of-color doors, with Token.not placed before the colour in the rule
				// list.
				room = new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, (Token)color}), doors_onlyThreeColorSol(_randomGenerator, (Token)color));
				newSequence.addRoom(room);		

				return newSequence;},2,"no-description");
			myPool.addSequence( cycle_blackwhite);
			return myPool;
		}

		public static SequencePool level1(Randomizer _randomGenerator)
		{	
			TokenHandle color;

			SequencePool myPool = new SequencePool( _randomGenerator);
			
			ISequenceGenerator cycle_blackwhite = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				
				color = TokenHandle.getRandomColor (_randomGenerator);
				
				// The rule list starts with two Token.not entries, and color sits on door 0 only.
				newSequence.addRoom(  new RoomDescription(new RoomRule(new List<Token>{Token.not, Token.not, (Token)color}), new Token[]{(Token)color, Token.white, Token.white, Token.white})  );

				// The second room flips the doors to three color doors and one white.
				newSequence.addRoom(  new RoomDescription(new RoomRule(new List<Token>{Token.not, (Token)color}), new Token[]{(Token)color, (Token)color, (Token)color, Token.white})  );

				return newSequence;},2,"no-description");
			myPool.addSequence( cycle_blackwhite);
			
			cycle_blackwhite = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				
				color = TokenHandle.getRandomColor (_randomGenerator);
				// The rule puts two Token.not entries before the colour, and the doors show color
				// at least once at a random position.
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, Token.not, (Token)color}), doors_atLeastOneColorSol(_randomGenerator, (Token)color))  );
				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_blackwhite);
			
			cycle_blackwhite = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				
				color = TokenHandle.getRandomColor(_randomGenerator);
				Token[] colors = new Token[]{(Token)color, (Token)color, (Token)color, Token.white};
				Token[] colorsInv = new Token[]{(Token)color, Token.white, Token.white, Token.white};
				// colors is shuffled once here and again inside the delegate on each call, while
				// colorsInv is shuffled only by its delegate.
				_randomGenerator.shuffleArray<Token>( colors);
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, (Token)color}), doors_shuffleDoors(_randomGenerator, colors))  );
				
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, Token.not, (Token) color}), doors_shuffleDoors(_randomGenerator, colorsInv))  );
				
				return newSequence;},2,"no-description");
			myPool.addSequence( cycle_blackwhite);
			
			
			return myPool;
		}

		public static SequencePool level2(Randomizer _randomGenerator)
		{	
			TokenHandle color;
			
			SequencePool myPool = new SequencePool( _randomGenerator);
			
			ISequenceGenerator cycle_blackwhite = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				color = TokenHandle.getRandomColor (_randomGenerator);
				// The rule starts with three Token.not entries, and the doors hold color three
				// times and white once.
				newSequence.addRoom(  new RoomDescription(new RoomRule(new List<Token>{Token.not, Token.not, Token.not, (Token)color}), new Token[]{(Token)color, (Token)color, (Token)color, Token.white})  );

				newSequence.addRoom(  new RoomDescription(new RoomRule(new List<Token>{Token.not, (Token)color}), new Token[]{Token.white, (Token)color, (Token)color, (Token)color})  );

				return newSequence;},2,"no-description");
			myPool.addSequence( cycle_blackwhite);
			
			cycle_blackwhite = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				color = TokenHandle.getRandomColor (_randomGenerator);
				// The rule repeats the triple-not pattern, and the doors put color on exactly the
				// randDir door.
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, Token.not, Token.not, (Token)color}), doors_onlyOneColorSol(_randomGenerator, (Token)color))  );
				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_blackwhite);
			
			cycle_blackwhite = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				color = TokenHandle.getRandomColor (_randomGenerator);
				// Two layouts, one white-heavy and one color-heavy, each reshuffled every time its
				// room delegate runs.
				Token[] colors = new Token[]{(Token)color, Token.white, Token.white, Token.white};
				Token[] colorsInv = new Token[]{(Token)color, (Token)color, (Token)color, Token.white};
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, Token.not, Token.not, (Token)color}), doors_shuffleDoors(_randomGenerator, colors))  );
				
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, Token.not, (Token) color}), doors_shuffleDoors(_randomGenerator, colorsInv))  );
				
				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_blackwhite);
			
			
			return myPool;
		}

			
		
	}
}
