/*
 * Swaps a sprite renderer's image for a random sprite from an array each time an animation event
 * calls ACEvent_GenerateRandomImage, then tells listeners which sprite it chose. Awake finds or
 * adds the SpriteRenderer, sets an initial random sprite, and turns the swapping off when the
 * array is empty.
 */
using System;
using UnityEngine;

public class TG_RainAnimationUI : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _rainImage;
    [SerializeField] private Sprite[] _rainSpirtes;

    /// <summary>
    /// False when there are no sprites, which keeps GetRandomSprite from indexing an empty array.
    /// </summary>
    private bool _canRunAnimation = false;
    
    private int _raindropSpriteLength;

    private int _previousIndexSprite = -1;

    private Sprite tmpSprite;

    private int randomIndex;

    public event Action<TG_RainAnimationUI, Sprite> OnGenerateRandomImage;

    private void Awake()
    {
        if (_rainImage == null)
        {
            _rainImage = GetComponent<SpriteRenderer>();
            if (_rainImage == null)
            {
                _rainImage = gameObject.AddComponent<SpriteRenderer>();
            }
        }

        _raindropSpriteLength = _rainSpirtes.Length;

        _canRunAnimation = _raindropSpriteLength > 0;
        
        // set initial sprite
        if (_canRunAnimation)
            _rainImage.sprite = GetRandomSprite();
    }

    public void SetRainImage(Sprite sprite)
    {
        _rainImage.sprite = sprite;
    }

    /// <summary>
    /// Will automatically called from animation
    /// </summary>
    public void ACEvent_GenerateRandomImage()
    {
        if (!_canRunAnimation)
            return;
        
        tmpSprite = GetRandomSprite();
        SetRainImage(tmpSprite);
        
        // Raised after the sprite is already applied, so subscribers receive the sprite now on
        // screen.
        OnGenerateRandomImage?.Invoke(this, tmpSprite);
    }

    public void ACEvent_DummyFunction(){}
    
    /// <summary>
    /// Range with int arguments excludes the upper bound, so the index is always between 0 and
    /// length minus 1.
    /// </summary>
    private Sprite GetRandomSprite()
    {
        do
        {
            randomIndex = UnityEngine.Random.Range(0, _raindropSpriteLength);
        } while (_previousIndexSprite == randomIndex);
        
        return _rainSpirtes[randomIndex];
    }
}
