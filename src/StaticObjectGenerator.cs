/*
 * Moves a parallax layer of street props and keeps spawning pooled props ahead of the camera.
 * Start gathers every StreetData row matching the level's street and this TYPE, then places the
 * initial props. Update shifts the layer by the camera position times the move speeds, and spawns
 * one more prop when the tracked edge nears the last one. On boss levels near the camera range's
 * end, foreground prefabs switch to their _Boss versions.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticObjectGenerator : MonoBehaviour
{
    public List<string> prefabs;
    public float minSpacing;
    public float maxSpacing;
    public float initX;
    public int initGenerates;
    public float minY;
    public float maxY;
    private float _lastX;
    private float _heroMaxX;
    public float moveSpeed;
    public float moveSpeedY;

    public int TYPE;
    private bool isBossScene;

    void Start()
    {
        List<StreetData> streets = new List<StreetData>();
        foreach (StreetData data in DataManager.StreetDatas.Objects)
        {
            if (data.StreetId == BattleScene.Instance.levelData.StreetId && data.Type == TYPE)
                streets.Add(data);
        }
        prefabs = new List<string>();
        foreach (StreetData d in streets)
        {
            prefabs.Add(d.Prefab);
            // Every matching row overwrites these, so the last row's values apply to all of this
            // layer's prefabs.
            minSpacing = d.MinSpacing;
            maxSpacing = d.MaxSpacing;
            initX = d.InitX;
            initGenerates = d.InitGenerates;
            minY = d.MinY;
            maxY = d.MaxY;
            moveSpeed = d.MoveSpeed;
            moveSpeedY = d.MoveSpeedY;
        }
        _lastX = initX;
        for (int i = 0; i < initGenerates; ++i)
        {
            GenerateOne();
        }
    }

    void ChangeToBossScene()
    {
        List<string> temp = new List<string>();
        foreach (string p in prefabs)
        {
            if (p.Contains("Foreground"))
            {
                temp.Add(p);
            }
        }
        foreach (string p in temp)
        {
            prefabs.Remove(p);
            // For example, a path containing Foreground gains the suffix _Boss; isBossScene is set
            // only if at least one such prefab exists.
            prefabs.Add(p + "_Boss");
            isBossScene = true;
        }
    }

    public void GenerateOne()
    {
        string prefab = prefabs[Random.Range(0, prefabs.Count)];
        GameObject obj = PoolManager.Instance.BorrowResource(prefab);
        obj.transform.parent = this.transform;
        // Props run left to right: each x is the previous one plus a random gap, and z is -0.01·x,
        // so x 10 gives z -0.1.
        float x = _lastX + Random.Range(minSpacing, maxSpacing);
        obj.transform.localPosition = new Vector3(x, Random.Range(minY, maxY), x * -0.01f);
        _lastX = x;
    }

    void Update()
    {
        transform.localPosition = new Vector3(Camera.main.transform.position.x * moveSpeed, -Camera.main.transform.position.y * moveSpeedY, 0);
        // _heroMaxX follows the point 4 units right of the camera but moves by at most minSpacing
        // per frame, so at most one prop spawns per frame.
        if (Camera.main.transform.position.x + 4f > _heroMaxX)
        {
            if (Camera.main.transform.position.x + 4f - _heroMaxX > minSpacing)
            {
                _heroMaxX += minSpacing;
            }
            else
            {
                _heroMaxX = Camera.main.transform.position.x + 4f;
            }
            
            // _lastX is in layer-local space, so the layer's camera-driven offset is added before
            // comparing.
            if (_heroMaxX > _lastX + Camera.main.transform.position.x * moveSpeed - minSpacing)
            {
                if (BattleScene.Instance.levelData.QuestObjectiveType.Equals("Boss"))
                {
                    int[] arr = Util.GetIntArrayFromString(BattleScene.Instance.levelData.CameraRangeX, ',');
                    // The switch happens once, when the next prop could reach the second-to-last
                    // CameraRangeX value.
                    if (arr.Length >= 2 && _lastX + maxSpacing >= arr[arr.Length-2] && !isBossScene)
                    {
                        ChangeToBossScene();
                    }
                }
                GenerateOne();
            }
        }
        
    }
}
