/*
 * Serializable list of trash card data with a random pick and a by-group filter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DataTrashGroup : DataCardGroup {
    public List<DataTrash> data;

    public DataTrashGroup() {
    }

    public override DataCard[] GetJson() {
        return data.ToArray();
    }

    public DataTrash Any() {
        if (data.Count == 0) {
            return null;
        }
        // Range's int upper bound is exclusive, so r stays within 0 to Count - 1.
        int r = UnityEngine.Random.Range(0, data.Count);
        return data[r];
    }

    public DataTrash[] Find(int group) {
        return data.FindAll((x) => x.group == group).ToArray();
    }
}
