using System;

/// <summary>
/// A sequence written as a rule: the Token names of each room, a comma between rooms ("not up, red or nothing").
/// </summary>
public partial class SequenceFromExpRule {
    private Sequence m_sequence;                                    //the rooms of the rule

    private static Sequence parseRule(string _expRule) {
        Sequence sequence = new Sequence();
        foreach (string room in _expRule.Split(',')) {
            string[] names = room.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            sequence.addRoom(Array.ConvertAll(names, name => Enum.Parse<Token>(name)));
        }
        return sequence;
    }

    public Sequence getSequence() {
        return m_sequence;
    }

    public int getLength() {
        return m_sequence.getLength();
    }
}
