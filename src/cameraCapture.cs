using UnityEngine;

/// <summary>
/// 화면을 캡쳐하기 위해 만들어진 스크립트.
/// </summary>
public class cameraCapture : Singleton<cameraCapture>
{




    public delegate void callbackTexture2d(Texture2D texture);
    callbackTexture2d callback;
    private Rect area;
    private bool grab;

    /// <summary>
    /// Nothing is captured here. The grab runs at this camera's next OnPostRender, and a second
    /// request before then replaces the area and callback.
    /// </summary>
    public void screenShot(Rect area, callbackTexture2d onCaptured)
    {
        callback = onCaptured;

        this.area = area;
        this.grab = true;
    }

    public void OnPostRender()
    {
        if (grab)
        {
            //preserve current acting render texture
            RenderTexture oldrt = RenderTexture.active;
            //get chached camera
            Camera myCamera = GetComponent<Camera>();
            //Set the camera render texture active
            RenderTexture.active = myCamera.targetTexture;

            //render current frame
            myCamera.Render();

            //create the texture according to the selected area
            Texture2D croppedRender = new Texture2D((int)area.width, (int)area.height, TextureFormat.RGB24, false, true);

            //read the texture from selected area
            croppedRender.ReadPixels(area, 0, 0);
            // Apply uploads the read pixels so the texture is usable inside the callback.
            croppedRender.Apply();

            //stop grabing
            this.callback(croppedRender);
            // Cleared only after the callback returns. If the callback throws, the capture repeats
            // next frame.
            this.grab = false;

            // reset the original acting render texture
            RenderTexture.active = oldrt;
        }
    }
}
