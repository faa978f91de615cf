/*
 * Hands out random integers from min to max, inclusive, allowing each value at most maxOccurence
 * times until reset. The pool size is (|max - min| + 1) * maxOccurence; for example, 1 to 4 with 2
 * occurrences gives 8 draws. getRandom and blockNumber both record the value in asked and use up
 * one draw. A static helper turns a float into an integer that keeps a fixed number of decimal
 * digits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CircleRandom {
    private int min;
    private int max;
    private int _nrLeft;
    private int maxOccurence;
    /// <summary>
    /// Stays at this sentinel until the first getRandom; blockNumber does not change it.
    /// </summary>
    private int _lastNumber = -999999;
    /// <summary>
    /// Every drawn or blocked value is appended here. checkIfRandom counts occurrences in this
    /// list, so duplicates are expected.
    /// </summary>
    public List<int> asked = new List<int>();
    public CircleRandom(int _min, int _max, int maxOccurence) {
        if (_min == _max) {
            throw new Exception("Min and max cannot be equal");
        }
        min = _min;
        max = _max;
        this.maxOccurence = maxOccurence;
        _nrLeft = Mathf.Abs(max - min) + 1;
        // For example, min 3 and max 7 with maxOccurence 1 gives 5 draws.
        _nrLeft *= maxOccurence;
    }

    public int minimum {
        get {
            return min;
        }
    }

    public int maximum {
        get {
            return max;
        }
    }

    public int nrLeft {
        get {
            return _nrLeft;
        }
    }

    public int lastNumber {
        get {
            return _lastNumber;
        }
    }

    public void blockNumber(int nr) {
        if (nr < min || nr > max) {
            throw new Exception("Wrong number given, smaller than min or bigger than max!");
        }
        // The blocked value counts toward its occurrence limit exactly like a drawn value.
        asked.Add(nr);
        _nrLeft -= 1;
    }

    public int getRandom() {
        if (_nrLeft > 0) {
            int randomNr = this.randomNr(min, max);
            // Draws again until the value is below its occurrence limit.
            randomNr = checkIfRandom(randomNr, asked);
            asked.Add(randomNr);
            _lastNumber = randomNr;
            _nrLeft -= 1;
            return randomNr;
        }
        // Once every draw is used up, each call throws until reset.
        throw new Exception("You have generated all numbers between min and max, call reset if you want to begin again.(" + min.ToString() + "," + max.ToString() + ")");
    }

    public void reset() {
        asked = new List<int>();
        _nrLeft = Mathf.Abs(max - min) + 1;
        _nrLeft *= maxOccurence;
    }

    public int getNumberCount(int toCheck, List<int> array) {
        int nrOfOccurent = 0;
        foreach (int i in array) {
            if (i == toCheck) {
                nrOfOccurent++;
            }
        }
        return nrOfOccurent;
    }

    /// <summary>
    /// Uses rejection sampling: it keeps drawing until getNumberCount shows fewer than maxOccurence
    /// copies of the value. An empty list accepts the first draw.
    /// </summary>
    private int checkIfRandom(int toCheck, List<int> array) {
        if (array.Count == 0) {
            return toCheck;
        }
        while (getNumberCount(toCheck, array) >= maxOccurence) {
            toCheck = this.randomNr(min, max);
        }
        return toCheck;
    }

    protected int randomNr(int Lowerbound, int Upperbound) {
        float range;
        float diff = Upperbound - Lowerbound;
        // Random.value lies in [0, 1], so this gives a float from Lowerbound to Upperbound.
        // Rounding it then picks the integer.
        range = diff * UnityEngine.Random.value + Lowerbound;
        range = Mathf.Round(range);
        return (int)range;
    }

    public static int normalizeFloat(float initialValue, int decimals) {
        // The value is written with '.' whatever the current culture; with no fraction part it
        // is treated as one zero digit.
        string[] numbers = initialValue.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.');
        int nrOfDecimals;
        try {
            nrOfDecimals = numbers[1].Length;
        }
        catch {
            nrOfDecimals = 1;
            numbers = new string[] { numbers[0], "0" };
        }
        // For example, 3.14159 with decimals 2 truncates to "14" and returns 314; 2.5 with
        // decimals 3 pads to "500" and returns 2500; 7 with decimals 2 becomes "7" and "00" and
        // returns 700.
        if (nrOfDecimals == decimals) {
            return int.Parse(numbers[0] + numbers[1]);
        }
        else if (nrOfDecimals < decimals) {
            for (; nrOfDecimals < decimals; nrOfDecimals++) {
                numbers[1] += "0";
            }
        }
        else {
            nrOfDecimals = decimals;
            numbers[1] = numbers[1].Substring(0, nrOfDecimals);
        }

        return int.Parse(numbers[0] + numbers[1]);
    }
}
