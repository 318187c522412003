/*
 * Drives a character's sprite from Yarn dialogue commands. A static event sends an actor name and
 * sprite key to every subscribed instance, and each instance that answers to that name or an alias
 * swaps its SpriteRenderer sprite from its dictionary. Instances subscribe in Start and
 * unsubscribe in OnDestroy. Other commands move, flip, fade and resize the object, with fade and
 * resize running as per-frame coroutines.
 */
using NaughtyAttributes;
using UnityEngine;
using Yarn.Unity;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
public class TalkSprite : MonoBehaviour
{
    [HideInInspector]
    public string currentSprite;

    [SerializeField]
    private List<string> aliases = new List<string>();
    
    [SerializeField]
    private string defaultRest = string.Empty;
    [SerializeField]
    private string defaultTalk = string.Empty;
    
    [SerializeField]
    private SpriteDictionary spriteDictionary = new SpriteDictionary();

    private SpriteRenderer spriteRenderer;
    private bool automaticallyReset;
    
    /// <summary>
    /// Shared by all instances; the arguments are the actor name, the sprite key and whether to
    /// reset automatically.
    /// </summary>
    private static event System.Action<string, string, bool> _talkInfoChanged;

    [YarnCommand("SetSprite")]
    public static void ChangeTalkInfo(string actorName, string spriteName, bool resetAutomatically = false)
    {
        _talkInfoChanged?.Invoke(actorName, spriteName, resetAutomatically);
    }
    
    [YarnCommand("MoveSprite")]
    public void MoveSprite(float posX, float posY, float timeToComplete)
    {
        LeanTween.move(gameObject, new Vector3(posX, posY, transform.position.z), timeToComplete);
    }

    public static void TriggerReset()
    {
        // An empty actor name matches no instance, so every subscriber whose automaticallyReset
        // flag is set falls through to its defaultRest sprite.
        ChangeTalkInfo(string.Empty, string.Empty);
    }
    
    [YarnCommand("FlipSprite")]
    public void FlipSprite()
    {
        var scaleModifier = transform.localScale;
        // Negating x mirrors the object horizontally, so a second call restores it.
        scaleModifier.x *= -1;
        transform.localScale = scaleModifier;
    }

    [YarnCommand("FadeSprite")]
    public void FadeSprite(float opacity, float duration)
    {
        IEnumerator DoFade()
        {
            if (duration > 0)
            {
                float previousOpacity = spriteRenderer.color.a;
                
                // t is normalized progress: with a 2 s duration at 60 fps, each frame adds about
                // 0.0083.
                float t = 0;
                while (t < 1f)
                {
                    OpacityChanger.ChangeOpacity(spriteRenderer, Mathf.Lerp(previousOpacity, opacity, t));
                    yield return null;
                    t += Time.deltaTime / duration;
                }
            }

            // The loop exits once t passes 1 without applying that value, so this sets the exact
            // target. A zero or negative duration jumps straight here.
            OpacityChanger.ChangeOpacity(spriteRenderer, opacity);
        }

        StartCoroutine(DoFade());
    }

    [YarnCommand("ResizeSprite")]
    public void ResizeSprite(float percentage, float duration)
    {
        IEnumerator DoResize()
        {
            Vector2 startScale = transform.localScale;
            // The percentage is a multiplier on the current scale: 0.5 halves it and 2 doubles it,
            // compounding over repeated calls.
            var endScale = startScale * percentage;

            float t = 0;
            while (t < duration)
            {
                transform.localScale = Vector2.Lerp(startScale, endScale, t / duration);
                yield return null;
                t += Time.deltaTime;
            }

            transform.localScale = endScale;
        }

        StartCoroutine(DoResize());
    }
    
    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Start()
    {
        // The instance receives no broadcasts until its Start has run.
        _talkInfoChanged += SetSprite;
    }
    
    private void OnDestroy()
    {
        _talkInfoChanged -= SetSprite;
    }

    [YarnCommand("SetDefaultTalk")]
    public void SetDefaultTalk(string newDefault)
    {
        defaultTalk = newDefault;
        
        // Passing the object's own name means only this instance reacts. It also flags the sprite
        // to reset automatically.
        SetSprite(name, newDefault, true);
    }
    
    [YarnCommand("SetDefaultRest")]
    public void SetDefaultRest(string newDefault)
    {
        defaultRest = newDefault;
        
        SetSprite(name, newDefault, true);
    }

    private void SetSprite(string actorName, string spriteName, bool resetAutomatically)
    {
        // Empty actor names never match, which is what lets TriggerReset reach only the branch
        // below.
        if (!string.IsNullOrEmpty(actorName) && (actorName == name || aliases.Contains(actorName)))
        {
            currentSprite = spriteName;
            
            if (spriteDictionary.TryGetValue(spriteName, out var foundSprite))
            {
                spriteRenderer.sprite = foundSprite;
            }
            else if (automaticallyReset && string.IsNullOrWhiteSpace(spriteName)) // tried to show sprite but there is none, show default instead
            {
                if (spriteDictionary.TryGetValue(defaultTalk, out var defaultSprite))
                {
                    spriteRenderer.sprite = defaultSprite;
                }
            }
            else if (!string.IsNullOrEmpty(spriteName))
            {
                Debug.LogWarning("Sprite " + spriteName + " does not exist in dictionary for " + gameObject.name + "!", gameObject);
            }

            // The flag is stored after the lookup, so the check above tests the value left by this
            // actor's previous call.
            automaticallyReset = resetAutomatically;
        }
        else if (automaticallyReset)
        {
            if (spriteDictionary.TryGetValue(defaultRest, out var defaultSprite))
            {
                spriteRenderer.sprite = defaultSprite;
            }
        }
    }
}
