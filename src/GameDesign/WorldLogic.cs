/*
 * Builds logic-puzzle content: three level builders whose SequenceFromFunc generators combine
 * direction and colour tokens with and, or and not tokens into RoomRule lists and pair each list
 * with doors. Doors come either from WorldColor's delegate factories, run through RoomFromFuncs,
 * or from a Token array fixed when the sequence lambda runs, for RoomDescription. Every draw goes
 * through the given Randomizer, which is also handed to the SequencePool that each level returns.
 */
using System.Collections.Generic;

namespace GameDesign
{
	public static class WorldLogic
	{

		/// <summary>
		/// Same values as the fields in WorldColor, but kept separately, so changing one class's
		/// fields does not change the other's.
		/// </summary>
		public static int level0_roomCount = 30;
		public static int level1_roomCount = 40;
		public static int level2_roomCount = 50;

		/// <summary>
		/// Create the level's cycles
		/// </summary>
		/// <returns>pool of cycles</returns>
		/// <param name="_randomGenerator">Random generator.</param>
		public static SequencePool level0(Randomizer _randomGenerator)
		{	
			// Captured by the lambdas below and reassigned inside them before use.
			TokenHandle direction;
			TokenHandle color;

			SequencePool myPool = new SequencePool( _randomGenerator);

			
			ISequenceGenerator cycle_and = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				// The rule pairs a random direction with TokenHandle.inverse of it, and the doors
				// are four independent random colours.
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{(Token)direction, Token.or, TokenHandle.inverse((Token)direction)}), WorldColor.doors_randomColors(_randomGenerator))  );
				color = TokenHandle.getRandomColor (_randomGenerator); 
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				// Door 0 is color and the other three are drawn excluding it, so color appears
				// exactly once, on door 0. The rule names Token.up directly.
				newSequence.addRoom(  new RoomDescription(new RoomRule(new List<Token>{(Token)color, Token.and, Token.up}), new Token[]{(Token)color, (Token)TokenHandle.getRandomColorBut(_randomGenerator, (Token)color), (Token)TokenHandle.getRandomColorBut(_randomGenerator, (Token)color), (Token)TokenHandle.getRandomColorBut(_randomGenerator, (Token)color)})  );
				return newSequence;},2,"no-description");
			myPool.addSequence( cycle_and);
			
			cycle_and = new SequenceFromFunc(()=>{
				Sequence newSequence;
				TokenHandle doorDef = TokenHandle.getRandomDirectionOrColor(_randomGenerator);
				// doorDef1 is drawn excluding doorDef, so the two operands of the or differ.
				TokenHandle doorDef1 = TokenHandle.getRandomDirectionOrColorBut(_randomGenerator, (Token)doorDef);
				RoomFromFuncs.RoomDoorFunc doorFunc;
				// The first colour operand found, doorDef before doorDef1, is guaranteed on at
				// least one door. If both operands are directions, all doors are random. For
				// example, a direction doorDef with a colour doorDef1 shows doorDef1 on at least
				// one door.
				if(doorDef.getTokenType() == TokenType.color) doorFunc = WorldColor.doors_atLeastOneColorSol(_randomGenerator, (Token)doorDef);
				else if(doorDef1.getTokenType() == TokenType.color) doorFunc = WorldColor.doors_atLeastOneColorSol(_randomGenerator, (Token)doorDef1);
				else doorFunc = WorldColor.doors_randomColors(_randomGenerator) ;
				// This builds the sequence through the Sequence constructor with its single room
				// rather than through addRoom.
				newSequence = new Sequence( new RoomFromFuncs(new RoomRule(new List<Token>{(Token)doorDef, Token.or, (Token)doorDef1}),doorFunc  ));
				
				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_and);
			
			cycle_and = new SequenceFromFunc(()=>{
				Sequence newSequence;
				TokenHandle doorDef = TokenHandle.getRandomDirectionOrColorBut(_randomGenerator, Token.nothing);
				TokenHandle doorDef1;
				Token[] colors = new Token[]{(Token)TokenHandle.getRandomColor(_randomGenerator), (Token)TokenHandle.getRandomColor(_randomGenerator), (Token)TokenHandle.getRandomColor(_randomGenerator),(Token)TokenHandle.getRandomColor(_randomGenerator)}; 
				// Whichever operand is the colour is written on the door indexed by the other, a
				// direction cast to int, so that value must be 0 to 3 to fit the four-door array.
				// For example, colour c with a direction of value 2 sets colors[2] = c.
				if(doorDef.getTokenType() == TokenType.color){
					doorDef1 = TokenHandle.getRandomDirection(_randomGenerator);
					colors[(int)doorDef1] = (Token)doorDef;
				}else {
					doorDef1 = 	TokenHandle.getRandomColor(_randomGenerator);
					colors[(int)doorDef] = (Token)doorDef1;
				}
				newSequence = new Sequence(new RoomDescription(new RoomRule(new List<Token>{(Token)doorDef, Token.and, (Token)doorDef1}), colors));
				
				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_and);

			return myPool;
		}

		public static SequencePool level1(Randomizer _randomGenerator)
		{	
			TokenHandle direction;
			TokenHandle color;
			TokenHandle color1;
			SequencePool myPool = new SequencePool( _randomGenerator);

			ISequenceGenerator cycle_not_not = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor (_randomGenerator); 
				// Fixed doors with color only on door 1 and white elsewhere. The direction drawn
				// just above plays no part in this room.
				newSequence.addRoom(  new RoomDescription(new RoomRule(new List<Token>{(Token)color, Token.and, Token.not, Token.not, (Token)color}), new Token[]{Token.white, (Token)color, Token.white, Token.white})  );

				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_not_not);

			cycle_not_not = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				color = TokenHandle.getRandomColor (_randomGenerator); 
				// The rule repeats color after two Token.not entries, and the doors show color at
				// least once.
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{(Token)color, Token.and, Token.not, Token.not, (Token)color}), WorldColor.doors_atLeastOneColorSol(_randomGenerator, (Token)color))  );

				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_not_not);

			cycle_not_not = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				// Same double-not pattern built on a direction, with doors drawn fully at random.
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{(Token)direction, Token.and, Token.not, Token.not, (Token)direction}), WorldColor.doors_randomColors(_randomGenerator))  );

				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_not_not);

			cycle_not_not = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				color = TokenHandle.getRandomColor (_randomGenerator);
				// color1 is drawn excluding color, so the two operands of the or differ.
				color1 = TokenHandle.getRandomColorBut(_randomGenerator, (Token)color);
				// The doors put color on exactly the randDir door.
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, Token.not, (Token)color, Token.or, (Token)color1}), WorldColor.doors_onlyOneColorSol(_randomGenerator, (Token)color))  );

				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_not_not);

			cycle_not_not = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				color = TokenHandle.getRandomColor (_randomGenerator);

				// doors_randomColorsBut keeps color off every door, while the rule pairs that
				// colour with a random direction.
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not,Token.not, (Token)color, Token.or, (Token)direction}), WorldColor.doors_randomColorsBut(_randomGenerator, color))  );

				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_not_not);

			cycle_not_not = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				direction = TokenHandle.getRandomDirection(_randomGenerator);
				// Both the drawn direction and its inverse appear, each preceded by Token.not.
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, (Token)direction, Token.and, Token.not,TokenHandle.inverse((Token)direction)}), WorldColor.doors_randomColors(_randomGenerator))  );

				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_not_not);
			return myPool;
		}

		public static SequencePool level2(Randomizer _randomGenerator)
		{	
			TokenHandle color;
			TokenHandle color1;
			TokenHandle direction;
			
			SequencePool myPool = new SequencePool( _randomGenerator);

			ISequenceGenerator cycle_not = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				color = TokenHandle.getRandomColor (_randomGenerator);
				color1 = TokenHandle.getRandomColorBut (_randomGenerator, (Token)color);

				// Doors hold color and color1 twice each in fixed order, and the rule negates both
				// colours.
				newSequence.addRoom(  new RoomDescription(new RoomRule(new List<Token>{Token.not, (Token)color, Token.or, Token.not, (Token)color1}),new Token[]{(Token)color,(Token)color,(Token)color1,(Token)color1})  );

				// The second room's doors hold color three times and white once.
				newSequence.addRoom(  new RoomDescription(new RoomRule(new List<Token>{Token.not, Token.not, (Token)color1, Token.or, Token.not, (Token)color}),new Token[]{(Token)color,(Token)color,(Token)color,Token.white})  );

				return newSequence;},2,"no-description");
			myPool.addSequence( cycle_not);

			cycle_not = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				color = TokenHandle.getRandomColor (_randomGenerator);
				color1 = TokenHandle.getRandomColorBut(_randomGenerator, (Token)color);

				// Both rooms use the same double-not rule, and each passes its own new array to
				// doors_shuffleDoors.
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, Token.not,(Token)color}), WorldColor.doors_shuffleDoors(_randomGenerator, new Token[]{(Token)color,(Token)color,(Token)color1,(Token)color1})  ));

				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, Token.not,(Token)color}), WorldColor.doors_shuffleDoors(_randomGenerator, new Token[]{(Token)color,(Token)color,(Token)color,Token.white})  ));
						return newSequence;},2,"no-description");
			myPool.addSequence( cycle_not);

			cycle_not = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				color = TokenHandle.getRandomColor (_randomGenerator);
				direction = TokenHandle.getRandomDirection (_randomGenerator);
				Token[] colors = new Token[]{(Token)color,(Token)color,(Token)color,(Token)color};
				// dir1 is drawn excluding direction, so the door at direction keeps color. For
				// example, with direction 0 and dir1 3 the doors are [c, c, c, x], where x is not
				// c.
				Token dir1 = TokenHandle.getRandomDirectionBut(_randomGenerator,direction.getDirection()).getDirection();
				colors[(int)dir1] = (Token)TokenHandle.getRandomColorBut(_randomGenerator, (Token)color);
				newSequence.addRoom(  new RoomDescription(new RoomRule(new List<Token>{Token.not,(Token)direction, Token.and, Token.not, (Token)color}), colors  )  );

				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_not);

			cycle_not = new SequenceFromFunc(()=>{
				Sequence newSequence = new Sequence();
				color = TokenHandle.getRandomColor (_randomGenerator);
				color1 = TokenHandle.getRandomColorBut (_randomGenerator, (Token)color);
				Token[] colors = new Token[]{(Token)color,(Token)color1,(Token)color1,(Token)color1};
				// colorsInv is passed to both the second and third room's delegates, so those two
				// rooms shuffle and return the same array instance.
				Token[] colorsInv = new Token[]{(Token)color,(Token)color,(Token)color,(Token)color1};

				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not,Token.not, (Token)color, Token.and, Token.not, (Token)color1}), WorldColor.doors_shuffleDoors(_randomGenerator, colors))  );

				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not, (Token)color1, Token.and, Token.not,Token.not, (Token)color}), WorldColor.doors_shuffleDoors(_randomGenerator, colorsInv))  );

				// The third room's rule puts three Token.not entries before color.
				newSequence.addRoom(  new RoomFromFuncs(new RoomRule(new List<Token>{Token.not,Token.not,Token.not, (Token)color}), WorldColor.doors_shuffleDoors(_randomGenerator, colorsInv))  );

				return newSequence;},1,"no-description");
			myPool.addSequence( cycle_not);

			return myPool;
		}		
	}



}
