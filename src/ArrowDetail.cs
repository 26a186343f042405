using UnityEngine;

/// <summary>
/// OBJECT IS USED TO BEING AS A FAKE ARROW STICK TO CHARACTER
/// </summary>
public class ArrowDetail : MonoBehaviour {

    [SerializeField]
    private SpriteRenderer _thisSpriteRenderder;
	
    public void SetSprite(Sprite _sprite)
    {
        _thisSpriteRenderder.sprite = _sprite;
    }

    public void SetOrderLayer(int _orderlayer)
    {
        _thisSpriteRenderder.sortingOrder = _orderlayer;
    }
}
