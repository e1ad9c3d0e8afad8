/*
 * Registers each assigned SoundsCollection with the AudioEngine singleton once it exists, polling
 * every frame until then, and unregisters them on destroy, skipping that if the engine is already
 * gone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundsCollectionLifecycle : MonoBehaviour 
{
    public List<SoundsCollection> collections = new List<SoundsCollection>();

    IEnumerator Start() {
        while(AudioEngine.Instance == null) {
            yield return null;
        }
        foreach(var collection in collections) {
            AudioEngine.Instance.RegisterSoundsCollection(collection);
        }
    }

    void OnDestroy() 
    {
        if(AudioEngine.Instance != null) {
            foreach (var collection in collections)
            {
                AudioEngine.Instance.UnregisterSoundsCollection(collection);
            }
        }
    }
}
