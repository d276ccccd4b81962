/*
 * Looks up Inspector-assigned sprites for hex code strings, and holds the transition and
 * hidden-placeholder sprites HackingGameUI uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HexSpriteMap : MonoBehaviour
{
    [Header("Hex Art Assignment Pool")]
    [SerializeField] private List<SpriteMapping> spriteRegistry = new List<SpriteMapping>();

    [Header("Round Change Animation Graphic")]
    public Sprite transitionSprite;

    [Header("Hidden Token Placeholder")]
    public Sprite hiddenPlaceholderSprite;


    /// <summary>
    /// The first matching entry wins, and "hidden" maps to the placeholder. An unknown code logs an
    /// error and returns null, which TargetNodeUI ignores.
    /// </summary>
    public Sprite GetSpriteForCode(string code)
    {
        if (code == "hidden") return hiddenPlaceholderSprite;

        foreach (var mapping in spriteRegistry)
        {
            if (mapping.hexCode == code) return mapping.visualSprite;
        }

        Debug.LogError("No Inspector sprite assigned for hex code string: " + code);
        return null;
    }

    [Serializable]
    public class SpriteMapping
    {
        public string hexCode;
        public Sprite visualSprite;
    }
}
