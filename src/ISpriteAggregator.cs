/*
 * Aggregate takes two string-mapping delegates and an asset loader; the object then exposes its
 * source textures, sprite frames, a packed material with an error string, and a UV setter.
 */
using UnityEngine;

public interface ISpriteAggregator {
  void Aggregate(GUIDFromPathDelegate guid2Path, LoadAssetDelegate load, GUIDFromPathDelegate path2Guid);
  Texture2D[] SourceTextures { get; }
  CSpriteFrame[] SpriteFrames { get; }

  Material GetPackedMaterial(out string errString);

  CSpriteFrame DefaultFrame { get; }
  void SetUVs(Rect uvs);

  GameObject gameObject { get; }
  bool DoNotTrimImages { get; }
}
