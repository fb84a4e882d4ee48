using UnityEngine;

/// <summary>
/// This class is about changing colors on the button color (SpriteRenderer)
/// </summary>
public class ButtonWithSpriteRenderer : GameObjectAnimated
{
    public ImageWithLightAndContrast spriteRenderer;

    // Start is called before the first frame update
    new void Start()
    {
        // Start is declared with new, which hides the base one, so base.Start is called here to
        // keep the base setup.
        base.Start();
    }

    // Update is called once per frame
    public void Update()
    {
    }

    /// <summary>
    /// Hover and exit are forwarded to spriteRenderer, which must be assigned in the inspector.
    /// </summary>
    public void OnMouseOver()
    {
        spriteRenderer.OnMouseOver();
    }

    public void OnMouseExit()
    {
        spriteRenderer.OnMouseExit();
    }
}
