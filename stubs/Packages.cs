// Stand-ins for Addressables (an address is a file's path), Yarn Spinner, NaughtyAttributes, LeanTween.
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        public static AsyncOperationHandle<T> LoadAssetAsync<T>(string path) where T : Object, new()
        {
            // Unlike Addressables, which loads by address in the background, this stub reads the
            // path as a file at once and returns an asset named after it.
            File.ReadAllBytes(path);
            return new() { box = new[] { new T { name = Path.GetFileNameWithoutExtension(path) } } };
        }

        public static void Release<T>(AsyncOperationHandle<T> handle) => handle.box[0] = default;
    }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle<T>
    {
        // Shared by every copy, so a release shows in all.
        internal T[] box;
        public T Result => box[0];
        public bool IsValid() => box != null && box[0] != null;
    }
}

namespace Yarn.Unity
{
    public class YarnCommandAttribute(string name) : Attribute
    {
        public readonly string Name = name;
    }
}

namespace NaughtyAttributes
{
    public class ButtonAttribute : Attribute { }
}

public static class LeanTween
{
    public static void move(GameObject gameObject, Vector3 to, float time) => Time.StartRoutine(Move(gameObject.transform, to, time));

    private static IEnumerator Move(Transform transform, Vector3 to, float time)
    {
        var from = transform.position;
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            transform.position = Vector3.Lerp(from, to, t / time);
            yield return null;
        }
        transform.position = to;
    }
}
