using UnityEngine;

public static class OpacityChanger
{
    // Sets the alpha and keeps red, green and blue.
    public static void ChangeOpacity(SpriteRenderer spriteRenderer, float opacity)
    {
        var color = spriteRenderer.color;
        color.a = opacity;
        spriteRenderer.color = color;
    }
}
