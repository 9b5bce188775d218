using UnityEngine;

/// <summary>
/// A tile of the top-down example map; tileSprite names its piece (e.g. "CW" for a clockwise door).
/// </summary>
public class Tile2D : MonoBehaviour
{
    public string tileSprite;
}
