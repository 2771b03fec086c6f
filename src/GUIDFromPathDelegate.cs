/*
 * Delegate type mapping one string to another; ISpriteAggregator.Aggregate takes two of them.
 */
using UnityEngine;

public delegate string GUIDFromPathDelegate(string guid);
