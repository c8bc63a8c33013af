/*
 * A scene singleton holding item sprites; the first instance keeps Instance, and later copies
 * destroy themselves.
 */
using UnityEngine;

public class SpriteControl : MonoBehaviour
{
    public Sprite[] itemSprites;

    public static SpriteControl Instance
    {
        get;
        set;
    }
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
