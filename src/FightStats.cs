/*
 * Counters for one fighter's attacks, hits, parries and dodges; totalHits sums the three hit
 * counters.
 */
using UnityEngine;

public class FightStats {
    public int lightAttacks = 0;
    public int lightHits = 0;
    public int heavyAttacks = 0;
    public int heavyHits = 0;
    public int thornaxAttacks = 0;
    public int thornaxHits = 0;
    public int parries = 0;
    public int dodges = 0;

    public int totalHits {
        get { return lightHits + heavyHits + thornaxHits; }
    }
}
