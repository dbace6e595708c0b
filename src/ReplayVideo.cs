/*
 * Ties a UI thumbnail to Everyplay session recording. Awake creates a 450x254 texture, registers
 * it as Everyplay's thumbnail target and subscribes to the recording events. When recording
 * starts, the handler starts recording and takes a thumbnail. When it stops, the handler stops
 * recording and wraps the texture in a sprite for the UI2DSprite. ShareThumbnail copies that
 * texture into a new readable texture and passes it to SPShareUtility.ShareMedia.
 */
using UnityEngine;
using System.IO;

public class ReplayVideo : MonoBehaviour {

    Texture2D   myThumbnailTexture;
    Sprite      myThumbnailSprite;

    public UI2DSprite mySpriteRenderer;

    bool        thumbnailReady = false;
    int         thumbnailWidth = 450;
    int         thumbnailHeight = 254;

    #region - Awake, OnReadyForRecording, RecordingStarted, RecordingStopped, UpdateSprite

    void Awake()
    {
        Everyplay.ReadyForRecording += OnReadyForRecording;

        // The texture size comes from the thumbnail fields, and the texture must exist before
        // SetThumbnailTargetTexture is called below.
        myThumbnailTexture = new Texture2D(thumbnailWidth, thumbnailHeight, TextureFormat.RGBA32, false);
        myThumbnailTexture.wrapMode = TextureWrapMode.Clamp;

        // Set target texture
        Everyplay.SetThumbnailTargetTexture(myThumbnailTexture);
        // Register to get notified when the texture is updated
        Everyplay.ThumbnailTextureReady  += ThumbnailReadyAtTexture;
        Everyplay.RecordingStarted  += RecordingStarted;
        Everyplay.RecordingStopped += RecordingStopped;
    }

    public void OnReadyForRecording(bool enabled)
    {
        if(enabled)
        {
            Debug.Log("Everyplay Device Supported");
        }
        else
        {
            Debug.Log("Everyplay Device Not Supported");
        }
    }

    public void RecordingStarted()
    {
        Everyplay.StartRecording();
        Everyplay.TakeThumbnail();
    }

    void ThumbnailReadyAtTexture(Texture2D texture, bool portrait)
    {
        texture = myThumbnailTexture;
    }

    public void RecordingStopped()
    {
        Everyplay.StopRecording();
        UpdateSprite();
    }

    public void ShareThumbnail(string caption, string description)
    {
        RenderTexture rt = null;
        if(myThumbnailTexture != null)
        {
            // The thumbnail is drawn onto a temporary render texture of the same size, because
            // ReadPixels reads from whichever render texture is active.
            rt = new RenderTexture(myThumbnailTexture.width, myThumbnailTexture.height, 0, RenderTextureFormat.ARGB32);
            Graphics.Blit(myThumbnailTexture, rt);
        }
        RenderTexture.active = rt;
        // The copy is RGB24, so the alpha channel is dropped.
        Texture2D tex = new Texture2D(myThumbnailTexture.width, myThumbnailTexture.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, myThumbnailTexture.width, myThumbnailTexture.height), 0, 0);
        // The active target is reset before the temporary render texture is destroyed.
        RenderTexture.active = null;
        Destroy(rt);

        SPShareUtility.ShareMedia(caption, description, tex);
    }

    void UpdateSprite()
    {
        // The rectangle reuses the field sizes that the texture was created with, and the pivot is
        // the centre.
        myThumbnailSprite = Sprite.Create(myThumbnailTexture, new Rect(0, 0, thumbnailWidth, thumbnailHeight), new Vector2(0.5f, 0.5f));
        mySpriteRenderer.sprite2D = myThumbnailSprite;
    }

    #endregion - Awake, OnReadyForRecording, RecordingStarted, RecordingStopped, UpdateSprite
}
