/*
 * Contract exposing an object's GameObject, animation states, anchor, color, and whether it
 * supports arbitrary animations.
 */
using UnityEngine;

public interface ISpritePackable
{
  GameObject gameObject { get; }

  TextureAnim[] States {get; set;}
  SpriteRoot.ANCHOR_METHOD Anchor { get; }
  Color Color { get; set; }

  bool SupportsArbitraryAnimations { get; }
}
