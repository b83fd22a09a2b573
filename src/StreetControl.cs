/*
 * On Awake, clears its children and creates one child with a StaticObjectGenerator for each
 * distinct street Type of the current level's street, giving each layer type its own generator.
 */
using System.Collections.Generic;
using UnityEngine;

public class StreetControl : MonoBehaviour {

    void Awake()
    {
        gameObject.transform.DestroyAllChild();
        LevelData level = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
        List<StreetData> streetList = new List<StreetData>();
        foreach (StreetData d in DataManager.StreetDatas.Objects)
        {
            if (d.StreetId == level.StreetId)
            {
                streetList.Add(d);
            }
        }
        List<int> typeProcessed = new List<int>();
        typeProcessed.Clear();
        foreach (StreetData d in streetList)
        {
            // Rows sharing a Type get a single generator, which reads all of those rows itself in
            // Start.
            if (!typeProcessed.Contains(d.Type))
            {
                typeProcessed.Add(d.Type);
                GameObject p = new GameObject();
                p.name = "street" + d.Type;
                p.transform.parent = gameObject.transform;
                StaticObjectGenerator generator = p.AddComponent<StaticObjectGenerator>();
                generator.TYPE = d.Type;
            }
            
        }
        
    }
}
