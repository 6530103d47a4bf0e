/*
 * Captures the main camera's view into a sprite shown on image, then tilts and shrinks the photo
 * with tweens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DressUpPhoto : MonoBehaviour {
    public Image image;
    public GameObject root;
    public AudioSource aSource;

    public void takePhoto() {
        root.SetActive(true);

        if(aSource != null) {
            aSource.Play();
        }

        // The camera renders into this 470×315 texture once, and ReadPixels copies it from the
        // active render texture into a readable Texture2D.
        RenderTexture renderTexture = new RenderTexture(470, 315, 24);
        RenderTexture previous = RenderTexture.active;

        Camera.main.targetTexture = renderTexture;
        RenderTexture.active = renderTexture;
        Camera.main.Render();

        Rect regionToReadFrom = new Rect(0, 0, Camera.main.targetTexture.width, Camera.main.targetTexture.height);

        Texture2D image2D = new Texture2D(Camera.main.targetTexture.width, Camera.main.targetTexture.height);
        image2D.ReadPixels(regionToReadFrom, 0, 0);
        image2D.Apply();

        // The previous active texture and camera target are restored only after the read, since
        // ReadPixels depends on the active one.
        RenderTexture.active = previous;
        Camera.main.targetTexture = null;

        image.sprite = Sprite.Create(image2D, regionToReadFrom, Vector2.zero);

        Destroy(renderTexture);

        appear();
    }

    public void appear() {
        // Both tweens run over 0.5 s: rotate to -20° on z and scale to 0.7.
        transform.DOLocalRotate(new Vector3(0f, 0f, -20), 0.5f);
        transform.DOScale(0.7f, 0.5f);
    }
}
