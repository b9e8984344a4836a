using UnityEngine;
using System.Collections.Generic;

public class ObjectPooler
{
	List<GameObject> pooled_objects = new List<GameObject>();

	public void InitObjectPooler(GameObject obj, int amount)
	{
		for (int i = 0; i < amount; i++)
		{
			// Copies start inactive, and activeSelf is the only in-use mark. A caller must
			// activate what GetObject returns, or it is handed out again.
			GameObject temp = Object.Instantiate(obj);
			temp.SetActive(false);
			pooled_objects.Add(temp);
		}
	}

	//Returns the first inactive object, or null when they are all in use
	public GameObject GetObject()
	{
		for (int i = 0; i < pooled_objects.Count; i++)
		{
			if (!pooled_objects[i].activeSelf)
			{
				return pooled_objects[i];
			}
		}
		return null;
	}
}
