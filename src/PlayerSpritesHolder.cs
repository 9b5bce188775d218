/*
 * Holds the serialized sprite sheet variants, each a list of sprites, and exposes the last holder
 * to wake through a static property.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpriteSheetVariant
{
    public List<Sprite> Sprites;
}

public class PlayerSpritesHolder : MonoBehaviour
{
    private static PlayerSpritesHolder instance;
    public static PlayerSpritesHolder Instance => instance;
    
    private SavingScript savingScript;
    
    public SpriteSheetVariant[] SheetVariants;

    /// <summary>
    /// The skin index is read from SavingScript, so this works only after Start has cached
    /// savingScript and while that index lies within SheetVariants.
    /// </summary>
    public SpriteSheetVariant _currentSheet => SheetVariants[savingScript.currentPlayerSkin];

    private void Awake()
    {
        instance = this;
    }

    
    void Start()
    {
        savingScript = SavingScript.instance;
    }
}
