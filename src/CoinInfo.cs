using System;
using UnityEngine;

/// <summary>
/// A coin prize of the chest roulette and its weight.
/// </summary>
[Serializable]
public class CoinInfo
{
    public int reward;
    public int probability;
    public GameObject prefab;
}
