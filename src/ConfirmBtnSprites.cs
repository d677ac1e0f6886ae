/*
 * Holds six inspector-assigned Sprite references, one per button look, with no behaviour of its
 * own.
 */
using UnityEngine;

public class ConfirmBtnSprites : MonoBehaviour {

    public Sprite m_EnabledSprite;

    public Sprite m_NotEnabledSprite;

    public Sprite m_BuyWithMoneySprite;

    public Sprite m_BuyWithVirtualMoneySprite;

    public Sprite m_FacebookSprite;

    public Sprite m_TwitterSprite;
}
