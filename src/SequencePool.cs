using System.Collections.Generic;

public class SequencePool {

    List<ISequenceGenerator> ml_sequences;							//list of sequences in this pool (the pool is for each level)
    Randomizer m_randomizer;										//the randomizer used for randomizing

    /// <summary>
    /// Initializes a new instance of the <see cref="SequencePool"/> class.
    /// </summary>
    public SequencePool(Randomizer _randomizer) {
        ml_sequences = new List<ISequenceGenerator>();
        m_randomizer = _randomizer;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SequencePool"/> class.
    /// Initialisation with a already existing list
    /// </summary>
    /// <param name="_l_sequences">The list of sequences of this pool.</param>
    public SequencePool(List<ISequenceGenerator> _l_sequences, Randomizer _randomizer) {
        ml_sequences = _l_sequences;
        m_randomizer = _randomizer;
    }

    /// <summary>
    /// Adds the sequence to the pool.
    /// </summary>
    /// <param name="_sequence">The sequence to add.</param>
    public void addSequence(ISequenceGenerator _sequence) {
        ml_sequences.Add(_sequence);
    }

    /// <summary>
    /// Draws the sequence from the pool using a specified rule (for now it's only a max level)
    /// </summary>
    /// <param name="_i_maxSize">the maximum size for the pool to pass</param>
    public Sequence drawSequence(int _i_maxSize = 999999999) {
        List<ISequenceGenerator> l_sequence_filter = new List<ISequenceGenerator>();                    //list to put the drawing pool in
        Sequence drawnSequence = null;
        for (int i = 1; i < ml_sequences.Count; i++) {
            if (ml_sequences[i].getLength() <= _i_maxSize) {                            //the pool is filtered according to the rules
                l_sequence_filter.Add(ml_sequences[i]);                                 //additionnal rules can be made in the if (to include in filter or not)
            }
        }

        if (l_sequence_filter.Count > 0) {
            ISequenceGenerator sequenceGenerator = l_sequence_filter[m_randomizer.range(0, l_sequence_filter.Count)];		    //choice between the filtered sequences
            drawnSequence = sequenceGenerator.getSequence();
        }
        return (drawnSequence);
    }

    /// <summary>
    /// Returns the first sequence of the pool. (level 0 and pool index 0)
    /// </summary>
    /// <returns></returns>
    public Sequence first() {
        return ml_sequences[0].getSequence();
    }

}
