/*
 * Turns token lists into room rules, checks them against door colors, renders them as colored text
 * and groups rooms into sequences. A Token array becomes TokenHandle objects inside a RoomRule,
 * which drops any lie token, records the positions of the logical, then and nothing tokens, and
 * uses them both to judge a door and to build the sentence. RoomDescription pairs one rule with
 * four door colors and per-word colors, and derives good doors, impossibility and room time from
 * them. Sequence holds room generators, RoomFromFuncs builds its room lazily from delegates, and
 * SequenceFromFunc builds a new sequence on each call. Every random helper draws through
 * Randomizer.range, so each draw adds to the randomizer's count.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Ordered list of room generators that is also its own ISequenceGenerator: getSequence returns
/// this same instance and getLength the number of entries, so a fixed sequence can sit in a pool
/// beside generated ones.
/// </summary>
public class Sequence : IEnumerable<IRoomGenerator>, ISequenceGenerator {
    private List<IRoomGenerator> ml_sequence = new List<IRoomGenerator>();
    public Sequence(IEnumerable<IRoomGenerator> _rooms) {
        // Each generator is added to a new list here, so adding to or removing from the source
        // collection later does not change this sequence.
        IEnumerator<IRoomGenerator> enumerator = _rooms.GetEnumerator();
        while (enumerator.MoveNext()) {
            ml_sequence.Add(enumerator.Current);
        }
    }

    public Sequence(params Token[] _roomTokens) {
        this.addRoom(_roomTokens);
    }

    /// <summary>
    /// A null room leaves the sequence empty instead of storing a null entry.
    /// </summary>
    public Sequence(IRoomGenerator _room) {
        if (_room != null) {
            this.ml_sequence.Add(_room);
        }
    }

    IEnumerator IEnumerable.GetEnumerator() {
        return ml_sequence.GetEnumerator();
    }

    public void addRoom(IRoomGenerator _room) {
        ml_sequence.Add(_room);
    }

    public void addRoom(params Token[] _roomTokens) {
        // An empty token array adds nothing, so calling the params constructor with no tokens
        // gives an empty sequence rather than a room whose rule has no tokens.
        if (_roomTokens.Length > 0) {
            ml_sequence.Add(new RoomDescription(_roomTokens));
        }
    }

    public Sequence getSequence() {
        return this;
    }

    /// <summary>
    /// Asks the stored generator for its room; for a RoomDescription that is the instance itself,
    /// and for a RoomFromFuncs it builds and caches the room on first use. An index outside
    /// 0..getLength()-1 throws from List.
    /// </summary>
    public RoomDescription getRoomAt(int _i_index) {
        return ml_sequence[_i_index].getRoom();
    }

    public RoomDescription getFuturRoomAt(int _i_index) {
        return ml_sequence[_i_index].getFuturRoom();
    }


    public int getLength() {
        return ml_sequence.Count;
    }

    public IEnumerator<IRoomGenerator> GetEnumerator() {
        return ml_sequence.GetEnumerator();
    }
}

/// <summary>
/// Pairs one RoomRule with the color of each of the four doors and with the color of each word of
/// the rule's sentence.
/// </summary>
public class RoomDescription : IRoomGenerator {
    private RoomRule m_rule = null;						            //the rule for the door of this room
    /// <summary>
    /// Door colors are indexed by direction value 0 to 3 and read only through getColorOf.
    /// </summary>
    private Token[] ma_doorsColor = { Token.white, Token.white, Token.white, Token.white };
    /// <summary>
    /// One color per token position of the rule: white shows the word plainly, transparent hides it
    /// in getSentence and any other color wraps it in a color tag.
    /// </summary>
    private Token[] ma_tokensColor = { Token.white, Token.white, Token.white, Token.white, Token.white, Token.white, Token.white };

    public RoomDescription(RoomRule _rule, Token[] _a_doorsColor = null, params Token[] _a_tokensColor) {
        m_rule = _rule;

        if (_a_doorsColor != null) {
            ma_doorsColor = _a_doorsColor;
        }

        // Because the last parameter is params, leaving it out passes an empty array rather than
        // null, hence the Length check; both fall back to defaultTokenColors. A supplied array is
        // kept by reference, not copied.
        if (_a_tokensColor != null && _a_tokensColor.Length > 0) {
            ma_tokensColor = _a_tokensColor;
        } else {
            this.defaultTokenColors();
        }
    }

    public RoomDescription(params Token[] _tokensRule) {
        m_rule = new RoomRule(_tokensRule);           //crée la liste des tokens pour la règle
        this.defaultTokenColors();
    }

    public RoomDescription(Token[] _a_tokensColor, params Token[] _tokensRule) {
        m_rule = new RoomRule(_tokensRule);           //crée la liste des tokens pour la règle
        if (_a_tokensColor != null) {
            ma_tokensColor = _a_tokensColor;
        } else {
            this.defaultTokenColors();
        }
    }

    /// <summary>
    /// Gives each color word its own color, so for a rule [not, red] slot 1 becomes red and "red"
    /// is drawn in red; slots of non-color tokens keep what they already held.
    /// </summary>
    public void defaultTokenColors() {
        for (int i = 0; i < m_rule.getTokencount(); i++) {
            if (m_rule.getToken(i).getTokenType() == TokenType.color) {
                ma_tokensColor[i] = m_rule.getToken(i);
            }
        }
    }

    public void initialize() {
    }

    public RoomDescription getRoom() {
        return this;

    }

    public RoomDescription getFuturRoom() {
        return this;
    }

    public Token getColorOf(Token _direction) {
        // Only values 0 to 3 index a door; any other direction value is treated as a white door.
        if ((int)_direction < 4)
            return ma_doorsColor[(int)_direction];
        return Token.white;
    }

    public bool isGood(Token _direction) {          //takes the direction and tells if it is good or not 
        Token color = this.getColorOf(_direction);          //get the color of the door for that direction
        return m_rule.isGood(_direction, color);                //look in the rule to see if the door is ok
    }

    /// <summary>
    /// Tries the four direction values 0 to 3 and stops at the first good door, so the result is
    /// true only when no door passes the rule.
    /// </summary>
    public bool isImpossible() {                         //says if the room is a configuration 
                                    //which is going to cause always a death of the player
        bool isImpossible = true;
        for (int dir = 0; dir < 4; dir++) {
            if (this.isGood((Token)dir)) {
                isImpossible = false;
                break;
            }
        }
        return isImpossible;                   //"true" it's a absolute death door
    }
    public bool isALie() {                    //By force not... then
        return m_rule.isALie();
    }

    public string getSentence() {
        return m_rule.getSentence(this.ma_tokensColor);
    }

    internal float getClosingSpeed() {
        return 0.1f;
    }

    public int getTokenCount() {
        return m_rule.getTokencount();
    }

    public bool isNothingRule() {
        return m_rule.isNothing();
    }

    /// <summary>
    /// True when at least one word slot is transparent, so some word is hidden in the sentence.
    /// </summary>
    public bool hasTransparentToken() {
        for (int i = 0; i < ma_tokensColor.Length; i++) {
            if (ma_tokensColor[i] == Token.transparent) return true;
        }
        return false;
    }

    /// <summary>
    /// Time is 1.4 plus each token's getTokenTime, plus extras for lie, repeated not and
    /// impossibility. For a possible room with rule [not, not, up]: 1.4 + 0.1 * 3 = 1.7, two nots
    /// add 0.05 * 1, giving 1.75.
    /// </summary>
    public float getRoomTime() {
        float time = 1.4f;
        float timeForNot = 0.05f;
        float timeForLie = 0.1f;
        float timeForImpossible = 0.1f;
        float timeForLastingDoors = 1.2f;

        int not = 0;
        for (int i = 0; i < m_rule.getTokencount(); i++) {		//for each token get the time
            TokenHandle tok = m_rule.getToken(i);
            time += tok.getTokenTime();

            if (tok == Token.not) {
                not++;	//for each not encountered
            }
        }


        if (this.isALie()) time += timeForLie;					//if liar time increase
        if (not > 1)
            time += timeForNot * (not - 1);				//nots time up (except the first one)
        if (this.isImpossible()) time += timeForImpossible;	//if impossible time increase

        // A rule made only of the nothing token ignores all the sums above and lasts exactly 1.2.
        if (m_rule.getTokencount() == 1 && m_rule.getToken(0) == Token.nothing) time = timeForLastingDoors;
        return time;
    }
}

/// <summary>
/// Holds the token list of one rule and evaluates it against a door direction and color. The
/// logical or then position, found at construction, decides how the list is split, both in
/// checkDirections and in getSentence.
/// </summary>
public class RoomRule {
    // |-----------------|------------------------------------1----------------------|
    // | if 1 logical    | 0..logical-1[
    // |                 |                 logical       1
    // |                 |                               logical+1..ListSize[  
    // |-----------------|--------------------------------------------------------2--|
    // | if no logical and 1 THEN | 0..Then-1[
    // |                 |                 Then           1
    // |                 |                               Then+1..ListSize[  
    // |-----------------|--------------------------------------------------------3--|
    // | else            | 0..ListSize[
    // |-----------------|--------------------------------------------------------4--|

    List<TokenHandle> ml_tokens;						//tokens for the rule
    /// <summary>
    /// A lie token is never stored; it only sets this flag, which makes checkDirections negate the
    /// whole rule.
    /// </summary>
    bool mb_liar = false;							//true if an equal not at the beginning of the sentence
    int mi_logicalIndex = -1;						//index for the logical token
    int mi_nothingIndex = -1;						//index for the nothing token
    int mi_thenIndex = -1;							//index for the then token



    /// <summary>
    /// Each index is stored relative to ml_tokens, so once a lie token has been dropped the
    /// positions after it move back by one. For [lie, up, or, red] the list is [up, or, red] and
    /// mi_logicalIndex is 1. If a token kind appears twice, the last one wins.
    /// </summary>
    public RoomRule(params Token[] _tokenList) {
        ml_tokens = new List<TokenHandle>();

        for (int i = 0; i < _tokenList.Length; i++) {
            TokenHandle token = new TokenHandle(_tokenList[i]);	//Create a token to check
            int index = i;

            if (mb_liar) {										//if there was a lie at the beginning of the sentence (ignore this origin token)
                index--;										//so all the tokens after are offset by one
            }

            if (token.getTokenType() == TokenType.logical) {	//if logical index set
                mi_logicalIndex = index;
            }

            if (token.getDirection() == Token.nothing) {		//if nothing index set
                mi_nothingIndex = index;
            }

            if (token.getDirection() == Token.then) {			//if then index set
                mi_thenIndex = index;
            }

            if (token.getDirection() == Token.lie) {			//if there was a lie, allow the not to give the boolean
                mb_liar = true;
            } else {											//else keep all the other token in the list
                ml_tokens.Add(token);
            }
        }
    }

    /// <summary>
    /// Same scan as the params constructor, for a List input.
    /// </summary>
    public RoomRule(List<Token> _tokenList) {
        ml_tokens = new List<TokenHandle>();

        for (int i = 0; i < _tokenList.Count; i++) {
            TokenHandle token = new TokenHandle(_tokenList[i]);	//Create a token to check
            int index = i;

            if (mb_liar) {										//if there was a lie at the beginning of the sentence (ignore this origin token)
                index--;										//so all the tokens after are offset by one
            }

            if (token.getTokenType() == TokenType.logical) {	//if logical index set
                mi_logicalIndex = index;
            }

            if (token.getDirection() == Token.nothing) {		//if nothing index set
                mi_nothingIndex = index;
            }

            if (token.getDirection() == Token.then) {			//if then index set
                mi_thenIndex = index;
            }

            if (token.getDirection() == Token.lie) {			//if there was a lie, allow the not to give the boolean
                mb_liar = true;
            } else {											//else keep all the other token in the list
                ml_tokens.Add(token);
            }
        }
    }

    /// <summary>
    /// Keeps the single token as it is, even a lie, and leaves the logical and then indices at -1,
    /// so the rule is always evaluated and rendered as a plain list.
    /// </summary>
    public RoomRule(Token _token) {
        ml_tokens = new List<TokenHandle>();
        TokenHandle token = new TokenHandle(_token);

        if (token.getDirection() == Token.nothing) {		//if nothing index set
            mi_nothingIndex = 0;
        }

        ml_tokens.Add(token);

    }

    public int getTokencount() {
        return ml_tokens.Count;
    }

    public bool isGood(Token _direction, Token _color) {
        return this.checkDirections(_direction, _color);
    }

    public bool isALie() {
        return mb_liar;
    }

    /// <summary>
    /// Builds Unity rich text. With a logical token the rule prints as left part, logical word,
    /// right part on separate lines; with a then token it prints the same way around then;
    /// otherwise each token gets its own line. The indices are only used when they are above 0.
    /// </summary>
    public string getSentence(Token[] _tokensColors = null) {
        string sentence = string.Empty;
        // Example: tokens [not, up, or, red] with colors [white, white, white, red] give "not
        // up\nor\n<color=#EF3333>red</color>", each word being its i18n text.
        if (mi_logicalIndex > 0) {					//If there's a logical token, the sentence is made up of 2 sentences connected by the logical token
            for (int a = 0; a < mi_logicalIndex; a++) {
                if (_tokensColors != null && _tokensColors[a] != Token.white && _tokensColors[a] != Token.transparent) {
                    sentence += "<color=" + colorFromToken(_tokensColors[a]) + ">" + ml_tokens[a].getText() + "</color> ";
                } else if (_tokensColors != null && _tokensColors[a] != Token.transparent) {
                    sentence += ml_tokens[a].getText() + " ";
                }
            }
            sentence = sentence.TrimEnd();

            // No line break follows the left part when its last word is hidden, so no blank line
            // appears before the logical word.
            if (_tokensColors != null && _tokensColors[mi_logicalIndex - 1] != Token.transparent) {
                sentence += "\n";
            }

            if (_tokensColors != null && _tokensColors[mi_logicalIndex] != Token.white && _tokensColors[mi_logicalIndex] != Token.transparent) {
                sentence += "<color=" + colorFromToken(_tokensColors[mi_logicalIndex]) + ">" + ml_tokens[mi_logicalIndex].getText() + "</color> \n";
            } else if (_tokensColors != null && _tokensColors[mi_logicalIndex] != Token.transparent) {
                sentence += ml_tokens[mi_logicalIndex].getText() + "\n";
            }

            for (int a = mi_logicalIndex + 1; a < ml_tokens.Count; a++) {
                if (_tokensColors != null && _tokensColors[a] != Token.white && _tokensColors[a] != Token.transparent) {
                    sentence += "<color=" + colorFromToken(_tokensColors[a]) + ">" + ml_tokens[a].getText() + "</color> ";
                } else if (_tokensColors != null && _tokensColors[a] != Token.transparent) {
                    sentence += ml_tokens[a].getText() + " ";
                }
            }
            sentence = sentence.TrimEnd();
        } else if (mi_thenIndex > 0) {				//If there's not a logical token but a then, the sentence is made up of 2 sentences connected by a then
            for (int a = 0; a < mi_thenIndex; a++) {
                if (_tokensColors != null && _tokensColors[a] != Token.white && _tokensColors[a] != Token.transparent) {
                    sentence += "<color=" + colorFromToken(_tokensColors[a]) + ">" + ml_tokens[a].getText() + "</color> ";
                } else if (_tokensColors != null && _tokensColors[a] != Token.transparent) {
                    sentence += ml_tokens[a].getText() + " ";
                }
            }
            sentence = sentence.TrimEnd();

            if (_tokensColors != null && _tokensColors[mi_thenIndex] != Token.transparent) {
                string colored_first_part = string.Empty;
                if (_tokensColors != null && _tokensColors[mi_thenIndex] != Token.white) {
                    colored_first_part += "<color=" + colorFromToken(_tokensColors[mi_thenIndex]) + ">" + ml_tokens[mi_thenIndex].getText() + "</color> ";
                } else {
                    colored_first_part += ml_tokens[mi_thenIndex].getText();
                }

                // If the word just before then is hidden, then starts right after the trimmed left
                // part, with no extra line break in front of it.
                if (_tokensColors[mi_thenIndex - 1] == Token.transparent) {
                    sentence += colored_first_part + "\n";
                } else {
                    sentence += "\n" + colored_first_part + "\n";
                }

            }

            for (int a = mi_thenIndex + 1; a < ml_tokens.Count; a++) {
                if (_tokensColors != null && _tokensColors[a] != Token.white && _tokensColors[a] != Token.transparent) {
                    sentence += "<color=" + colorFromToken(_tokensColors[a]) + ">" + ml_tokens[a].getText() + "</color> ";
                } else if (_tokensColors != null && _tokensColors[a] != Token.transparent) {
                    sentence += ml_tokens[a].getText() + " ";
                }
            }
            sentence = sentence.TrimEnd();
        } else if (ml_tokens.Count >= 1) {						//If there's not a logical token or a then --> the sentence is the list of tokens
            for (int a = 0; a < ml_tokens.Count; a++) {
                if (_tokensColors != null && _tokensColors[a] == Token.transparent) {
                    sentence += "\n";
                } else if (_tokensColors != null && _tokensColors[a] != Token.white) {
                    sentence += "<color=" + colorFromToken(_tokensColors[a]) + ">" + ml_tokens[a].getText() + "</color>\n";
                } else {
                    sentence += ml_tokens[a].getText() + "\n";
                }
            }
            // TrimEnd also removes trailing empty lines left by transparent tokens at the end.
            sentence = sentence.TrimEnd();
        }
        return sentence;
    }

    /// <summary>
    /// Renders tokens 0 to _index-1 with the same coloring rules as getSentence and keeps the
    /// trailing space, without trimming.
    /// </summary>
    public string createSentencePart(Token[] _tokensColors, int _index) {
        string sentence = string.Empty;
        for (int a = 0; a < _index; a++) {
            if (_tokensColors != null && _tokensColors[a] != Token.white && _tokensColors[a] != Token.transparent) {
                sentence += "<color=" + colorFromToken(_tokensColors[a]) + ">" + ml_tokens[a].getText() + "</color> ";
            } else if (_tokensColors != null && _tokensColors[a] != Token.transparent) {
                sentence += ml_tokens[a].getText() + " ";
            }
        }
        return sentence;
    }

    /// <summary>
    /// Maps the four colors to hex codes for the color tag; any other token gives "white", a color
    /// name that Unity rich text accepts.
    /// </summary>
    public string colorFromToken(Token color) {
        switch (color) {
            case Token.red: return "#EF3333";
            case Token.blue: return "#2a8bd6";
            case Token.yellow: return "#F4E51E";
            case Token.green: return "#00D83F";
            default: return "white";
        }
    }


    /// <summary>
    /// True only for a rule whose single token is nothing.
    /// </summary>
    public bool isNothing() {
        return (mi_nothingIndex == 0 && this.getTokencount() == 1);
    }

    public TokenHandle getToken(int index) {
        return ml_tokens[index];
    }


    /// <summary>
    /// Splits the list the same way getSentence does and hands each part to checkRulePart. When the
    /// rule is a lie, a not is put at the front of each part and the connective is swapped, so the
    /// whole expression is negated by De Morgan's law.
    /// </summary>
    private bool checkDirections(Token _direction, Token _color) {

        bool isGood = false;

        if (mi_logicalIndex > 0) {
            int len = ml_tokens.Count - 1 - mi_logicalIndex;
            // The left part holds tokens before the logical one and the right part the len tokens
            // after it, so the connective itself is never evaluated.
            List<TokenHandle> l_tokensL = ml_tokens.GetRange(0, mi_logicalIndex);
            List<TokenHandle> l_tokensR = ml_tokens.GetRange(mi_logicalIndex + 1, len);
            if (mb_liar) {
                l_tokensL.Insert(0, Token.not);
                l_tokensR.Insert(0, Token.not);
            }
            bool leftIsGood = this.checkRulePart(_direction, _color, l_tokensL);
            bool rightIsGood = this.checkRulePart(_direction, _color, l_tokensR);
            // Without lie: or is left || right and and is left && right. With lie, for [lie, up,
            // or, red] the parts become [not, up] and [not, red] and or becomes &&, so the up door
            // fails and a white left door passes.
            switch (ml_tokens[mi_logicalIndex].getDirection()) {
                case Token.or:
                    isGood = (mb_liar) ? ((leftIsGood) ? rightIsGood : false) : ((leftIsGood) ? true : rightIsGood);
                    break;
                case Token.and:
                    isGood = (mb_liar) ? ((leftIsGood) ? true : rightIsGood) : ((leftIsGood) ? rightIsGood : false);
                    break;
            }
        } else if (mi_thenIndex > 0) {
            List<TokenHandle> l_tokensT = ml_tokens.GetRange(0, mi_thenIndex);
            if (mb_liar) {
                l_tokensT.Insert(0, Token.not);
            }
            isGood = this.checkRulePart(_direction, _color, l_tokensT);
        } else {
            // The list is copied so that putting not in front does not change ml_tokens.
            List<TokenHandle> l_tokensT = new List<TokenHandle>(ml_tokens);
            if (mb_liar) {
                l_tokensT.Insert(0, Token.not);
            }
            isGood = this.checkRulePart(_direction, _color, l_tokensT);
        }
        return isGood;
    }

    /// <summary>
    /// Counts negation tokens, keeps their parity and tests the token right after them. Example:
    /// [not, left] on the left door gives false and on the right door true; a lie turns [not, up]
    /// into [not, not, up], which is even again.
    /// </summary>
    private bool checkRulePart(Token _direction, Token _color, List<TokenHandle> _l_ruleParts) {
        bool isGood = false;
        bool neg;
        int not = 0;
        TokenHandle directionToken = null;
        foreach (TokenHandle token_temp in _l_ruleParts) {      //for each token get the negation (the full negation)
            if (token_temp.getTokenType() == TokenType.negation) {
                not++;
            }
        }
        if (not % 2 == 0) {                                 //check the negation (even, odd)
            neg = false;                                    //the result
        } else {
            neg = true;                                     //the result
        }

        // Assumes every negation sits at the front, so the token at position not is the one that
        // is tested.
        directionToken = _l_ruleParts[not];                 //type of the token after all the negation  

        // A transparent door color fails at once, before any negation is applied.
        if (_color != Token.transparent) {
            switch (directionToken.getTokenType()) {
                // Color tokens compare the door color and direction tokens the direction; tokens
                // of any other type leave isGood false.
                case TokenType.color:
                    isGood = directionToken.check(_color);
                    break;
                case TokenType.direction:
                    isGood = directionToken.check(_direction);
                    break;
            }
        } else {
            return false;
        }

        // Odd negation flips the result when the direction is not nothing, or when the tested
        // token is itself nothing.
        if (neg && _direction != Token.nothing) {           //if negation
            isGood = !isGood;                               //return the opposite
        } else if (neg && _l_ruleParts[not] == Token.nothing) {         //if negation and nothing
            isGood = !isGood;                               //return the opposite
        }

        return isGood;
    }
}

/// <summary>
/// Wraps one Token with the i18n key suffix and the TokenType used when rules are parsed and
/// checked; it converts implicitly to and from Token and to int.
/// </summary>
public class TokenHandle {
    //left, right, up, down, color ou logic
    string text;
    Token direction;
    TokenType type;

    public TokenHandle(Token tokenDirection) {
        direction = tokenDirection;
        // Tokens not listed here, such as lie, white or transparent, keep a null text and the
        // default TokenType.
        switch (tokenDirection) {
            case Token.left: text = "left"; type = TokenType.direction;
                break;
            case Token.right: text = "right"; type = TokenType.direction;
                break;
            case Token.up: text = "up"; type = TokenType.direction;
                break;
            case Token.down: text = "down"; type = TokenType.direction;
                break;
            case Token.red: text = "red"; type = TokenType.color;
                break;
            case Token.yellow: text = "yellow"; type = TokenType.color;
                break;
            case Token.green: text = "green"; type = TokenType.color;
                break;
            case Token.blue: text = "blue"; type = TokenType.color;
                break;
            case Token.nothing: text = "nothing"; type = TokenType.direction;
                break;
            case Token.or: text = "or"; type = TokenType.logical;
                break;
            case Token.and: text = "and"; type = TokenType.logical;
                break;
            case Token.not: text = "not"; type = TokenType.negation;
                break;
            case Token.then: text = "then"; type = TokenType.then;
                break;
        }
    }

    /// <summary>
    /// Draws value 0 to 3 and returns it as a direction token through the implicit conversion.
    /// </summary>
    public static TokenHandle getRandomDirection(Randomizer _randomizer) {
        int chosenPosition = _randomizer.range(0, 4);
        return (Token)chosenPosition;
    }

    /// <summary>
    /// If the draw hits the excluded value, an offset of 1 to 3 is added modulo 4, so the result is
    /// spread evenly over the other three: excluded 2, drawn 2, offset 3 gives 5 % 4 = 1. This
    /// takes one or two range calls, and each one raises the randomizer's count.
    /// </summary>
    public static TokenHandle getRandomDirectionBut(Randomizer _randomizer, Token _token) {
        int chosenPosition = _randomizer.range(0, 4);
        if (chosenPosition == (int)_token) {
            chosenPosition = (chosenPosition + _randomizer.range(1, 4)) % 4;
        }

        return (Token)chosenPosition;
    }

    /// <summary>
    /// Draws any value from 0 to 8.
    /// </summary>
    public static TokenHandle getRandomDirectionOrColor(Randomizer _randomizer) {
        int chosenPosition = _randomizer.range(0, 9);
        return (Token)chosenPosition;
    }

    /// <summary>
    /// Same exclusion method as getRandomDirectionBut, over nine values, modulo 9.
    /// </summary>
    public static TokenHandle getRandomDirectionOrColorBut(Randomizer _randomizer, Token _token) {
        int chosenPosition = _randomizer.range(0, 9);
        if (chosenPosition == (int)_token) {
            chosenPosition = (chosenPosition + _randomizer.range(1, 9)) % 9;
        }

        return (Token)chosenPosition;
    }

    /// <summary>
    /// Draws value 5 to 8.
    /// </summary>
    public static TokenHandle getRandomColor(Randomizer _randomizer) {
        int chosenPosition = _randomizer.range(5, 9);
        return (Token)chosenPosition;
    }

    //return a color but not the specified on
    public static TokenHandle getRandomColorBut(Randomizer _randomizer, Token _color) {
        // Removing a token that is not one of the four colors changes nothing, so all four can
        // then be drawn.
        List<Token> l_colors = new List<Token>() { Token.blue, Token.red, Token.green, Token.yellow };			//default list of possible color
        l_colors.Remove(_color);						//remove the token excluded from the list

        int chosenPosition = _randomizer.range(0, l_colors.Count);  //Random 
        Token chosenToken = l_colors.ElementAt(chosenPosition);			//Choose the Random colo

        return chosenToken;
    }

    //return a random color in a given list of color (but the one specified in the list)
    public static TokenHandle getRandomColorButColors(Randomizer _randomizer, List<Token> _colors) {

        Token chosenToken;
        // With at most three exclusions at least one of the four colors remains, so the draw
        // always has a choice; four or more entries give white, even when they repeat.
        if (_colors.Count <= 3) {
            List<Token> l_colors = new List<Token>() { Token.blue, Token.red, Token.green, Token.yellow };			//default list of possible color
            List<Token> l_remainingColors = l_colors.Except(_colors).ToList();

            int chosenPosition = _randomizer.range(0, l_remainingColors.Count);  //Random 
            chosenToken = l_remainingColors.ElementAt(chosenPosition);          //Choose the Random colo
        } else {
            chosenToken = Token.white;
        }

        return chosenToken;
    }

    public static TokenHandle getRandomLogic(Randomizer _randomizer) {
        // Draws value 11 or 12.
        int chosenPosition = _randomizer.range(11, 13);
        return (Token)chosenPosition;
    }

    /// <summary>
    /// Maps 0 to 2, 1 to 3, 2 to 0 and 3 to 1; values above 3 wrap into 0 to 3.
    /// </summary>
    public static Token inverse(Token direction) {
        return (Token)(((int)direction + 2) % 4);
    }

    public TokenType getTokenType() {
        return type;
    }

    /// <summary>
    /// The text is localized through i18n with the key "direction." followed by the token's name.
    /// </summary>
    public string getText() {
        return i18n.t("direction." + text);
    }

    /// <summary>
    /// Only direction and color tokens can match; logical, negation and then tokens always return
    /// false.
    /// </summary>
    public bool check(Token tokenDirection) {
        if ((type == TokenType.direction || type == TokenType.color) && tokenDirection == direction) {
            return true;
        }
        return false;
    }

    public Token getDirection() {
        return direction;
    }

    public float getTokenTime() {
        // and takes 0.2 and each other listed token 0.1; tokens not listed add 0.
        float time = 0;
        switch (direction) {
            case Token.up:
            case Token.right:
            case Token.down:
            case Token.left:
            case Token.nothing:
            case Token.red:
            case Token.blue:
            case Token.yellow:
            case Token.green:
            case Token.or:
                time = 0.1f;
                break;
            case Token.and:
                time = 0.2f;
                break;
            case Token.not:
            case Token.then:
                time = 0.1f;
                break;
        }
        return time;
    }

    // Implicit constructor convertion
    public static implicit operator TokenHandle(Token _token) {
        // Each conversion from Token builds a new handle, which lets Token values be passed
        // wherever a TokenHandle is expected.
        return new TokenHandle(_token);
    }

    // Implicit Convertion functions 
    public static implicit operator Token(TokenHandle _tokenHandle) {
        return _tokenHandle.direction;
    }

    public static implicit operator int(TokenHandle _tokenHandle) {
        return (int)_tokenHandle.direction;
    }

}

/// <summary>
/// Room generator that builds its RoomDescription from a rule delegate and a door delegate the
/// first time a room is asked for, then hands back that same instance every time.
/// </summary>
public class RoomFromFuncs : IRoomGenerator {


    public delegate RoomRule RoomRuleFunc();
    public delegate Token[] RoomDoorFunc();

    // Delegate variables
    RoomRuleFunc m_delegate_rules;
    RoomDoorFunc m_delegate_doors;

    RoomDescription _generatedRoom;

    /// <summary>
    /// Every constructor replaces this array with its parameter, even null; a null array makes the
    /// built room fall back to its own default colors.
    /// </summary>
    Token[] m_tokensColor = { Token.white, Token.white, Token.white, Token.white, Token.white, Token.white, Token.white, Token.white };

    public RoomFromFuncs(RoomRuleFunc _delegate_rules, RoomDoorFunc _delegate_doors, Token[] _tokensColor = null) {
        m_delegate_rules = _delegate_rules;
        m_delegate_doors = _delegate_doors;
        m_tokensColor = _tokensColor;
    }

    public RoomFromFuncs(RoomRuleFunc _delegate_rules, Token[] _doors, Token[] _tokensColor = null) {
        m_delegate_rules = _delegate_rules;
        // Wraps the fixed door array so it is returned unchanged on every call.
        m_delegate_doors = () => {
            return _doors;
        };
        m_tokensColor = _tokensColor;
    }

    public RoomFromFuncs(RoomRule _roomRules, RoomDoorFunc _delegate_doors, params Token[] _tokensColor)
    {
        m_delegate_rules = () => {
            return _roomRules;
        };

        m_delegate_doors = _delegate_doors;
        m_tokensColor = _tokensColor;
    }

    public RoomDescription getRoom() {
        // getRoom and getFuturRoom both build and cache the room, so whichever is called first
        // fixes the result.
        if (_generatedRoom == null) {
            return this.getFuturRoom();
        }
        return _generatedRoom;
    }

    public RoomDescription getFuturRoom() {
        if (_generatedRoom == null)
            _generatedRoom = new RoomDescription(m_delegate_rules(), m_delegate_doors(), m_tokensColor);
        return _generatedRoom;
    }
}

public partial class SequenceFromExpRule : ISequenceGenerator 
{
    /// <summary>
    /// Stores the sequence that parseRule builds from the expression string.
    /// </summary>
    public SequenceFromExpRule(string expRule) { m_sequence = parseRule(expRule); }
}

/// <summary>
/// Sequence generator that calls its delegate on every getSequence, so each draw can build a new
/// Sequence.
/// </summary>
public class SequenceFromFunc : ISequenceGenerator {
	public delegate Sequence SequenceFunc();

	// Delegate variables
    SequenceFunc m_delegate;
    int mi_sequenceLength;

	public SequenceFromFunc(SequenceFunc _delegate, int _i_sequenceLength, string _str_description = "no-description") {
        m_delegate = _delegate;
        mi_sequenceLength = _i_sequenceLength;
	}

	/// <summary>
	/// Returns the length given at construction, not that of a built sequence;
	/// SequencePool.drawSequence filters on this value.
	/// </summary>
	public int getLength() {
		return this.mi_sequenceLength;
	}

	public Sequence getSequence() {
		return m_delegate();
	}
}
