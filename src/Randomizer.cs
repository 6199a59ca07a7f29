using System;
using System.Collections.Generic;

using UnityEngine;

public class Randomizer {
    private int seed;								//seed of the randomizer
    private int count;								//number of randomization (used to save)

    private System.Random random;

    /// <summary>
    /// Initializes a new instance of the <see cref="Randomizer"/> class.
    /// </summary>
    /// <param name="randomSeed">The random seed.</param>
    public Randomizer(int randomSeed = 222) {
        this.setSeed(randomSeed);
    }

    /// <summary>
    /// Returns a random interger in the range specify
    /// </summary>
    /// <returns>The random.</returns>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Max.</param>
    public int range(int min, int max) {
        count++;
        return random.Next(min, max);
    }

    /// <summary>
    /// Accecpts a List as input and returns a new List with its items shuffled
    /// </summary>
    /// <param name="inputList">Input list</param>
    /// <returns>Shuffled list</returns>
    public List<E> shuffleList<E>(List<E> inputList) {
        List<E> randomList = new List<E>();

        int randomIndex = 0;
        while (inputList.Count > 0) {
            randomIndex = range(0, inputList.Count); //Choose a random object in the list
            randomList.Add(inputList[randomIndex]); //add it to the new, random list
            inputList.RemoveAt(randomIndex); //remove to avoid duplicates
        }

        return randomList; //return the new random list
    }

    /// <summary>
    /// Shuffles the array.
    /// Used to shuffle a deck or permutate the 4 separator door
    /// </summary>
    /// <param name="array">array to shuffle</param>
    /// <typeparam name="T">type of the array</typeparam>
    public void shuffleArray<T>(T[] array) {
        int i = array.Length;
        while (i > 1) {
            int j = range(0, i--);
            T t = array[i];
            array[i] = array[j];
            array[j] = t;
        }
    }

    /// <summary>
    /// Gets the count.
    /// </summary>
    /// <returns>The count.</returns>
    public int getCount() {
        return this.count;
    }

    /// <summary>
    /// Gets the random seed.
    /// </summary>
    /// <returns>The seed.</returns>
    public int getSeed() {
        return this.seed;
    }

    /// <summary>
    /// Sets the count of the randomizer by replaying it from its seed.
    /// </summary>
    /// <param name="_count">Count.</param>
    public void setCount(int _count) {
        this.setSeed(this.seed);
        count = 0;
        while (count < _count) {
            this.range(0, 1);
        }
    }

    /// <summary>
    /// Sets the seed of the randomizer.
    /// </summary>
    /// <param name="randomSeed">Seed.</param>
    public void setSeed(int randomSeed) {
        seed = randomSeed;
        random = new System.Random(seed);
    }
}
