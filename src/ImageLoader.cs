/*
 * Holds an editor-assigned NGUI sprite and an atlas field; ImageLoad takes a texture and changes
 * neither.
 */
using UnityEngine;

public class ImageLoader : MonoBehaviour
{
	public UISprite  m_img;
	private UIAtlas  m_uiAtlas;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ImageLoad(Texture2D tex)
    {
    }
}
