using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays platform chunks upward from the start of a run, a few chunks ahead of the target, picked at
/// random from the chunks of the current difficulty, and drops the chunks left below the camera. A
/// platform is a direct child of its chunk; an enemy sits three levels below it.
/// </summary>
public class PlatformManager : MonoBehaviour {

    [System.Serializable]
    public class ChunkList {
        public List<GameObject> chunks;
    }

    [SerializeField] private List<ChunkList> chunksPerDifficulty;
    [SerializeField] private float chunkHeight = 10f;
    [SerializeField] private int chunksAhead = 2;
    // The first chunk's base, relative to the target's start, so the target lands on its first row.
    [SerializeField] private float firstChunkOffset = -3f;
    [SerializeField] private float itemChance = 0.3f;

    private List<GameObject> chunks = new List<GameObject>();
    private Transform target;
    private float nextChunkY;

    public void Setup(Transform target) {
        foreach (var chunk in chunks) {
            if (chunk != null) Destroy(chunk);
        }
        chunks.Clear();
        this.target = target;
        nextChunkY = target.position.y + firstChunkOffset;
        AddChunksAhead();
    }

    private void Update() {
        if (target == null) return;
        AddChunksAhead();
        for (int i = chunks.Count - 1; i >= 0; i--) {
            // A chunk goes once its top is below the bottom of the view.
            if (chunks[i] != null && Camera.main.WorldToViewportPoint(chunks[i].transform.position + Vector3.up * chunkHeight).y >= 0) continue;
            if (chunks[i] != null) Destroy(chunks[i]);
            chunks.RemoveAt(i);
        }
    }

    private void AddChunksAhead() {
        while (nextChunkY < target.position.y + chunksAhead * chunkHeight) {
            var list = chunksPerDifficulty[Mathf.Min(GameManager.Instance.Difficulty, chunksPerDifficulty.Count - 1)].chunks;
            var chunk = Instantiate(list[Random.Range(0, list.Count)], new Vector3(0, nextChunkY, 0), Quaternion.identity);
            chunks.Add(chunk);
            nextChunkY += chunkHeight;

            // Platforms are collected first: an item placed on one becomes a child of the chunk too.
            var platforms = new List<BasePlatform>();
            for (int i = 0; i < chunk.transform.childCount; i++) {
                var platform = chunk.transform.GetChild(i).GetComponent<BasePlatform>();
                if (platform != null) platforms.Add(platform);
            }
            foreach (var platform in platforms) {
                if (Random.value < itemChance) platform.InstantiateItem(GameManager.Instance.CurrentCollectablePrefab);
            }
        }
    }
}
