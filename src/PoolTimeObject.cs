/*
 * A serializable pair of a GameObject and a float time, with no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class PoolTimeObject
{
	public GameObject instance;
	public float time;
}
