using UnityEngine;

public static class OpacityChanger
{
    // Sets the alpha and keeps the rest of the color.
    public static void ChangeOpacity(SpriteRenderer spriteRenderer, float opacity)
    {
        var color = spriteRenderer.color;
        color.a = opacity;
        spriteRenderer.color = color;
    }
}
