using UnityEngine;

/// <summary>
/// Base of the generated pixel art: on Start the subclass draws into a square texture, which is
/// then shown as this object's sprite, standing on its bottom edge.
/// </summary>
public abstract class PixelAsset : MonoBehaviour {

	private const float pixelsPerUnit = 16f;

	protected Texture2D texture;
	//Width and height of the square texture, set by the subclass before SetupTexture runs
	protected int texDimensions;
	//Column the subclass draws its trunk from, the middle of the texture
	protected int offset;

	public abstract void Draw ();

	void Start () {
		SetupTexture ();
		Draw ();
		texture.Apply ();

		GetComponent<SpriteRenderer> ().sprite = Sprite.Create (texture, new Rect (0, 0, texDimensions, texDimensions), new Vector2 (0.5f, 0f), pixelsPerUnit);
	}

	/// <summary>
	/// Every pixel starts fully transparent, because the drawing code treats alpha 0 as empty.
	/// Point filtering keeps the pixels sharp.
	/// </summary>
	protected virtual void SetupTexture () {
		texture = new Texture2D (texDimensions, texDimensions);
		texture.filterMode = FilterMode.Point;
		texture.SetPixels32 (new Color32[texDimensions * texDimensions]);
		offset = texDimensions / 2;
	}
}
