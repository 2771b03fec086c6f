/*
 * Contract for an object stepped by a time value, with prev and next links.
 */
using UnityEngine;

public interface ISpriteAnimatable {
  bool StepAnim(float time);

  // for linked lists
  ISpriteAnimatable prev { get; set; }
  ISpriteAnimatable next { get; set; }
}
