/*
 * Contract for a sprite's mesh: it exposes texture, material, vertex and UV arrays with an
 * optional second UV set, plus calls to initialize, refresh vertices, UVs and colors, and hide or
 * show.
 */
using UnityEngine;

public interface ISpriteMesh {
  SpriteRoot sprite { get; set; }

  // texture/material operations
  Texture texture { get; }
  Material material { get; }

  // vertices
  Vector3[] vertices { get; }
  Vector2[] uvs { get; }
  Vector2[] uvs2 { get; }
  bool UseUV2 { get; set; }

  void Init();
  void UpdateVerts();
  void UpdateUVs();
  void UpdateColors(Color color);
  void Hide(bool tf);
  bool IsHidden();
}
