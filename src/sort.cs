/*
 * Reorders this object's children by name, ascending via Sort or descending via descendingSort,
 * and OnEnable applies the direction chosen by sortOrder each time the object is enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class sort : MonoBehaviour {

    public bool sortOrder = true; //ascending

    //オブジェクト名の昇順でオブジェクトをソートする
    [ContextMenu("Sort game object")]
    public void Sort()
    {
        List<Transform> list = new List<Transform>();
        int len = transform.childCount;

        //子オブジェクトをリストに格納する
        for (int i = 0; i < len; i++)
        {
            list.Add(transform.GetChild(i));
        }

        list.Sort(delegate(Transform obj1, Transform obj2)
        {
            // Plain string comparison, so "item10" sorts before "item2".
            return string.Compare(obj1.name, obj2.name);
        });

		//ソート順に並べ替える
		foreach (Transform o in list)
        {
            // Moving each child to the end in list order leaves them in list order: B, A, C sorts
            // to A, B, C; A goes last, then B, then C, giving A, B, C.
            o.SetSiblingIndex(len - 1);
        }
    }

    //オブジェクト名の降順でオブジェクトをソートする
    public void descendingSort()
    {
        List<Transform> list = new List<Transform>();
        int len = transform.childCount;

        //子オブジェクトをリストに格納する
        for (int i = 0; i < len; i++)
        {
            list.Add(transform.GetChild(i));
        }

        list.Sort(delegate(Transform obj1, Transform obj2)
        {
            // Swapped arguments reverse the comparison, giving descending order.
            return string.Compare(obj2.name, obj1.name);
        });

        //ソート順に並べ替える
        foreach (Transform o in list)
        {
            o.SetSiblingIndex(len - 1);
        }
    }

    void OnEnable() {
	
		if(sortOrder)
		{
	        Sort();
		}
		else
		{
			descendingSort();
		}
	}
		
}
