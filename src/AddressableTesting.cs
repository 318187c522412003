/*
 * Loads a sprite through Addressables when the inspector button is pressed and shows it on the
 * attached SpriteRenderer, releasing the held handle before each new load and on destroy.
 */
using System.Collections;
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class AddressableTesting : MonoBehaviour {
    private SpriteRenderer spriteRenderer;
    private AsyncOperationHandle<Sprite> _currentSpriteHandle;

    private void Start() {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
    
    [Button]
    public void LoadThingy() {
        StartCoroutine(ChangeSprite());
    }

    private IEnumerator ChangeSprite() {
        // A default handle is invalid, so the first call releases nothing.
        if (_currentSpriteHandle.IsValid()) {
            Addressables.Release(_currentSpriteHandle);
        }
        // Kept locally so the check below skips a load that a newer call released during the wait.
        var handle = _currentSpriteHandle = Addressables.LoadAssetAsync<Sprite>("Assets/Gallery/Nora.jpg");
        yield return _currentSpriteHandle;
        if (handle.IsValid()) {
            spriteRenderer.sprite = handle.Result;
        }
    }

    private void OnDestroy() {
        if (_currentSpriteHandle.IsValid()) {
            Addressables.Release(_currentSpriteHandle);
        }
    }
}
