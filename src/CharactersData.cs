using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset with one entry per fighter, indexed by skin number - 1.
/// </summary>
public class CharactersData : ScriptableObject
{
    public List<CharacterData> allCharacters;
}
