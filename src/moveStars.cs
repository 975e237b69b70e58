/*
 * Scrolls the material's main texture vertically by speed per second, with the offset wrapped
 * inside one.
 */
using UnityEngine;

public class moveStars : MonoBehaviour
{
	public float speed = -0.1f;
	private Vector2 offset;

	void Start()
	{
		offset = Vector2.zero;
	}

	void Update()
	{
		offset.y = (offset.y + speed * Time.deltaTime) % 1.0f;
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", offset);
	}
}
