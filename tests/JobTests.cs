/*
 * Checks TalkSprite and AddressableTesting through Scene command lines and the frame loop. xUnit
 * builds a fresh instance, and so a fresh Scene, for each test. The Sprite helper feeds in
 * commands and reads back a renderer's sprite name, while FadeSprite steps Time.RunFrame itself to
 * see a frame mid-fade.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;
using Xunit;

// One class, as the frame loop and TalkSprite's event are static.
public class JobTests
{
    private readonly Scene scene = new Scene();

    /// <summary>
    /// Each line's report is discarded; the result is null while the renderer has no sprite.
    /// </summary>
    private string Sprite(string name, params string[] lines)
    {
        Array.ForEach(lines, line => scene.Run(line));
        return scene.Objects[name].GetComponent<SpriteRenderer>().sprite?.name;
    }

    [Fact]
    public void SetSpriteAndItsRules()
    {
        Assert.Null(Sprite("Kai", "<<SetSprite Nora Happy>>"));
        Assert.Equal("Talk", Sprite("Nora", "SetSprite N Talk true"));
        // An unknown sprite changes nothing; another actor's call rests Nora, set to reset.
        Assert.Equal("Talk", Sprite("Nora", "SetSprite Nora Missing true"));
        Assert.Equal("Rest", Sprite("Nora", "SetSprite Kai Happy"));
    }

    [Fact]
    public void SetDefaultsAndTriggerReset()
    {
        Assert.Equal("Talk", Sprite("Nora", "SetDefaultRest Nora Talk"));
        Assert.Equal("Happy", Sprite("Nora", "SetDefaultTalk Nora Happy"));
        // TriggerReset rests Nora, set to reset, with the new default.
        Assert.Equal("Talk", Sprite("Nora", "TriggerReset"));
        // After a call with automatic reset, an empty name shows the default talk sprite.
        Assert.Equal("Happy", Sprite("Nora", "SetSprite Nora \"\""));
    }

    [Fact]
    public void MoveFlipAndResize()
    {
        var transform = scene.Objects["Nora"].transform;
        // A nonzero z lets the test check that MoveSprite leaves depth alone.
        transform.position = new Vector3(0, 0, 3);
        Sprite("Nora", "MoveSprite Nora 2 -1 0.5", "FlipSprite Nora", "ResizeSprite Nora 0.5 1");
        Assert.Equal((2f, -1f, 3f), (transform.position.x, transform.position.y, transform.position.z));
        Assert.Equal((-0.5f, 0.5f), (transform.localScale.x, transform.localScale.y));
    }

    [Fact]
    public void FadeSprite()
    {
        var kai = (TalkSprite)scene.Objects["Kai"];
        var renderer = kai.GetComponent<SpriteRenderer>();
        kai.FadeSprite(0, 1);
        // One 0.1 s frame of a 1 s fade from full alpha leaves 0.9.
        Time.RunFrame(0.1f);
        Assert.Equal(0.9f, renderer.color.a, 3);
        while (Time.RunFrame(0.1f))
        {
        }
        Assert.Equal(0f, renderer.color.a);
        // A zero duration is expected to apply at once, with no frame run.
        kai.FadeSprite(0.5f, 0);
        Assert.Equal(0.5f, renderer.color.a);
    }

    [Fact]
    public void LoadThingy()
    {
        Assert.Equal("Nora", Sprite("Gallery", "LoadThingy Gallery"));
        var first = (AsyncOperationHandle<Sprite>)typeof(AddressableTesting)
            .GetField("_currentSpriteHandle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(scene.Objects["Gallery"]);
        Assert.Equal("Nora", Sprite("Gallery", "LoadThingy Gallery"));
        // The copy taken before the second load shares its box, so false shows the first sprite
        // was released.
        Assert.False(first.IsValid());
    }
}
