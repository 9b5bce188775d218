/*
 * Each LateUpdate, swaps the sprite on this object's SpriteRenderer for the sprite with the same
 * name in the sheet variant chosen by CurrentSheetIndex, taking the sheets from
 * PlayerSpritesHolder. The swap repeats whenever CurrentSprite changes.
 */
using System.Linq;
using UnityEngine;

public class PlayerSpriteAnimationHelper : MonoBehaviour
{
    public static PlayerSpriteAnimationHelper Instance => instance;
    private static PlayerSpriteAnimationHelper instance;

    public int CurrentSheetIndex;
    public Sprite CurrentSprite;
    
    private int _lastSpriteId;
    private SpriteRenderer _spriteRenderer;
    private SpriteRenderer CachedSpriteRenderer =>
        _spriteRenderer == null ? _spriteRenderer = GetComponent<SpriteRenderer>() : _spriteRenderer;

    private PlayerSpritesHolder playerSpritesHolder;

    private void Awake()
    {
        instance = this;
    }
    
    void Start()
    {
        playerSpritesHolder = PlayerSpritesHolder.Instance;
    }
    

    public void LateUpdate()
    {
        // An empty renderer is seeded with CurrentSprite. CurrentSprite must be set, because its
        // name and id are read below.
        if (CachedSpriteRenderer.sprite == null)
        {
            CachedSpriteRenderer.sprite = CurrentSprite;
        }

        // _lastSpriteId holds the id of the replacement sprite, not the id of CurrentSprite. So
        // this early return fires only when CurrentSprite is that same replacement. Otherwise the
        // name lookup runs again.
        if (_lastSpriteId == CurrentSprite.GetInstanceID())
        {
            return;
        }

        // CurrentSheetIndex must lie within SheetVariants. First throws if the chosen sheet has no
        // sprite with CurrentSprite's name.
        var sprite = playerSpritesHolder.SheetVariants[CurrentSheetIndex].Sprites.First(s=>s.name == CurrentSprite.name);

        CachedSpriteRenderer.sprite = sprite;
        _lastSpriteId = sprite.GetInstanceID();
    }
}
