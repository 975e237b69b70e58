/*
 * Swaps a UI Image between two sprites, starting on the normal one once the object wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class TunnelMaskController : MonoBehaviour 
{
	public Sprite normalSprite;
	public Sprite greenSprite;

	Image renderer;

	void Awake()
	{
		renderer = GetComponent<Image>();
		SetNormalMask();
	}
	
	public void SetNormalMask()
	{
		renderer.sprite = normalSprite;
	}

	public void SetGreenMask()
	{
		renderer.sprite = greenSprite;
	}
}
