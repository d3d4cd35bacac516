/*
 * Keeps static per-player counts of shots, hits and kills. Every method picks its counter from
 * GameManager.currentPlayer, where 1 means player one and any other value means player two. The
 * hit and shot counts feed the hit ratio on the level stats screen.
 */
using UnityEngine;
using System;

[System.Serializable]
public class LevelStats : MonoBehaviour
{
    public static double playerOneShots = 0;
    public static double playerOneHits = 0;
    public static double playerOneKills = 0;
    public static double playerTwoShots = 0;
    public static double playerTwoHits = 0;
    public static double playerTwoKills = 0;

    /// <summary>
    /// Clears only the current player's counters, so the other player's totals survive a turn
    /// switch.
    /// </summary>
    public static void reset()
    {
        if (GameManager.currentPlayer == 1)
        {
            playerOneShots = 0;
            playerOneHits = 0;
            playerOneKills = 0;
        }
        else
        {
            playerTwoShots = 0;
            playerTwoHits = 0;
            playerTwoKills = 0;
        }
    }

    public static  double getShots()
    {
        if (GameManager.currentPlayer == 1)
            return playerOneShots;
        return playerTwoShots;
    }

    public static  double getHits()
    {
        if (GameManager.currentPlayer == 1)
            return playerOneHits;
        return playerTwoHits;
    }

    public static  double getKills()
    {
        if (GameManager.currentPlayer == 1)
            return playerOneKills;
        return playerTwoKills;
    }

    /// <summary>
    /// The counts are doubles, so the ratio division in LevelStatsGUI is done in floating point,
    /// not integer.
    /// </summary>
    public static  void registerShot()
    {
        if (GameManager.currentPlayer == 1)
            playerOneShots += 1;
        else
            playerTwoShots += 1;
    }

    public static  void registerHit()
    {
        if (GameManager.currentPlayer == 1)
            playerOneHits += 1;
        else
            playerTwoHits += 1;
    }

    public static  void registerKill()
    {
        if (GameManager.currentPlayer == 1)
            playerOneKills += 1;
        else
            playerTwoKills += 1;
    }

}
