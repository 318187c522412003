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
        // The default handle is invalid, so the first press releases nothing; later presses free
        // the previous sprite first.
        if (_currentSpriteHandle.IsValid()) {
            Addressables.Release(_currentSpriteHandle);
        }
        _currentSpriteHandle = Addressables.LoadAssetAsync<Sprite>("Assets/Gallery/Nora.jpg");
        // Result is read only after loading completes.
        yield return _currentSpriteHandle;
        spriteRenderer.sprite = _currentSpriteHandle.Result;
    }
}
