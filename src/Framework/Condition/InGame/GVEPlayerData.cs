/*
 * Value type grouping one player's health, score, damage, joined flag and connection speed; the
 * constructor sets all five fields in one call.
 */
using UnityEngine;

/// <summary>
/// Player data in Gve.
/// </summary>
public struct GVEPlayerData
{
    public int Health;

    public int Score;

    public int Damage;

    public bool Joined;

    public int ConnectionSpeed;

    public GVEPlayerData(int health, int score, int damage, bool joined, int speed)
    {
        Health = health;
        Score = score;
        Damage = damage;
        Joined = joined;
        ConnectionSpeed = speed;
    }
}
