/*
 * Pairs a roulette result type with an integer rate.
 */
using UnityEngine;

public class RouletteRate {

    public RouletteResultType type;
    public int rate;

    public RouletteRate(RouletteResultType type, int rate)
    {
        this.type = type;
        this.rate = rate;
    }
}
