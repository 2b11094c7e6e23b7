/*
 * Pairs a string key with the Sprite cached under it.
 */
using UnityEngine;

public class SpriteCache {
    public string key;
    public Sprite value;
}
