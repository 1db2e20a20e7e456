using UnityEngine;

// Holds the inactive objects that the scene made as its children, and never grows.
public class ObjectPoolManager : MonoBehaviour
{
	static ObjectPoolManager Instance;

	void Awake()
	{
		Instance = this;
	}

	public static bool TryGetNextObject(string objName, Vector3 position, Quaternion rotation, out GameObject obj)
	{
		foreach (Transform child in Instance.transform)
		{
			if (child.gameObject.name == objName && !child.gameObject.activeSelf)
			{
				child.position = position;
				child.rotation = rotation;
				obj = child.gameObject;
				obj.SetActive(true);
				return true;
			}
		}
		obj = null;
		return false;
	}
}
