/*
 * Reads command lines from standard input and prints, after each one, the state of every object in
 * a small scene. Scene keeps named GameObjects, each with a SpriteRenderer and one behaviour. Run
 * maps the first word to a TalkSprite or AddressableTesting method and invokes it, then steps Time
 * frames until no routine remains before reporting.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Yarn.Unity;

// Invariant culture makes the interpolated floats in Report print with a dot, whatever the
// machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var scene = new Scene();
for (string line; (line = Console.ReadLine()) != null;)
{
    Console.Write(scene.Run(line));
}

// The scene as Unity would load it; commands run as Yarn Spinner runs them.
public class Scene
{
    public readonly Dictionary<string, MonoBehaviour> Objects = new();

    public Scene()
    {
        AddPortrait("Nora", "N");
        AddPortrait("Kai");
        Add<AddressableTesting>("Gallery");
    }

    private T Add<T>(string name) where T : MonoBehaviour, new()
    {
        var gameObject = new GameObject(name);
        gameObject.AddComponent<SpriteRenderer>();
        return (T)(Objects[name] = gameObject.AddComponent<T>());
    }

    private void AddPortrait(string name, params string[] aliases)
    {
        var talkSprite = Add<TalkSprite>(name);
        var sprites = new SpriteDictionary();
        foreach (var key in new[] { "Rest", "Talk", "Happy" })
        {
            sprites[key] = new Sprite { name = key };
        }
        // The inspector's values, set as the engine sets serialized fields.
        void Set(string field, object value) => typeof(TalkSprite).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(talkSprite, value);
        Set("aliases", aliases.ToList());
        Set("defaultRest", "Rest");
        Set("defaultTalk", "Talk");
        Set("spriteDictionary", sprites);
    }

    // Runs one command line and the frames it starts.
    public string Run(string line)
    {
        // Tokens are quoted strings or runs without spaces and angle brackets, so <<SetSprite Nora
        // Happy>> gives SetSprite, Nora, Happy, and "" gives an empty string.
        var words = Regex.Matches(line, "\"[^\"]*\"|[^\\s<>]+").Select(m => m.Value.Trim('"')).ToList();
        // Only methods declared in a MonoBehaviour subclass count, which drops inherited ones like
        // GetComponent; a YarnCommand name wins over the method name.
        var method = typeof(TalkSprite).GetMethods().Concat(typeof(AddressableTesting).GetMethods()).FirstOrDefault(m =>
            m.DeclaringType.IsSubclassOf(typeof(MonoBehaviour)) && (m.GetCustomAttribute<YarnCommandAttribute>()?.Name ?? m.Name) == words.FirstOrDefault());
        var target = Objects.GetValueOrDefault(words.ElementAtOrDefault(1) ?? "");
        if (method == null || !method.IsStatic && !method.DeclaringType.IsInstanceOfType(target))
        {
            return $"Unknown command or object: {line}\n";
        }
        // A static method takes every word after the command as an argument, so its second word is
        // not used as an object name.
        var arguments = words.Skip(method.IsStatic ? 1 : 2).ToList();
        // Missing trailing arguments take the parameter's default value.
        method.Invoke(target, method.GetParameters().Select((p, i) => i < arguments.Count ? Convert.ChangeType(arguments[i], p.ParameterType, CultureInfo.InvariantCulture) : p.DefaultValue).ToArray());
        while (Time.RunFrame(0.1f))
        {
        }
        return string.Concat(Objects.Values.Select(b => Report(b.GetComponent<SpriteRenderer>(), b.transform.position, b.transform.localScale)));
    }

    private static string Report(SpriteRenderer r, Vector3 p, Vector3 s) =>
        $"{r.name}: sprite {r.sprite?.name ?? "none"}, alpha {r.color.a}, position {(p.x, p.y, p.z)}, scale {(s.x, s.y, s.z)}\n";
}
