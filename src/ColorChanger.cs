/*
 * Shows the colour SkillOnePuzzleManager gives a block: green while isGreen is set, otherwise
 * yellow while isYellow is set. The sprite may sit on the block or on a child of it.
 */
using UnityEngine;

public class ColorChanger : MonoBehaviour
{
    public bool isGreen;
    public bool isYellow;

    SpriteRenderer sprite;

    void Start()
    {
        sprite = GetComponentInChildren<SpriteRenderer>();
    }

    void Update()
    {
        if (isGreen)
        {
            sprite.color = Color.green;
        }
        else if (isYellow)
        {
            sprite.color = Color.yellow;
        }
    }
}
