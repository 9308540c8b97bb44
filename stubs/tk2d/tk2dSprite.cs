// Stand-in for 2D Toolkit's tk2dSprite and tk2dSpriteCollectionData (no drawing: the sprite keeps its name and colour).
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
}

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;

    [field: SerializeField]
    public string CurrentSpriteName { get; private set; }

    public bool SetSprite(string spriteName)
    {
        CurrentSpriteName = spriteName;
        return true;
    }
}
