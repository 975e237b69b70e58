/*
 * Switches a UI vehicle between normal and eco looks: each switch changes the sprite, turns smoke
 * and the optional spark opposite ways, and resizes the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class VechicleAspect : MonoBehaviour 
{
	public Sprite normalAspect;
	public Sprite ecoAspect;
	public GameObject smoke;
	public GameObject spark;

	Image image;

	void Awake()
	{
		image = GetComponent<Image>();
		SetNormalAspect();
		ResetSpriteSize();               
	}

	public void SetNormalAspect()
	{
		image.sprite = normalAspect;
		smoke.SetActive(true);
		if(spark != null)
			spark.SetActive(false);

		ResetSpriteSize();               
	}

	public void SetEcoAspect()
	{
		image.sprite = ecoAspect;
		smoke.SetActive(false);
		if(spark != null)
			spark.SetActive(true);

		ResetSpriteSize();
	}

	
	private void ResetSpriteSize()
	{
		// The size follows the current sprite's pixel size, since each switch may change the
		// sprite.
		image.SetNativeSize();
	}
}
