// Stands in for 2D Toolkit (tk2d): sprites, text meshes, sprite collections, camera and anchors; they keep what is set on them and draw nothing.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public List<tk2dSpriteDefinition> spriteDefinitions = new List<tk2dSpriteDefinition>();

    // every name is a sprite here (there is no art): an unknown name gets the next id
    public int GetSpriteIdByName(string name)
    {
        int id = spriteDefinitions.FindIndex(d => d.name == name);
        if (id >= 0) return id;
        spriteDefinitions.Add(new tk2dSpriteDefinition { name = name });
        return spriteDefinitions.Count - 1;
    }
}

public class tk2dSpriteCollectionSize
{
    public static tk2dSpriteCollectionSize ForTk2dCamera() => new tk2dSpriteCollectionSize();
}

public class tk2dBaseSprite : MonoBehaviour
{
    static tk2dSpriteCollectionData shared;
    public tk2dSpriteCollectionData Collection;
    public int spriteId;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;

    public tk2dSpriteDefinition CurrentSprite => Collection ? Collection.spriteDefinitions[spriteId] : null;

    public void SetSprite(string name)
    {
        if (!Collection)
        {
            // sprites without a collection share one, kept out of the scene like an asset
            if (!shared) shared = new GameObject("tk2dSpriteCollectionData") { isAsset = true }.AddComponent<tk2dSpriteCollectionData>();
            Collection = shared;
        }
        spriteId = Collection.GetSpriteIdByName(name);
    }

    public Bounds GetBounds() => new Bounds(Vector3.zero, scale);
}

public class tk2dSprite : tk2dBaseSprite
{
    public static GameObject CreateFromTexture(Texture2D texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor)
    {
        tk2dSprite sprite = new GameObject("SpriteFromTexture").AddComponent<tk2dSprite>();
        sprite.Collection = new GameObject("SpriteFromTexture collection").AddComponent<tk2dSpriteCollectionData>();
        sprite.SetSprite(texture.name);
        return sprite.gameObject;
    }
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
}

public class tk2dTiledSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Vector2 clipTopRight = Vector2.one;
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public Color color2 = Color.white;
    public Vector3 scale = Vector3.one;

    public void Commit() { }
}

public class tk2dCamera : MonoBehaviour
{
    public Vector2 resolution;
    public Vector4 viewportRegion;
    public int nativeResolutionHeight { get => (int)resolution.y; set => resolution.y = value; }
}

public class tk2dCameraAnchor : MonoBehaviour
{
    public Vector2 AnchorOffsetPixels;
    public Camera AnchorCamera;
}
